using Microsoft.Win32;
using Xunit;

namespace Kingdee.DeskTool.Detector.Common.Tests
{
    public class RegistryHelperTests
    {
        private const string SubKey = @"SOFTWARE\KINGDEE\DetectorTest";

        [Fact]
        public void LocalValueIsReadBackAndMissingKeyGivesEmpty()
        {
            Detect.NewKey(SubKey).Close();

            RegistryHelper.SetLocalRegistryValue(Registry.LocalMachine, SubKey, "Port", 8080, RegistryValueKind.DWord);

            Assert.Equal(8080, RegistryHelper.GetLocalRegistryValue(Registry.LocalMachine, SubKey, "Port"));
            Assert.Equal(@"HKEY_LOCAL_MACHINE\" + SubKey, (string)RegistryHelper.GetLocalSubKeyValue(Registry.LocalMachine, SubKey), true);
            Assert.Equal("", RegistryHelper.GetLocalRegistryValue(Registry.LocalMachine, SubKey + @"\Missing", "Port"));
            Assert.Equal("", RegistryHelper.GetLocalSubKeyValue(Registry.LocalMachine, SubKey + @"\Missing"));
        }

        [Fact]
        public void RemoteStringAndDWordAreReadBackThroughStdRegProv()
        {
            Detect.NewKey(SubKey).Close();
            Detect.Remote();

            RegistryHelper.SetRemoteRegistryValue(RegistryHive.LocalMachine, SubKey, "Server", "kd01", RegistryValueKind.String);
            RegistryHelper.SetRemoteRegistryValue(RegistryHive.LocalMachine, SubKey, "Port", 8080, RegistryValueKind.DWord);

            Assert.Equal("kd01", RegistryHelper.GetRemoteRegistryValue(RegistryHive.LocalMachine, SubKey, "Server", RegistryValueKind.String));
            Assert.Equal(8080u, RegistryHelper.GetRemoteRegistryValue(RegistryHive.LocalMachine, SubKey, "Port", RegistryValueKind.DWord));
            Assert.Equal(8080, Registry.LocalMachine.OpenSubKey(SubKey).GetValue("Port"));
            Assert.Equal("", RegistryHelper.GetRemoteRegistryValue(RegistryHive.LocalMachine, SubKey, "Missing", RegistryValueKind.String));
            Assert.Equal("", RegistryHelper.GetRemoteRegistryValue(RegistryHive.LocalMachine, SubKey, "Port", RegistryValueKind.QWord));
        }

        [Fact]
        public void WebConfigValueIsReadLocallyAndRemotely()
        {
            Detect.NewKey(@"SOFTWARE\KINGDEE\WebConfig").SetValue("WebSite", "K3Cloud");

            Detect.Local();
            Assert.Equal("K3Cloud", RegistryHelper.GetKDWebConfigValue("WebSite"));
            Assert.Equal("", RegistryHelper.GetKDWebConfigValue("Missing"));

            Detect.Remote();
            Assert.Equal("K3Cloud", RegistryHelper.GetKDWebConfigValue("WebSite"));
        }
    }
}
