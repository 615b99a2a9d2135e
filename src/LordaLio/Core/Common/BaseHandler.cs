/*
 * Dispatches JSON requests to derived handlers: ProcessRequest sets no-cache JSON headers, stores
 * the context's objects in public fields, then calls the public parameterless method named by the
 * Method parameter. Derived methods read those fields instead of taking arguments.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using Service.PublicClass.Web;

namespace LordaLio.Core.Common
{
    public class BaseHandler : IHttpHandler, IRequiresSessionState
    {
         public HttpRequest Request;

        public HttpResponse Response;

        public HttpSessionState Session;

        public HttpServerUtility Server;

        public void ProcessRequest(HttpContext context)
        {

            context.Response.Buffer = true;
            context.Response.ExpiresAbsolute = DateTime.Now.AddDays(-1);
            context.Response.AddHeader("pragma", "no-cache");
            context.Response.AddHeader("cache-control", "");
            context.Response.CacheControl = "no-cache";
            context.Response.ContentType = "application/json";
            this.Request = context.Request;
            this.Response = context.Response;
            this.Session = context.Session;
            this.Server = context.Server;

            //获取请求的方法名
            string methodName = RequestHelper.GetParamValue("Method");

            MethodInfo m = this.GetType().GetMethod(methodName);
            if (m == null || !IsHandlerMethod(m))
            {
                throw new HttpException(404, "Not Found");
            }

            // No arguments are passed, so a target method that takes parameters fails when
            // invoked.
            m.Invoke(this, null);
        }

        private static bool IsHandlerMethod(MethodInfo method)
        {
            // Excludes property accessors and methods declared on BaseHandler or object, so a
            // request cannot call ProcessRequest or GetType.
            return !method.IsSpecialName
                && method.DeclaringType != typeof(BaseHandler)
                && method.DeclaringType != typeof(object);
        }

        public bool IsReusable
        {
            get
            {
                // Each request needs its own instance because the fields hold that request's
                // objects.
                return false;
            }
        }
    }

}
