/*
 * Three plain settable string properties, with no logic of their own.
 */
namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// 外网IP信息（搜狐cityjson接口的返回结果）
    /// </summary>
    public class IpInfor
    {
        public string cip { get; set; }

        public string cid { get; set; }

        public string cname { get; set; }
    }
}
