// Stand-in for the sohu cityjson service (http://pv.sohu.com/cityjson?ie=utf-8): a small HTTP
// server on this computer that answers every request with the address the request came from.
// Callers reach it as their HTTP proxy (http_proxy, or WebRequest.DefaultWebProxy), so the
// library's URL stays as it is.
namespace Kingdee.DeskTool.Detector.Stubs
{
    using System;
    using System.Net;
    using System.Text;

    /// <summary>
    /// HTTP stand-in for the sohu cityjson service.
    /// </summary>
    public class SohuCityJsonServer : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();

        /// <summary>
        /// Start listening on the port, for any host name.
        /// </summary>
        /// <param name="port">port the caller chooses</param>
        public SohuCityJsonServer(int port)
        {
            m_Listener.Prefixes.Add(String.Format("http://*:{0}/", port));
            m_Listener.Start();
            m_Listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = m_Listener.EndGetContext(result);
                m_Listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                // stopped
                return;
            }
            // the stand-in knows no cities: it answers as sohu does for an address it can't place
            string answer = String.Format("var returnCitySN = {{\"cip\": \"{0}\", \"cid\": \"CN\", \"cname\": \"CHINA\"}};", context.Request.RemoteEndPoint.Address);
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/javascript; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Stop listening.
        /// </summary>
        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
