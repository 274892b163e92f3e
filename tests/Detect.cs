using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;
using Xunit;

// The tests share ConfigInfo, the stand-ins and the registry.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kingdee.DeskTool.Detector.Common.Tests
{
    /// <summary>
    /// Sets the computer under detection and its state for a test.
    /// </summary>
    internal static class Detect
    {
        public static void Local()
        {
            ConfigInfo.MachineName = null;
        }

        public static void Remote()
        {
            ConfigInfo.MachineName = "KD-REMOTE-PC";
            ConfigInfo.UserName = "administrator";
            ConfigInfo.Password = "secret";
        }

        /// <summary>
        /// An empty key under HKLM.
        /// </summary>
        public static RegistryKey NewKey(string subKeyName)
        {
            Registry.LocalMachine.DeleteSubKeyTree(subKeyName, false);
            return Registry.LocalMachine.CreateSubKey(subKeyName);
        }

        public static void Wmi(string className, params object[] namesAndValues)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                properties[(string)namesAndValues[i]] = namesAndValues[i + 1];
            }
            WmiRepository.Add(className, properties);
        }
    }
}
