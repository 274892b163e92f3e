using System.Management;
using Xunit;

namespace Kingdee.DeskTool.Detector.Common.Tests
{
    public class ServiceHelperTests
    {
        public ServiceHelperTests()
        {
            WmiRepository.Clear();
            Detect.Wmi("Win32_Service", "Name", "KDService", "State", "Stopped", "StartMode", "Manual");
            Detect.Wmi("Win32_Service", "Name", "KDDisabled", "State", "Stopped", "StartMode", "Disabled");
            Detect.Wmi("Win32_Service", "Name", "KDPaused", "State", "Paused", "StartMode", "Auto");
            Detect.Wmi("Win32_Service", "Name", "KDRunning", "State", "Running", "StartMode", "Auto");
            Detect.Wmi("Win32_Service", "Name", @"Kingdee's\Svc", "State", "Running", "StartMode", "Auto");
        }

        [Fact]
        public void ServiceExistsLocallyAndRemotely()
        {
            Detect.Local();
            Assert.True(ServiceHelper.IsServiceExists("kdservice"));
            Assert.True(ServiceHelper.IsServiceExists(@"Kingdee's\Svc"));
            Assert.False(ServiceHelper.IsServiceExists("NoSuchService"));

            Detect.Remote();
            Assert.True(ServiceHelper.IsServiceExists("KDService"));
            Assert.False(ServiceHelper.IsServiceExists("Kingdee"));
        }

        [Fact]
        public void StartServiceSetsAutomaticAndStarts()
        {
            Detect.Remote();
            Assert.True(ServiceHelper.StartService("KDService"));
            ManagementObject service = ServiceHelper.GetServiceInstance("KDService");
            Assert.Equal("Automatic", service["StartMode"]);
            Assert.Equal("Running", service["State"]);

            Detect.Local();
            Assert.True(ServiceHelper.StartService("KDDisabled"));
            Assert.Equal("Running", ServiceHelper.GetServiceInstance("KDDisabled")["State"]);
            Assert.True(ServiceHelper.StartService("KDPaused"));
            Assert.Equal("Running", ServiceHelper.GetServiceInstance("KDPaused")["State"]);
        }

        [Fact]
        public void StartServiceIsFalseWhenRunningOrMissing()
        {
            Detect.Local();
            Assert.False(ServiceHelper.StartService("KDRunning"));
            Assert.Null(ServiceHelper.GetServiceInstance("NoSuchService"));
            Assert.False(ServiceHelper.StartService("NoSuchService"));
        }
    }
}
