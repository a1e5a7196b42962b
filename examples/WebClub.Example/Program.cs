/*
 * Runs a few WebClub.CORE jobs from a console process by first hosting the folder above the
 * executable's folder as an ASP.NET application. Main only creates the host. RunJobs then runs
 * inside the new application domain, reached through the returned proxy. It fakes a current
 * request, stores SMTP values in SessionVariables and calls each job with the same ConfigPath and
 * PropertyID. All jobs share the ref strings ReturnMessage and CatchMessage.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Hosting;
using WebClub.CORE;
using WebClub.CORE.Members;
using WebClub.CORE.Settings;

namespace WebClub.Example
{
    /// <summary>
    /// Does the web application's part for WebClub.CORE: hosts this folder as an ASP.NET application under Mono
    /// (its physical path is the ConfigPath, with ConnectionString.txt and Web.config), sets the signed-in
    /// session's values and runs a few jobs, printing what each returned.
    /// </summary>
    public class Program : MarshalByRefObject
    {
        private const string PropertyID = "P0001";
        private const string UserID = "ADMIN";

        public static void Main(string[] args)
        {
            // Trimming the trailing separator first makes GetDirectoryName return the parent
            // folder: a BaseDirectory of /app/bin/ becomes /app/bin, then /app, then /app/ once
            // the separator is added back.
            string LsFolder = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')) + Path.DirectorySeparatorChar;
            // CreateApplicationHost builds a new application domain rooted at LsFolder, creates
            // Program there and returns a proxy, which is why Program derives from
            // MarshalByRefObject.
            Program LobjApp = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", LsFolder);
            LobjApp.RunJobs();
        }

        public void RunJobs()
        {
            // Outside a real request HttpContext.Current is null, so a context is built from a
            // SimpleWorkerRequest for default.aspx with an empty query, and its response text goes
            // to an unread StringWriter. The request works only inside the hosted domain, so this
            // is done here and not in Main.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", new StringWriter()));
            string ConfigPath = HttpContext.Current.Request.PhysicalApplicationPath;
            // The values are static, so every later call in this domain sees them; the port is
            // stored as text.
            SessionVariables.SetValue("SMTPServer", "127.0.0.1");
            SessionVariables.SetValue("SMTPPort", "2525");
            SessionVariables.SetValue("MAILFROM", "club@example.org");
            string ReturnMessage = "", CatchMessage = "";

            Applications LobjApplication = new Applications();
            LobjApplication.APPLICATION_DATE = DateTime.Today;
            LobjApplication.FIRST_NAME = "Asha";
            LobjApplication.ADDRESS_TYPE = "H";
            LobjApplication.ADDRESS_ONE = "1 Club Road";
            LobjApplication.CONTACTNO = "98450";
            LobjApplication.EMAIL_ID = "asha.club";
            LobjApplication.OCCUPATION = "01";
            LobjApplication.DATE_OF_BIRTH = new DateTime(1980, 5, 1);
            // On return, ReturnMessage is read as codes separated by '|', which the next line
            // splits and turns into text.
            bool LbOk = LobjApplication.Create(ConfigPath, PropertyID, null, null, ref ReturnMessage, ref CatchMessage);
            Console.WriteLine("Application validation: " + LbOk + ", codes " + ReturnMessage);
            Console.WriteLine("  as text: " + new CommonFunctions().SetErrorResources(ReturnMessage.Split('|'), "N", true, "asha.club", ""));

            DataSet ds = new DataSet();
            SalesMans LobjSalesMans = new SalesMans();
            LbOk = LobjSalesMans.LoadSalesMan(ConfigPath, PropertyID, ref ds, ref CatchMessage);
            Console.WriteLine("Sales men loaded: " + LbOk + ", " + (LbOk ? ds.Tables["SalesMan"].Rows.Count + " rows, first " + ds.Tables["SalesMan"].Rows[0]["salesman_name"] : CatchMessage));

            SalesMansList LobjSalesMan = new SalesMansList();
            LobjSalesMan.CODE = "S03";
            LobjSalesMan.DESC = "Kiran";
            LobjSalesMan.EMAIL = "kiran@example.org";
            LobjSalesMan.PHONE = "98450";
            LobjSalesMan.PROPERTY = PropertyID;
            LobjSalesMan.FREEZE = "N";
            LobjSalesMan.MODE = "A";
            LbOk = LobjSalesMans.SaveRecord(ConfigPath, PropertyID, new[] { LobjSalesMan }, ref ReturnMessage, ref CatchMessage);
            Console.WriteLine("Sales man saved: " + LbOk + " " + ReturnMessage + CatchMessage);

            ds = new DataSet();
            LbOk = new TemplateConfiguration().FetchTemplates(ConfigPath, PropertyID, UserID, "MAIL", "", ref ds, ref CatchMessage);
            Console.WriteLine("Mail templates: " + LbOk + ", " + (LbOk ? ds.Tables["Templates"].Rows.Count + " template(s), first " + ds.Tables["Templates"].Rows[0]["template_name"] : CatchMessage));

            // Both messages are cleared so that the last job prints only its own messages.
            ReturnMessage = CatchMessage = "";
            LbOk = new MemberOtherDetail().SaveDiDRSetup(ConfigPath, PropertyID, UserID, "M001", "T1", "<main />", ref ReturnMessage, ref CatchMessage);
            Console.WriteLine("Direct-debit setup (licence-gated): " + LbOk + " " + ReturnMessage + CatchMessage);
        }
    }
}
