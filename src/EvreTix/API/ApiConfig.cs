/*
 * Reads the Discuz flag from an XML file under the site root, and loads the file again on each
 * construction. A missing /pdo/Discuz node gives "False".
 */
using System.Web.Hosting;
using System.Xml;

namespace EvreTix.API
{
    /// <summary>
    /// 外部应用接口配置（如 ~/Config/pdo.config）
    /// </summary>
    public class ApiConfig
    {
        public string Discuz { get; private set; }

        public ApiConfig(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(HostingEnvironment.MapPath(path));
            XmlNode node = doc.SelectSingleNode("/pdo/Discuz");
            Discuz = node == null ? "False" : node.InnerText.Trim();
        }
    }
}
