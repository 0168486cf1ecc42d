/*
 * Replaces the current response with a small error page and stops the request.
 */
using System.Web;

namespace EvreTix.Common
{
    public static class function
    {
        /// <summary>
        /// 输出错误提示页并结束响应
        /// </summary>
        public static void WriteErrMsg(string msg, string url)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            // msg is placed inside the <ul> as it is, while url is attribute-encoded for the back
            // link.
            response.Write("<html><head><meta charset=\"utf-8\"><title>错误提示</title></head><body><h3>错误提示</h3><ul>" + msg
                + "</ul><a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">返回</a></body></html>");
            // End stops further page processing, so code after a call to this method does not run.
            response.End();
        }
    }
}
