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
                string m_sScopePath = "\\\\{0}\\root\\cimv2";
                ManagementScope m_Scope = null;

                if (ConfigInfo.IsLocalHost)
                {
                    m_sScopePath = string.Format(m_sScopePath, "localhost");
                    m_Scope = new ManagementScope(m_sScopePath);
                }
                else
                {
                    m_sScopePath = string.Format(m_sScopePath, ConfigInfo.MachineName);
                    ConnectionOptions options = new ConnectionOptions();
                    options.Username = ConfigInfo.UserName;
                    options.Password = ConfigInfo.Password;
                    m_Scope = new ManagementScope(m_sScopePath, options);
                }

                ObjectQuery query = new ObjectQuery("select name,State,StartMode from Win32_Service where name = '" + EscapeWql(serviceName) + "'");

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_Scope, query))
                {
                    ManagementObjectCollection collection = searcher.Get();

                    System.Collections.IEnumerator serviceEnumerator = collection.GetEnumerator();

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
                    if (moService != null)
                    {
                        bool chkSaveSuccess = true;

                        string startMode = moService["StartMode"].ToString().ToLower();

                        if (startMode == "manual" || startMode == "disabled")
                        {
                            // 修改启动模式为自动启动
                            ManagementBaseObject cmp = moService.GetMethodParameters("ChangeStartMode");

                            cmp["StartMode"] = "Automatic";

                            ManagementBaseObject data = moService.InvokeMethod("ChangeStartMode", cmp, null);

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
                string m_sScopePath = "\\\\{0}\\root\\cimv2";
                ManagementScope m_Scope = null;

                if (ConfigInfo.IsLocalHost)
                {
                    m_sScopePath = string.Format(m_sScopePath, "localhost");
                    m_Scope = new ManagementScope(m_sScopePath);
                }
                else
                {
                    m_sScopePath = string.Format(m_sScopePath, ConfigInfo.MachineName);
                    ConnectionOptions options = new ConnectionOptions();
                    options.Username = ConfigInfo.UserName;
                    options.Password = ConfigInfo.Password;
                    m_Scope = new ManagementScope(m_sScopePath, options);
                }

                ObjectQuery query = new ObjectQuery("select name from Win32_Service where name = '" + EscapeWql(serviceName) + "'");

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_Scope, query))
                {
                    ManagementObjectCollection collection = searcher.Get();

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

            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
