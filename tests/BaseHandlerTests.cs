/*
 * Builds an HttpContext by hand and checks that a BaseHandler subclass runs the public method
 * named by the Method query parameter and answers with a JSON content type and no-cache. Names of
 * methods from BaseHandler or object must end in an HttpException with code 404.
 */
using System;
using System.IO;
using System.Web;
using LordaLio.Core.Common;
using Xunit;

namespace Tests
{
    public class BaseHandlerTests
    {
        public class TestHandler : BaseHandler
        {
            public void Name()
            {
                Response.Write("ran");
            }
        }

        /// <summary>
        /// Sets HttpContext.Current first, so assertions after the call can read the same Response;
        /// returns an action so Assert.Throws can run it.
        /// </summary>
        private static Action Request(string method, StringWriter output)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Test.ashx", "Method=" + method), new HttpResponse(output));
            return () => new TestHandler().ProcessRequest(HttpContext.Current);
        }

        [Fact]
        public void MethodRunsThatPublicMethodAndAnswersNoCacheJson()
        {
            StringWriter output = new StringWriter();
            Request("Name", output)();
            Assert.Equal("ran", output.ToString());
            Assert.Equal("application/json", HttpContext.Current.Response.ContentType);
            Assert.Equal("no-cache", HttpContext.Current.Response.CacheControl);
        }

        [Theory]
        [InlineData("ProcessRequest")]
        [InlineData("GetHashCode")]
        public void MethodOfBaseHandlerOrObjectIsNotRun(string method)
        {
            // Both names are public on the handler, so being public alone must not make a method
            // runnable.
            Assert.Equal(404, Assert.Throws<HttpException>(Request(method, new StringWriter())).GetHttpCode());
        }
    }
}
