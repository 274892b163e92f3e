using System;
using Kingdee.DeskTool.Detector.Common;

namespace Kingdee.DeskTool.Detector.Example
{
    /// <summary>
    /// Prints a few checks of this computer, or of the one named by the arguments: machine user password.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 3)
            {
                ConfigInfo.MachineName = args[0];
                ConfigInfo.UserName = args[1];
                ConfigInfo.Password = args[2];
            }
            Console.WriteLine(String.Format("Host name: {0}", ComputerInfo.GetHostName()));
            Console.WriteLine(String.Format("OS: {0} {1}", ComplusHelper.GetOSVersion()["Version"], ComplusHelper.GetOSName()));
            Console.WriteLine(String.Format("DCOM: {0}", ComplusHelper.IsEnabledDCOM()));
            foreach (NetworkDtc property in Enum.GetValues(typeof(NetworkDtc)))
            {
                Console.WriteLine(String.Format("{0}: {1}", ComplusHelper.GetDtcKeyName(property), ComplusHelper.AllowDtcAccess(property)));
            }
            Console.WriteLine(String.Format("WebConfig WebSite: {0}", RegistryHelper.GetKDWebConfigValue("WebSite")));
        }
    }
}
