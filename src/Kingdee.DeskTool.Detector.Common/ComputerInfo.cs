/*
 * Collects identifying details of the local machine: its host name, the MAC address of the first
 * IP-enabled adapter, and public IP information. The IP information comes from an HTTP GET to an
 * external endpoint whose reply is parsed into IpInfor. Network and parse failures are swallowed,
 * so GetIp returns null instead of throwing.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Management;
using Newtonsoft.Json;

namespace Kingdee.DeskTool.Detector.Common
{
    public class ComputerInfo
    {
        /// <summary>
        /// GetIp sends a GET to this endpoint; ConvertJsonToObject takes the JSON object from the
        /// text after the first '=' in the reply.
        /// </summary>
        const string API_URL = "http://pv.sohu.com/cityjson?ie=utf-8";

        /// <summary>
        /// 获取主机计算机名
        /// </summary>
        /// <returns></returns>
        public static string GetHostName()
        {
            return Dns.GetHostName();
        }
        /// <summary>
        /// 获取主机Mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMAC()
        {
            // Returns empty when no adapter reports IPEnabled.
            string macAddress = string.Empty;
            ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
            foreach (ManagementObject managementObject in managementObjectCollection)
            {
                // The first IP-enabled adapter in WMI enumeration order wins, even when several
                // are enabled.
                if ((bool)managementObject["IPEnabled"])
                {
                    macAddress = managementObject["MacAddress"].ToString();
                    break;
                }
                managementObject.Dispose();
            }
            return macAddress;
        }

        /// <summary>
        /// 获取外网IP及判断是否联网
        /// </summary>
        /// <returns></returns>
        public static IpInfor GetIp()
        {
            // GetMsgByHttp returns empty on any failure, and that case maps to null here.
            string ipInforResult = GetMsgByHttp(API_URL);
            if (!string.IsNullOrEmpty(ipInforResult))
            {
                return ConvertJsonToObject(ipInforResult);
            }
            return null;
        }

        /// <summary>
        /// 获取请求结果
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static string GetMsgByHttp(string url)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            StreamReader reader = null;
            string value = string.Empty;
            // Any exception from the request or the read is swallowed, leaving value empty.
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                response = (HttpWebResponse)request.GetResponse();
                reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8"));
                value = reader.ReadToEnd();
            }
            catch (System.Exception)
            {
                // do nothing
            }
            finally
            {
                // The reader is closed before the response; both closes run on success and on
                // failure.
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                if(response != null)
                {
                    response.Close();
                    response = null;
                }
            }
            return value;
        }

        /// <summary>
        /// 解析json结果为对象
        /// </summary>
        /// <param name="js"></param>
        /// <returns></returns>
        private static IpInfor ConvertJsonToObject(string js)
        {
            // Only the text after the first '=' is used as JSON. For example, 'x = {"a":"b"};'
            // becomes ' {"a":"b"} ' once every ';' is turned into a space, so the deserializer
            // sees just the object. Semicolons inside values are replaced as well.
            int index = js.IndexOf('=');
            if (index > -1)
            {
                try
                {
                    return JsonConvert.DeserializeObject<IpInfor>(js.Substring(index + 1).Replace(';', ' '));
                }
                catch (System.Exception)
                {
                    // Malformed JSON gives null, as does a reply with no '='.
                    return null;
                }
            }
            return null;
        }
    }
}
