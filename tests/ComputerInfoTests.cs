using System;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using Kingdee.DeskTool.Detector.Stubs;
using Xunit;

namespace Kingdee.DeskTool.Detector.Common.Tests
{
    public class ComputerInfoTests
    {
        [Fact]
        public void PathsAreTheProgramsBaseDirectory()
        {
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, PathUtils.StartUpPath());
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, PathUtils.BaseDirectory());
        }

        [Fact]
        public void XmlFilesReadsNodesOfTheCallersFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "detector-settings.xml");
            File.WriteAllText(path, "<config><server>kd01</server><ports><port>80</port><port>443</port></ports></config>");

            XmlFiles xml = new XmlFiles(path);

            Assert.Equal("server", xml.FindNode("/config/server").Name);
            Assert.Equal("kd01", xml.GetNodeValue("/config/server"));
            Assert.Equal(2, xml.GetNodeList("/config/ports").Count);
            Assert.Equal("443", xml.GetNodeList("/config/ports")[1].InnerText);
        }

        [Fact]
        public void HostNameIsThisComputersName()
        {
            Assert.Equal(Dns.GetHostName(), ComputerInfo.GetHostName());
            ConfigInfo.MachineName = ComputerInfo.GetHostName().ToUpper();
            Assert.True(ConfigInfo.IsLocalHost);
            Detect.Remote();
            Assert.False(ConfigInfo.IsLocalHost);
        }

        [Fact]
        public void MacIsTheFirstIpEnabledAdapters()
        {
            WmiRepository.Clear();
            Detect.Wmi("Win32_NetworkAdapterConfiguration", "IPEnabled", false, "MacAddress", "00:00:00:00:00:01");
            Assert.Equal("", ComputerInfo.GetMAC());

            Detect.Wmi("Win32_NetworkAdapterConfiguration", "IPEnabled", true, "MacAddress", "00:15:5D:01:02:03");
            Detect.Wmi("Win32_NetworkAdapterConfiguration", "IPEnabled", true, "MacAddress", "00:15:5D:0A:0B:0C");
            Assert.Equal("00:15:5D:01:02:03", ComputerInfo.GetMAC());
        }

        [Fact]
        public void GetIpParsesTheCityJsonAnswerOrGivesNullOffline()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            try
            {
                int port = FreePort();
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                using (new SohuCityJsonServer(port))
                {
                    IpInfor ipInfor = ComputerInfo.GetIp();
                    Assert.Equal("127.0.0.1", ipInfor.cip);
                    Assert.Equal("CN", ipInfor.cid);
                }

                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + FreePort());
                Assert.Null(ComputerInfo.GetIp());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
