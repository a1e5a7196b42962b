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
        private static WebHost FobjHost;

        public static string Run(Func<string> LobjJob)
        {
            if (FobjHost == null)
            {
                FobjHost = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", StandIn.ConfigPath);
            }
            return FobjHost.Invoke(LobjJob);
        }

        public string Invoke(Func<string> LobjJob)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", new StringWriter()));
            try
            {
                return LobjJob();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
