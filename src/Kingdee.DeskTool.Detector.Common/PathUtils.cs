using System;

namespace Kingdee.DeskTool.Detector.Common
{
    using System.Windows.Forms;

    /// <summary>
    /// 路径工具类
    /// </summary>
    public class PathUtils
    {
        /// <summary>
        /// 启动目录
        /// </summary>
        /// <returns></returns>
        public static string StartUpPath()
        {
            string startUpPath = AppDomain.CurrentDomain.BaseDirectory;

            return startUpPath;
        }

        /// <summary>
        /// 程序所在目录
        /// </summary>
        /// <returns></returns>
        public static string BaseDirectory()
        {
            string strAssemblies = AppDomain.CurrentDomain.BaseDirectory;

            return strAssemblies;
        }
    }
}
