using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace WebClub.CORE.Tests
{
    /// <summary>
    /// The web application's host for the jobs that read HttpContext.Current: an ASP.NET application domain
    /// (System.Web.Hosting.ApplicationHost) whose physical path is the ConfigPath folder, with a request context
    /// around each job. Jobs are non-capturing lambdas, so they cross into that domain.
    /// </summary>
    public class WebHost : MarshalByRefObject
    {
        /// <summary>
        /// One host for the whole run, made on the first Run and reused; there is no locking, so
        /// this relies on tests not running in parallel.
        /// </summary>
        private static WebHost FobjHost;

        public static string Run(Func<string> LobjJob)
        {
            if (FobjHost == null)
            {
                // The launcher domain takes the configuration change that creating the host
                // causes, so the test domain's settings stay as they were. It is never unloaded.
                AppDomain LobjLauncher = AppDomain.CreateDomain("WebHostLauncher", null, AppDomain.CurrentDomain.SetupInformation);
                FobjHost = ((WebHost)LobjLauncher.CreateInstanceAndUnwrap(typeof(WebHost).Assembly.FullName, typeof(WebHost).FullName)).CreateHost();
            }
            return FobjHost.Invoke(LobjJob);
        }

        /// <summary>Made from a domain of its own: creating the host changes the creating domain's configuration.</summary>
        public WebHost CreateHost()
        {
            return (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", StandIn.ConfigPath);
        }

        public string Invoke(Func<string> LobjJob)
        {
            // Each job gets a fresh context for an empty "default.aspx" request; any response
            // output is discarded.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", new StringWriter()));
            try
            {
                return LobjJob();
            }
            finally
            {
                // Cleared so a later job never sees this request's context.
                HttpContext.Current = null;
            }
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remote host alive for the whole process, so calls made after
            // the default lease time still reach it.
            return null;
        }
    }
}
