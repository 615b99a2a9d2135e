<%@ WebHandler Language="C#" Class="LordaLio.Example" %>

using LordaLio.Core.Common;
using Service.WebCommon;

namespace LordaLio
{
    public class Example : BaseHandler
    {
        public void GetProductImg()
        {
            string url = ImageCommon.GetProductImg(Request["size"], Request["productGroupId"], Request["fileName"]);
            Response.Write("{\"url\":\"" + url + "\"}");
        }
    }
}
