// Stand-in for the sohu cityjson service: an HTTP server, reached as the proxy, answering with the caller's address.
namespace Kingdee.DeskTool.Detector.Stubs;

using System;
using System.Net;
using System.Text;

public class SohuCityJsonServer : IDisposable
{
    private readonly HttpListener m_Listener = new HttpListener();

    public SohuCityJsonServer(int port)
    {
        m_Listener.Prefixes.Add(String.Format("http://*:{0}/", port));
        m_Listener.Start();
        m_Listener.BeginGetContext(OnRequest, null);
    }

    public void Dispose()
    {
        m_Listener.Close();
    }

    private void OnRequest(IAsyncResult result)
    {
        if (m_Listener.IsListening)
        {
            HttpListenerContext context = m_Listener.EndGetContext(result);
            m_Listener.BeginGetContext(OnRequest, null);
            // cid and cname are fixed here, whereas the real service derives them from the
            // address.
            string answer = String.Format("var returnCitySN = {{\"cip\": \"{0}\", \"cid\": \"CN\", \"cname\": \"CHINA\"}};", context.Request.RemoteEndPoint.Address);
            context.Response.Close(Encoding.UTF8.GetBytes(answer), false);
        }
    }
}
