using System;

namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// 检测配置：被检测的计算机及其登录账号
    /// </summary>
    public class ConfigInfo
    {
        /// <summary>
        /// 被检测的计算机名，为空表示本机
        /// </summary>
        public static string MachineName { get; set; }

        /// <summary>
        /// 远程计算机的登录用户名
        /// </summary>
        public static string UserName { get; set; }

        /// <summary>
        /// 远程计算机的登录密码
        /// </summary>
        public static string Password { get; set; }

        /// <summary>
        /// 被检测的计算机是否为本机
        /// </summary>
        public static bool IsLocalHost
        {
            get
            {
                return String.IsNullOrEmpty(MachineName)
                    || MachineName == "."
                    || String.Compare(MachineName, "localhost", true) == 0
                    || String.Compare(MachineName, ComputerInfo.GetHostName(), true) == 0;
            }
        }
    }
}
