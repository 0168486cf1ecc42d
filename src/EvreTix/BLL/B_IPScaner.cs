/*
 * Reports the calling client's IP address, taken from the current web request.
 */
using System.Web;

namespace EvreTix.BLL
{
    public class B_IPScaner
    {
        /// <summary>
        /// 客户端地址（此处没有 IP 归属地数据库）
        /// </summary>
        public string IPLocation()
        {
            // Works only during a request, since HttpContext.Current is null outside one.
            return HttpContext.Current.Request.UserHostAddress;
        }
    }
}
