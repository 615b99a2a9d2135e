/*
 * Returns the appSettings value stored under key, or null when the key is absent.
 */
using System.Configuration;

namespace Service.PublicClass.Web
{
    public class ParamValue
    {
        /// <summary>
        /// 网站配置（appSettings）
        /// </summary>
        public static string GetParamValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
