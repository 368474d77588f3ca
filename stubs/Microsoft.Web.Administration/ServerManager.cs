// Stand-in for Microsoft.Web.Administration (IIS 7+ administration, Windows only). There is no IIS on
// this machine: the server manager sees no web sites and no application pools, and commits nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4
    }

    public enum ManagedPipelineMode
    {
        Integrated = 0,
        Classic = 1
    }

    public enum ProcessModelIdentityType
    {
        LocalSystem = 0,
        LocalService = 1,
        NetworkService = 2,
        SpecificUser = 3,
        ApplicationPoolIdentity = 4
    }

    public class VirtualDirectory
    {
        public string Path { get; set; }
        public string PhysicalPath { get; set; }
    }

    public class Application
    {
        public string Path { get; set; }
        public string ApplicationPoolName { get; set; }
        public List<VirtualDirectory> VirtualDirectories { get; } = new List<VirtualDirectory>();
    }

    public class Site
    {
        public string Name { get; set; }
        public ObjectState State { get; set; }
        public List<Application> Applications { get; } = new List<Application>();
    }

    public class ApplicationPoolProcessModel
    {
        public ProcessModelIdentityType IdentityType { get; set; }
        public string UserName { get; set; }
        public bool PingingEnabled { get; set; }
        public TimeSpan IdleTimeout { get; set; }
    }

    public class ApplicationPoolPeriodicRestart
    {
        public TimeSpan Time { get; set; }
    }

    public class ApplicationPoolRecycling
    {
        public ApplicationPoolPeriodicRestart PeriodicRestart { get; } = new ApplicationPoolPeriodicRestart();
    }

    public class ApplicationPool
    {
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public string Name { get; set; }
        public ManagedPipelineMode ManagedPipelineMode { get; set; }
        public ApplicationPoolProcessModel ProcessModel { get; } = new ApplicationPoolProcessModel();
        public ApplicationPoolRecycling Recycling { get; } = new ApplicationPoolRecycling();

        public object this[string attributeName]
        {
            get { object value; return attributes.TryGetValue(attributeName, out value) ? value : null; }
            set { attributes[attributeName] = value; }
        }

        public ObjectState Recycle()
        {
            return ObjectState.Started;
        }
    }

    public class SiteCollection : List<Site>
    {
        public Site this[string name]
        {
            get { return this.FirstOrDefault(s => s.Name == name); }
        }
    }

    public class ServerManager : IDisposable
    {
        public SiteCollection Sites { get; } = new SiteCollection();
        public List<ApplicationPool> ApplicationPools { get; } = new List<ApplicationPool>();

        public void CommitChanges()
        {
        }

        public void Dispose()
        {
        }
    }
}
