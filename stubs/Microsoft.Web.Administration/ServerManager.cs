// Stand-in for Microsoft.Web.Administration (the IIS configuration API): written for this project; holds only
// the members HOAutoUpdate2_PG calls. IIS is a host and is not rebuilt: its app pools, sites, applications and
// virtual directories are kept in an XML file, read by each new ServerManager and written by CommitChanges.
// The file is <CommonApplicationData>\Microsoft.Web.Administration\state.xml, or the path held by the
// environment variable WEB_ADMINISTRATION_STATE_FILE (so tests can keep their own).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ProcessModelIdentityType
    {
        LocalSystem,
        /// <summary>
        /// In the real enum, LocalService, NetworkService and SpecificUser sit between these two,
        /// and ApplicationPoolIdentity is 4 rather than 1. state.xml stores the name, so only casts
        /// from numbers see the difference.
        /// </summary>
        ApplicationPoolIdentity
    }

    public sealed class ServerManager : IDisposable
    {
        private static string StateFile
        {
            get
            {
                return Environment.GetEnvironmentVariable("WEB_ADMINISTRATION_STATE_FILE") ??
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft.Web.Administration", "state.xml");
            }
        }

        public ApplicationPoolCollection ApplicationPools { get; } = new ApplicationPoolCollection();
        public SiteCollection Sites { get; } = new SiteCollection();

        public ServerManager()
        {
            if (!File.Exists(StateFile))
            {
                // No file yet: start as a fresh IIS does, with "Default Web Site" on DefaultAppPool.
                ApplicationPools.Add("DefaultAppPool");
                Sites.Add("Default Web Site").Applications.Add("/", @"%SystemDrive%\inetpub\wwwroot");
                return;
            }

            XElement root = XDocument.Load(StateFile).Root;
            foreach (XElement p in root.Element("applicationPools").Elements("add"))
            {
                ApplicationPool pool = ApplicationPools.Add((string)p.Attribute("name"));
                pool.ManagedRuntimeVersion = (string)p.Attribute("managedRuntimeVersion");
                pool.ProcessModel.IdentityType = (ProcessModelIdentityType)Enum.Parse(typeof(ProcessModelIdentityType), (string)p.Attribute("identityType"));
            }
            foreach (XElement s in root.Element("sites").Elements("site"))
            {
                Site site = Sites.Add((string)s.Attribute("name"));
                foreach (XElement a in s.Elements("application"))
                {
                    Application application = new Application((string)a.Attribute("path"));
                    application.ApplicationPoolName = (string)a.Attribute("applicationPool");
                    foreach (XElement v in a.Elements("virtualDirectory"))
                    {
                        application.VirtualDirectories.Add((string)v.Attribute("path"), (string)v.Attribute("physicalPath"));
                    }
                    site.Applications.Add(application);
                }
            }
        }

        public void CommitChanges()
        {
            XDocument document = new XDocument(new XElement("webAdministration",
                new XElement("applicationPools", ApplicationPools.Select(p => new XElement("add",
                    new XAttribute("name", p.Name),
                    new XAttribute("managedRuntimeVersion", p.ManagedRuntimeVersion),
                    new XAttribute("identityType", p.ProcessModel.IdentityType)))),
                new XElement("sites", Sites.Select(s => new XElement("site",
                    new XAttribute("name", s.Name),
                    s.Applications.Select(a => new XElement("application",
                        new XAttribute("path", a.Path),
                        new XAttribute("applicationPool", a.ApplicationPoolName),
                        a.VirtualDirectories.Select(v => new XElement("virtualDirectory",
                            new XAttribute("path", v.Path),
                            new XAttribute("physicalPath", v.PhysicalPath))))))))));
            Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
            document.Save(StateFile);
        }

        /// <summary>
        /// The real ServerManager releases its configuration session here. This stub holds nothing
        /// open: the constructor reads the file whole, and CommitChanges writes it whole.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class ApplicationPool
    {
        public string Name { get; set; }
        // "v4.0" runs .NET Framework code, "" is "No Managed Code" (.NET Core and later); IIS makes new pools "v4.0".
        public string ManagedRuntimeVersion { get; set; } = "v4.0";
        public ApplicationPoolProcessModel ProcessModel { get; } = new ApplicationPoolProcessModel();
    }

    public sealed class ApplicationPoolProcessModel
    {
        public ProcessModelIdentityType IdentityType { get; set; } = ProcessModelIdentityType.ApplicationPoolIdentity;
    }

    public sealed class ApplicationPoolCollection : List<ApplicationPool>
    {
        public ApplicationPool this[string name]
        {
            get { return Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public ApplicationPool Add(string name)
        {
            // A name already in the list is added again, whereas IIS refuses a duplicate pool
            // name; the indexer then finds the first one.
            ApplicationPool pool = new ApplicationPool { Name = name };
            Add(pool);
            return pool;
        }
    }

    public sealed class Site
    {
        public string Name { get; set; }
        public ApplicationCollection Applications { get; } = new ApplicationCollection();
    }

    public sealed class SiteCollection : List<Site>
    {
        public Site this[string name]
        {
            get { return Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public Site Add(string name)
        {
            Site site = new Site { Name = name };
            Add(site);
            return site;
        }
    }

    public sealed class Application
    {
        internal Application(string path)
        {
            Path = path;
        }

        public string Path { get; }
        public string ApplicationPoolName { get; set; } = "DefaultAppPool";
        // The directory at "/" holds the application's own physical path.
        public VirtualDirectoryCollection VirtualDirectories { get; } = new VirtualDirectoryCollection();
    }

    public sealed class ApplicationCollection : List<Application>
    {
        public Application this[string path]
        {
            get { return Find(a => string.Equals(a.Path, path, StringComparison.OrdinalIgnoreCase)); }
        }

        public Application Add(string path, string physicalPath)
        {
            Application application = new Application(path);
            application.VirtualDirectories.Add("/", physicalPath);
            Add(application);
            return application;
        }
    }

    public sealed class VirtualDirectory
    {
        public string Path { get; set; }
        public string PhysicalPath { get; set; }
    }

    public sealed class VirtualDirectoryCollection : List<VirtualDirectory>
    {
        public VirtualDirectory this[string path]
        {
            get { return Find(v => string.Equals(v.Path, path, StringComparison.OrdinalIgnoreCase)); }
        }

        public VirtualDirectory Add(string path, string physicalPath)
        {
            VirtualDirectory virtualDirectory = new VirtualDirectory { Path = path, PhysicalPath = physicalPath };
            Add(virtualDirectory);
            return virtualDirectory;
        }
    }
}
