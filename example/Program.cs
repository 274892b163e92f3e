using System;
using System.Collections;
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

            Hashtable os = ComplusHelper.GetOSVersion();
            Console.WriteLine(String.Format("Host name:   {0}", ComputerInfo.GetHostName()));
            Console.WriteLine(String.Format("Detecting:   {0}", ConfigInfo.IsLocalHost ? "this computer" : ConfigInfo.MachineName));
            Console.WriteLine(String.Format("OS version:  {0} {1}", os["Version"], os["SP"]));
            Console.WriteLine(String.Format("OS name:     {0}", ComplusHelper.GetOSName()));
            Console.WriteLine(String.Format("DCOM:        {0}", ComplusHelper.IsEnabledDCOM() ? "on" : "off"));
            foreach (NetworkDtc property in Enum.GetValues(typeof(NetworkDtc)))
            {
                Console.WriteLine(String.Format("{0,-30}{1}", ComplusHelper.GetDtcKeyName(property) + ":", ComplusHelper.AllowDtcAccess(property) ? "on" : "off"));
            }
            Console.WriteLine(String.Format("WebConfig WebSite: {0}", RegistryHelper.GetKDWebConfigValue("WebSite")));
        }
    }
}
