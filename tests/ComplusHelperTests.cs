using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using COMAdmin;
using Microsoft.Win32;
using Xunit;

namespace Kingdee.DeskTool.Detector.Common.Tests
{
    public class ComplusHelperTests
    {
        private const string CurrentVersion = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        [Fact]
        public void EveryoneRightIsSetThroughKDAcl()
        {
            Assert.False(ComplusHelper.ExistEveryoneRight());
            Assert.True(ComplusHelper.SetEveryoneRight());
            Assert.True(ComplusHelper.ExistEveryoneRight());
        }

        [Fact]
        public void EachNetworkDtcSwitchTurnsOnAndOff()
        {
            RegistryKey security = Detect.NewKey(@"SOFTWARE\Microsoft\MSDTC\Security");
            foreach (Action machine in new Action[] { Detect.Local, Detect.Remote })
            {
                machine();
                foreach (NetworkDtc property in Enum.GetValues(typeof(NetworkDtc)))
                {
                    ComplusHelper.EnableDtcAccess(property, true);
                    Assert.True(ComplusHelper.AllowDtcAccess(property));
                    Assert.Equal(1, security.GetValue(ComplusHelper.GetDtcKeyName(property)));

                    ComplusHelper.EnableDtcAccess(property, false);
                    Assert.False(ComplusHelper.AllowDtcAccess(property));
                }
            }
            Assert.Equal(9, security.GetValueNames().Length);
            Assert.Equal("NetworkDtcAccessInbound", ComplusHelper.GetDtcKeyName(NetworkDtc.AccessInbound));
        }

        [Fact]
        public void DcomIsSetToYesOrNo()
        {
            RegistryKey ole = Detect.NewKey(@"Software\Microsoft\Ole");
            Detect.Remote();
            ComplusHelper.EnableDCOM(true);
            Assert.Equal("Y", ole.GetValue("EnableDCOM"));
            Assert.True(ComplusHelper.IsEnabledDCOM());

            Detect.Local();
            ComplusHelper.EnableDCOM(false);
            Assert.Equal("N", ole.GetValue("EnableDCOM"));
            Assert.False(ComplusHelper.IsEnabledDCOM());
        }

        [Fact]
        public void OperatingSystemVersionAndName()
        {
            Detect.NewKey(CurrentVersion).SetValue("ProductName", "Windows Server 2008 R2 Enterprise");
            WmiRepository.Clear();
            Detect.Wmi("Win32_OperatingSystem", "Version", "6.1.7601", "CSDVersion", "Service Pack 1");

            Detect.Local();
            Version version = Environment.OSVersion.Version;
            Assert.Equal(String.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build), ComplusHelper.GetOSVersion()["Version"]);
            Assert.Equal("Windows Server 2008 R2 Enterprise", ComplusHelper.GetOSName());

            Detect.Remote();
            Hashtable os = ComplusHelper.GetOSVersion();
            Assert.Equal("6.1.7601", os["Version"]);
            Assert.Equal("Service Pack 1", os["SP"]);
            Assert.Equal("Windows Server 2008 R2 Enterprise", ComplusHelper.GetOSName());
        }

        [Fact]
        public void HotFixesFromTheRegistryAndFromWmi()
        {
            RegistryKey hotFix = Detect.NewKey(CurrentVersion + @"\HotFix");
            hotFix.CreateSubKey("KB958488");
            hotFix.CreateSubKey("KB976902");
            WmiRepository.Clear();
            Detect.Wmi("Win32_QuickFixEngineering", "HotFixID", "KB958488", "Description", "Update");

            Detect.Local();
            Assert.Equal(new[] { "kb958488", "kb976902" }, ComplusHelper.GetHotFix().Select(name => name.ToLower()).OrderBy(name => name));
            Detect.Remote();
            Assert.Equal(new[] { "kb958488", "kb976902" }, ComplusHelper.GetHotFix().Select(name => name.ToLower()).OrderBy(name => name));

            List<Hashtable> fixes = ComplusHelper.GetFixList();
            Assert.Single(fixes);
            Assert.Equal("KB958488", fixes[0]["HotFixID"]);
        }

        [Fact]
        public void IpcShareIsFound()
        {
            WmiRepository.Clear();
            Detect.Wmi("Win32_Share", "Name", "C$");
            Detect.Remote();
            Assert.False(ComplusHelper.IsShareIPC());

            Detect.Wmi("Win32_Share", "Name", "IPC$");
            Assert.True(ComplusHelper.IsShareIPC());
        }

        [Fact]
        public void AuthLevelOfServerAppsNamedEboOrKdIsCheckedAndRepaired()
        {
            Detect.Remote();
            CheckAndRepair(ComplusHelper.GetAuthLevel, ComplusHelper.RepairAuthLevel);
            Assert.Equal(2, Application("KDServer").get_Value("ImpersonationLevel"));
            Assert.Equal(1, Application("KDLibrary").get_Value("Authentication"));
            Assert.Equal(1, Application("OtherServer").get_Value("Authentication"));
        }

        [Fact]
        public void AccessChecksLevelIsCheckedAndRepaired()
        {
            Detect.Local();
            CheckAndRepair(ComplusHelper.GetAccessChecksLevel, ComplusHelper.RepairAccessChecksLevel);
            Assert.Equal(1, Application("OtherServer").get_Value("AccessChecksLevel"));
        }

        [Fact]
        public void AppAccessCheckIsCheckedAndRepaired()
        {
            Detect.Local();
            CheckAndRepair(ComplusHelper.GetAppAccessCheck, ComplusHelper.RepairAppAccessCheck);
            Assert.Equal(true, Application("KDLibrary").get_Value("ApplicationAccessChecksEnabled"));
        }

        /// <summary>
        /// Only KDServer and EBOService are checked; KDServer is repaired, and a new check shows both right.
        /// </summary>
        private static void CheckAndRepair(Func<Hashtable> check, Func<Hashtable> repair)
        {
            Catalog();
            Hashtable before = check();
            Assert.Equal(2, before.Count);
            Assert.False((bool)before["KDServer"]);
            Assert.True((bool)before["EBOService"]);

            Assert.Equal(new[] { "KDServer" }, repair().Keys.Cast<string>());
            Assert.True(check().Values.Cast<bool>().All(ok => ok));
        }

        /// <summary>
        /// KDServer needs repairs; EBOService is right; a library app and a server app of another name are left alone.
        /// </summary>
        private static void Catalog()
        {
            COMAdminCatalogClass.Applications.Clear();
            AddApplication("KDServer", 1, 1, 3, 1, true);
            AddApplication("EBOService", 1, 2, 2, 0, false);
            AddApplication("KDLibrary", 0, 1, 3, 1, true);
            AddApplication("OtherServer", 1, 1, 3, 1, true);
        }

        private static void AddApplication(string name, int activation, int authentication, int impersonation, int accessChecksLevel, bool accessChecks)
        {
            COMAdminCatalogClass.Applications.Add(new CatalogApplication(name, new Dictionary<string, object>
            {
                { "Activation", activation },
                { "Authentication", authentication },
                { "ImpersonationLevel", impersonation },
                { "AccessChecksLevel", accessChecksLevel },
                { "ApplicationAccessChecksEnabled", accessChecks }
            }));
        }

        private static ICatalogObject Application(string name)
        {
            return COMAdminCatalogClass.Applications.First(application => (string)application.Name == name);
        }
    }
}
