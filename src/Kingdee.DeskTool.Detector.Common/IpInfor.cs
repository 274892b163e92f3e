namespace Kingdee.DeskTool.Detector.Common
{
    /// <summary>
    /// 外网IP信息（搜狐cityjson接口的返回结果）
    /// </summary>
    public class IpInfor
    {
        /// <summary>
        /// 外网IP
        /// </summary>
        public string cip { get; set; }

        /// <summary>
        /// 城市编码
        /// </summary>
        public string cid { get; set; }

        /// <summary>
        /// 城市名称
        /// </summary>
        public string cname { get; set; }
    }
}
