/*
 * Both methods return the application domain's base directory, so the start-up path and the
 * program directory are always the same value.
 */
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
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// 程序所在目录
        /// </summary>
        /// <returns></returns>
        public static string BaseDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
