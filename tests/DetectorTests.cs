/*
 * Exercises the detector helpers against seeded data: rows added to WmiRepository, keys created
 * under HKLM, and COM+ applications added to the catalog. The helpers share static state, so each
 * test starts by resetting ConfigInfo.MachineName and clearing WmiRepository, then sets
 * MachineName mid-test to reach the remote variants. NewKey gives each registry test an empty key
 * to write into. Call reaches ComplusHelper's parameterless check and repair methods by name and
 * hands back their Hashtable.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using COMAdmin;
using Kingdee.DeskTool.Detector.Stubs;
using Microsoft.Win32;
using Xunit;

namespace Kingdee.DeskTool.Detector.Common.Tests;

using static ComplusHelper;
using static RegistryHelper;

// A test a job; "KD" is a remote computer.
public class DetectorTests
{
    private const string Key = @"SOFTWARE\KINGDEE\WebConfig";

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; without it a
    /// MachineName or WMI rows left by one test would leak into the next.
    /// </summary>
    public DetectorTests()
    {
        ConfigInfo.MachineName = null;
        WmiRepository.Clear();
    }

    [Fact]
    public void Folders()
    {
        Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, PathUtils.StartUpPath());
        Assert.Equal(PathUtils.StartUpPath(), PathUtils.BaseDirectory());
    }

    [Fact]
    public void XmlFile()
    {
        string path = Path.GetTempFileName();
        // FindNode and GetNodeValue both yield "kd" from the first s node, not the empty one.
        File.WriteAllText(path, "<c><s>kd</s><s/></c>");
        XmlFiles xml = new XmlFiles(path);
        Assert.Equal("kd", xml.FindNode("/c/s").InnerText);
        Assert.Equal("kd", xml.GetNodeValue("/c/s"));
        // The count of 2 means the list holds the two children of c rather than c itself.
        Assert.Equal(2, xml.GetNodeList("/c").Count);
    }

    [Fact]
    public void HostName()
    {
        Assert.Equal(Dns.GetHostName(), ComputerInfo.GetHostName());
    }

    [Fact]
    public void Mac()
    {
        // The empty MAC is seeded with IPEnabled false, and GetMAC yields "A" over "B".
        foreach (string mac in new[] { "", "A", "B" })
        {
            WmiRepository.Add("Win32_NetworkAdapterConfiguration", "IPEnabled", mac != "", "MacAddress", mac);
        }
        Assert.Equal("A", ComputerInfo.GetMAC());
    }

    [Fact]
    public void PublicIp()
    {
        // Requests go through the local port where the server listens; once it is disposed the
        // same lookup fails and GetIp returns null.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18731");
        using (new SohuCityJsonServer(18731))
        {
            Assert.Equal("127.0.0.1", ComputerInfo.GetIp().cip);
        }
        Assert.Null(ComputerInfo.GetIp());
    }

    [Fact]
    public void ServiceExists()
    {
        // The name holds a quote and a backslash, which must be escaped inside a WQL string, and
        // the lookup ignores case.
        WmiRepository.Add("Win32_Service", "Name", @"K'D\");
        Assert.True(ServiceHelper.IsServiceExists(@"k'd\"));
        Assert.False(ServiceHelper.IsServiceExists("KD"));
    }

    [Fact]
    public void StartService()
    {
        // A starts despite StartMode Disabled, a repeated start of B returns false, and a name
        // with no WMI row returns false.
        WmiRepository.Add("Win32_Service", "Name", "A", "State", "Stopped", "StartMode", "Disabled");
        WmiRepository.Add("Win32_Service", "Name", "B", "State", "Paused", "StartMode", "Auto");
        ConfigInfo.MachineName = "KD";
        Assert.True(ServiceHelper.StartService("A"));
        Assert.True(ServiceHelper.StartService("B"));
        Assert.False(ServiceHelper.StartService("B"));
        Assert.False(ServiceHelper.StartService("C"));
    }

    [Fact]
    public void LocalRegistry()
    {
        NewKey(Key).Close();
        // Locally the DWord reads back as int 80, and a missing key yields an empty string rather
        // than null.
        SetLocalRegistryValue(Registry.LocalMachine, Key, "Port", 80, RegistryValueKind.DWord);
        Assert.Equal(80, GetLocalRegistryValue(Registry.LocalMachine, Key, "Port"));
        Assert.EndsWith(Key, (string)GetLocalSubKeyValue(Registry.LocalMachine, Key), StringComparison.OrdinalIgnoreCase);
        Assert.Equal("", GetLocalRegistryValue(Registry.LocalMachine, Key + @"\None", "Port"));
    }

    [Fact]
    public void RemoteRegistry()
    {
        NewKey(Key).Close();
        ConfigInfo.MachineName = "KD";
        SetRemoteRegistryValue(RegistryHive.LocalMachine, Key, "WebSite", "K3", RegistryValueKind.String);
        SetRemoteRegistryValue(RegistryHive.LocalMachine, Key, "Port", 80, RegistryValueKind.DWord);
        // Remote reads return the DWord as uint, unlike the local int, and asking for another kind
        // such as QWord yields an empty string.
        Assert.Equal(80u, GetRemoteRegistryValue(RegistryHive.LocalMachine, Key, "Port", RegistryValueKind.DWord));
        Assert.Equal("", GetRemoteRegistryValue(RegistryHive.LocalMachine, Key, "Port", RegistryValueKind.QWord));
        Assert.Equal("K3", GetKDWebConfigValue("WebSite"));
    }

    [Fact]
    public void WebConfig()
    {
        NewKey(Key).SetValue("WebSite", "K3");
        Assert.Equal("K3", GetKDWebConfigValue("WebSite"));
    }

    [Fact]
    public void EveryoneRight()
    {
        // Assumes no Everyone right exists beforehand; granting it turns the check true.
        Assert.False(ExistEveryoneRight());
        Assert.True(SetEveryoneRight());
        Assert.True(ExistEveryoneRight());
    }

    [Fact]
    public void DtcAccess()
    {
        // Each switch is enabled locally, disabled remotely, and MachineName reset so the next
        // pass starts local; 9 values afterwards means every NetworkDtc member writes its own
        // value name.
        RegistryKey security = NewKey(@"SOFTWARE\Microsoft\MSDTC\Security");
        foreach (NetworkDtc property in Enum.GetValues(typeof(NetworkDtc)))
        {
            EnableDtcAccess(property, true);
            Assert.True(AllowDtcAccess(property));
            ConfigInfo.MachineName = "KD";
            EnableDtcAccess(property, false);
            Assert.False(AllowDtcAccess(property));
            ConfigInfo.MachineName = null;
        }
        Assert.Equal(9, security.GetValueNames().Length);
    }

    [Fact]
    public void Dcom()
    {
        NewKey(@"Software\Microsoft\Ole");
        EnableDCOM(false);
        Assert.False(IsEnabledDCOM());
        ConfigInfo.MachineName = "KD";
        EnableDCOM(true);
        Assert.True(IsEnabledDCOM());
    }

    [Fact]
    public void OperatingSystem()
    {
        // The name comes from the registry, while the service pack comes from the CSDVersion row
        // under the key "SP".
        NewKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").SetValue("ProductName", "Windows 7");
        WmiRepository.Add("Win32_OperatingSystem", "CSDVersion", "SP1");
        ConfigInfo.MachineName = "KD";
        Assert.Equal("SP1", GetOSVersion()["SP"]);
        Assert.Equal("Windows 7", GetOSName());
    }

    [Fact]
    public void HotFixes()
    {
        // GetHotFix lists HotFix subkeys both locally and remotely and ignores the WMI row;
        // GetFixList returns the WMI row instead.
        NewKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\HotFix").CreateSubKey("KB1");
        WmiRepository.Add("Win32_QuickFixEngineering", "HotFixID", "KB2");
        Assert.Equal("kb1", GetHotFix().Single().ToLower());
        ConfigInfo.MachineName = "KD";
        Assert.Equal("kb1", GetHotFix().Single().ToLower());
        Assert.Equal("KB2", GetFixList().Single()["HotFixID"]);
    }

    [Fact]
    public void IpcShare()
    {
        // C$ alone is not enough; only an IPC$ share turns the check true.
        WmiRepository.Add("Win32_Share", "Name", "C$");
        Assert.False(IsShareIPC());
        WmiRepository.Add("Win32_Share", "Name", "IPC$");
        Assert.True(IsShareIPC());
    }

    // Only server applications named kd* or ebo* count
    [Theory]
    [InlineData("GetAuthLevel", "RepairAuthLevel")]
    [InlineData("GetAccessChecksLevel", "RepairAccessChecksLevel")]
    [InlineData("GetAppAccessCheck", "RepairAppAccessCheck")]
    public void ComplusSecurity(string check, string repair)
    {
        // The catalog is static, so it is emptied before seeding.
        COMAdminCatalogClass.Applications.Clear();
        foreach (string name in new[] { "KD", "EBO", "KDLib", "Other" })
        {
            // EBO carries the values every check accepts; KD and Other carry the rest, and KDLib
            // gets Activation 0.
            bool right = name == "EBO";
            COMAdminCatalogClass.Applications.Add(new CatalogApplication(name) { { "Activation", name == "KDLib" ? 0 : 1 }, { "Authentication", right ? 2 : 1 },
                { "ImpersonationLevel", right ? 2 : 3 }, { "AccessChecksLevel", right ? 0 : 1 }, { "ApplicationAccessChecksEnabled", !right } });
        }
        // Two results remain, KD failing and EBO passing, since Other fails the name rule and
        // KDLib the activation rule; values are sorted because Hashtable order is not fixed.
        Assert.Equal(new object[] { false, true }, Call(check).Values.Cast<object>().OrderBy(ok => ok));
        // Repair keys its result by the applications it changed, only KD here, after which both
        // pass.
        Assert.Equal(new[] { "KD" }, Call(repair).Keys.Cast<string>());
        Assert.Equal(new object[] { true, true }, Call(check).Values.Cast<object>());
    }

    private static Hashtable Call(string method)
    {
        // Null target and arguments suit only public static parameterless methods, which is all
        // GetMethod finds here.
        return (Hashtable)typeof(ComplusHelper).GetMethod(method).Invoke(null, null);
    }

    private static RegistryKey NewKey(string name)
    {
        // Passing false makes deletion quiet when the key is absent, so the key is always
        // recreated empty.
        Registry.LocalMachine.DeleteSubKeyTree(name, false);
        return Registry.LocalMachine.CreateSubKey(name);
    }
}
