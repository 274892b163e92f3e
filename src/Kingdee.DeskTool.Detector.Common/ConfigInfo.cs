/*
 * Holds the target computer and its credentials as process-wide static state, and decides whether
 * that target is this computer: empty, ".", "localhost" or the host name, compared
 * case-insensitively.
 */
using System;

namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// 被检测的计算机（为空表示本机）及其登录账号
    /// </summary>
    public class ConfigInfo
    {
        public static string MachineName { get; set; }

        public static string UserName { get; set; }

        public static string Password { get; set; }

        public static bool IsLocalHost
        {
            get
            {
                return String.IsNullOrEmpty(MachineName) || MachineName == "." || String.Compare(MachineName, "localhost", true) == 0
                    || String.Compare(MachineName, ComputerInfo.GetHostName(), true) == 0;
            }
        }
    }
}
