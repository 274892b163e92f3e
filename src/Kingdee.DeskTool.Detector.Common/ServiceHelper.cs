/*
 * Finds and starts Windows services through WMI Win32_Service, locally or on ConfigInfo's remote
 * machine with its credentials. StartService(string) runs GetServiceInstance first and passes the
 * result to StartService(ManagementObject). That overload reads the StartMode and State columns
 * the query selected. Service names are escaped before they go into the WQL string. WMI errors are
 * rethrown as a plain Exception with the same message and the original as inner exception.
 */
using System;
using System.Collections.Generic;

namespace Kingdee.DeskTool.Detector.Common
{
    using System.Management;

    /// <summary>
    /// Class used to administer services.
    /// </summary>
    public class ServiceHelper
    {
        /// <summary>
        /// The object for lock
        /// </summary>
        private static Object objectLock = new Object();

        /// <summary>
        /// Get service instance.
        /// </summary>
        /// <param name="serviceName">service name</param>
        /// <returns>service instance</returns>
        public static ManagementObject GetServiceInstance(string serviceName)
        {
            ManagementObject moService = null;

            try
            {
                string scopePath = "\\\\{0}\\root\\cimv2";
                ManagementScope scope = null;

                // Only the remote scope carries explicit credentials; the local scope uses the
                // current user.
                if (ConfigInfo.IsLocalHost)
                {
                    scopePath = string.Format(scopePath, "localhost");
                    scope = new ManagementScope(scopePath);
                }
                else
                {
                    scopePath = string.Format(scopePath, ConfigInfo.MachineName);
                    ConnectionOptions options = new ConnectionOptions();
                    options.Username = ConfigInfo.UserName;
                    options.Password = ConfigInfo.Password;
                    scope = new ManagementScope(scopePath, options);
                }

                // Selects name, State and StartMode, the columns StartService reads. The escaped
                // name keeps a quote in the service name from ending the WQL string early.
                ObjectQuery query = new ObjectQuery("select name,State,StartMode from Win32_Service where name = '" + EscapeWql(serviceName) + "'");

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                {
                    ManagementObjectCollection collection = searcher.Get();

                    System.Collections.IEnumerator serviceEnumerator = collection.GetEnumerator();

                    // Takes the first match only; the result stays null when no service has that
                    // name.
                    if (serviceEnumerator.MoveNext())
                    {
                        moService = serviceEnumerator.Current as ManagementObject;
                    }
                }
            }
            catch (Exception error)
            {
                throw new Exception(error.Message, error);
            }

            return moService;
        }

        /// <summary>
        /// Start the service.
        /// </summary>
        /// <param name="moService">ManagementObject of service</param>
        /// <returns>true for success,false for failure</returns>
        public static bool StartService(ManagementObject moService)
        {
            bool startSuccess = false;

            try
            {
                lock (objectLock)
                {
                    // A null instance, for example from an unknown service name, returns false
                    // without throwing.
                    if (moService != null)
                    {
                        bool chkSaveSuccess = true;

                        // Lowercased so that WMI values such as "Manual" and "Disabled" match the
                        // literals below.
                        string startMode = moService["StartMode"].ToString().ToLower();

                        // Manual and disabled services are switched to Automatic before starting;
                        // services already on Automatic are left as they are.
                        if (startMode == "manual" || startMode == "disabled")
                        {
                            // 修改启动模式为自动启动
                            ManagementBaseObject inPar = moService.GetMethodParameters("ChangeStartMode");

                            inPar["StartMode"] = "Automatic";

                            ManagementBaseObject data = moService.InvokeMethod("ChangeStartMode", inPar, null);

                            // A non-zero ReturnValue sets the flag to false, which skips the start
                            // step so the method returns false.
                            if (data["ReturnValue"].ToString() != "0")
                            {
                                chkSaveSuccess = false;
                            }
                        }

                        if (chkSaveSuccess)
                        {
                            // 其他状态
                            string state = moService["State"].ToString().ToLower();

                            string methodName = "";

                            // Paused services are resumed; every other state, running included,
                            // gets StartService, and its ReturnValue alone decides success.
                            switch (state)
                            {
                                case "paused":
                                    methodName = "ResumeService";
                                    break;
                                case "stopped":
                                    methodName = "StartService";
                                    break;
                                default:
                                    methodName = "StartService";
                                    break;
                            }

                            ManagementBaseObject data = moService.InvokeMethod(methodName, null, null);

                            if (data["ReturnValue"].ToString() == "0")
                            {
                                startSuccess = true;
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                throw new Exception(error.Message, error);
            }

            return startSuccess;
        }

        /// <summary>
        /// Start the service.
        /// </summary>
        /// <param name="serviceName">service name</param>
        /// <returns>true for success,false for failure</returns>
        public static bool StartService(string serviceName)
        {
            // A service that is not found gives a null instance, so this returns false.
            return StartService(GetServiceInstance(serviceName));
        }

        /// <summary>
        /// Determine whether service exists
        /// </summary>
        /// <param name="serviceName">Service name</param>
        /// <returns>true for exist,false for does not exist</returns>
        public static bool IsServiceExists(string serviceName)
        {
            bool exist = false;

            try
            {
                string scopePath = "\\\\{0}\\root\\cimv2";
                ManagementScope scope = null;

                if (ConfigInfo.IsLocalHost)
                {
                    scopePath = string.Format(scopePath, "localhost");
                    scope = new ManagementScope(scopePath);
                }
                else
                {
                    scopePath = string.Format(scopePath, ConfigInfo.MachineName);
                    ConnectionOptions options = new ConnectionOptions();
                    options.Username = ConfigInfo.UserName;
                    options.Password = ConfigInfo.Password;
                    scope = new ManagementScope(scopePath, options);
                }

                ObjectQuery query = new ObjectQuery("select name from Win32_Service where name = '" + EscapeWql(serviceName) + "'");

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
                {
                    ManagementObjectCollection collection = searcher.Get();

                    // Count enumerates the query results; any match means the service exists.
                    if (collection.Count > 0)
                    {
                        exist = true;
                    }
                }

                return exist;
            }
            catch (Exception error)
            {
                throw new Exception(error.Message, error);
            }
        }

        /// <summary>
        /// Escape a value for use inside a quoted WQL string.
        /// </summary>
        /// <param name="value">value to escape</param>
        /// <returns>escaped value</returns>
        private static string EscapeWql(string value)
        {
            if (value == null)
            {
                return value;
            }

            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled again. For example, a'b becomes a\'b; in the other order it
            // would become a\\'b, which ends the string at the quote.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
