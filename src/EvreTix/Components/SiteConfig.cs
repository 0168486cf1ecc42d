/*
 * Reads SiteName and SiteUrl from appSettings. Each read of SiteInfo builds a new object, so
 * setting its properties never changes the configuration. A missing key yields null.
 */
using System.Web.Configuration;

namespace EvreTix.Components
{
    /// <summary>
    /// 网站配置（Web.config 的 appSettings）
    /// </summary>
    public static class SiteConfig
    {
        public static SiteInfo SiteInfo
        {
            get
            {
                SiteInfo info = new SiteInfo();
                info.SiteName = WebConfigurationManager.AppSettings["SiteName"];
                info.SiteUrl = WebConfigurationManager.AppSettings["SiteUrl"];
                return info;
            }
        }
    }

    public class SiteInfo
    {
        public string SiteName { get; set; }
        public string SiteUrl { get; set; }
    }
}
