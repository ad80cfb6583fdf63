using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Settings of the installation's web API.
    /// </summary>
    public static class WebConfiguration
    {
        /// <summary>
        /// The first connection string of WebAPI\Web.config in the installation folder, or an
        /// empty string when the file or the entry is absent.
        /// </summary>
        public static string GetWebConnectionString()
        {
            string webConfigPath = Path.Combine(AppContext.InstallPath, "WebAPI", "Web.config");
            if (!File.Exists(webConfigPath))
            {
                return "";
            }
            XAttribute connectionString = XDocument.Load(webConfigPath).Descendants("connectionStrings").Descendants("add")
                .Select(a => a.Attribute("connectionString")).FirstOrDefault(a => a != null);
            return connectionString == null ? "" : connectionString.Value;
        }
    }
}
