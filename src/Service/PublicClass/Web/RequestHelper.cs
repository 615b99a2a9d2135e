/*
 * Reads a named parameter of the current request, taking the query string first, then the form,
 * else an empty string.
 */
using System.Web;

namespace Service.PublicClass.Web
{
    public class RequestHelper
    {
        /// <summary>
        /// 当前请求的参数（查询字符串或表单）
        /// </summary>
        public static string GetParamValue(string name)
        {
            // Needs a live request; HttpContext.Current is null outside one.
            HttpRequest request = HttpContext.Current.Request;
            return request.QueryString[name] ?? request.Form[name] ?? "";
        }
    }
}
