/*
 * Checks TemplateConfiguration in three ways: reading mail server information and templates,
 * reading field mappings with a plain SQL statement instead of a procedure, and saving a default
 * template. The save also writes the caption XML to a file named after the template type, under
 * the folder given by the MailTemplatePath setting for the property. That test therefore runs
 * inside WebHost.Run with the current directory set to StandIn.ConfigPath. It then reads the file
 * back with DataSet.ReadXml and deletes the folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class TemplateConfigurationTests
    {
        [Fact]
        public void MailServerInfoAndTemplatesAreFetchedForTheProperty()
        {
            TemplateConfiguration LobjConfig = new TemplateConfiguration();
            DataSet LdsServer = null, LdsTemplates = null;
            string LsCatch = "";

            Assert.True(LobjConfig.FetchMailSeverInfo(StandIn.ConfigPath, "P0001", "U007", ref LdsServer, ref LsCatch), LsCatch);
            Assert.Equal("127.0.0.1", LdsServer.Tables["MailServerInfo"].Rows[0]["mail_server"]);
            Assert.Equal("U007", StandIn.LastCall("clb_fetch_mail_server_info")["@user_id"]);

            // FetchTemplates returns both the template rows and the template id list as separate
            // tables.
            Assert.True(LobjConfig.FetchTemplates(StandIn.ConfigPath, "P0001", "U007", "BIRTHDAY", "T000001", ref LdsTemplates, ref LsCatch), LsCatch);
            Assert.Equal("Birthday wishes", LdsTemplates.Tables["Templates"].Rows[0]["template_desc"]);
            Assert.Equal("T000001", LdsTemplates.Tables["TemplateIds"].Rows[0]["template_id"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_fetch_templates");
            Assert.Equal("BIRTHDAY", LobjCall["@template_type"]);
            Assert.Equal("T000001", LobjCall["@template_id"]);
        }

        [Fact]
        public void TemplateMappingIsReadWithAStatementOnTheMappingTable()
        {
            DataSet LdsMapping = null;
            string LsCatch = "";

            Assert.True(new TemplateConfiguration().FetchTemplateMapping(StandIn.ConfigPath, "P0001", "U007", "BIRTHDAY", "T000001", ref LdsMapping, ref LsCatch), LsCatch);

            Assert.Equal("###MemberName###", LdsMapping.Tables["TemplateMapping"].Rows[0]["field_name"]);
            // For a statement, the recorded call is keyed by the table name, and its SQL entry
            // holds the text with named parameters. Only rows with status N are selected.
            Dictionary<string, string> LobjCall = StandIn.LastCall("memberdb..template_mapping");
            Assert.Equal("SQL select * from memberdb..template_mapping where template_id = @template_id and property_id = @property_id and status = 'N'", LobjCall["SQL"]);
            Assert.Equal("T000001", LobjCall["@template_id"]);
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }

        [Fact]
        public void SavedDefaultTemplateGivesItsNewIdAndWritesTheCaptionFile()
        {
            // Deleting this folder in finally means a later run cannot pick up a caption file left
            // by an earlier one.
            string LsCaptionFolder = Path.Combine(StandIn.ConfigPath, "MailTemplates", "P0001");
            try
            {
                string LsResult = WebHost.Run(() =>
                {
                    string LsOldDirectory = Environment.CurrentDirectory;
                    string LsReturn = "", LsCatch = "", LsNewId = "";
                    try
                    {
                        // The current directory is process-wide, so it is changed only for the
                        // save, which lets a relative MailTemplatePath land under
                        // StandIn.ConfigPath, and it is put back in finally.
                        Environment.CurrentDirectory = StandIn.ConfigPath;
                        // The property folder is created before the save, which writes its caption
                        // file into it.
                        Directory.CreateDirectory(Path.Combine(ConfigurationManager.AppSettings["MailTemplatePath"], "P0001"));
                        // The template id is empty, and the new id comes back through LsNewId.
                        bool LbSaved = new TemplateConfiguration().CreateUpdateSettings(StandIn.ConfigPath, "P0001", "U007", "BIRTHDAY", "",
                            "<CaptionDecoration><Caption><Font>Arial</Font><Text>Happy birthday</Text></Caption></CaptionDecoration>",
                            ref LsReturn, ref LsCatch, ref LsNewId, "Y", "N", "Happy birthday", "SMS01", "");
                        // The outcome is packed into one string so WebHost.Run can hand it back to
                        // the caller for the assertions.
                        return LbSaved + "|" + LsNewId + "|" + LsReturn + "|" + LsCatch;
                    }
                    finally
                    {
                        Environment.CurrentDirectory = LsOldDirectory;
                    }
                });

                Assert.Equal("True|T000002||", LsResult);
                DataSet LdsCaption = new DataSet();
                // The file name is the template type followed by CaptionDecoration.xml.
                LdsCaption.ReadXml(Path.Combine(LsCaptionFolder, "BIRTHDAYCaptionDecoration.xml"));
                Assert.Equal("Happy birthday", LdsCaption.Tables["Caption"].Rows[0]["Text"]);
                Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_template");
                // The caption XML is sent unchanged in the @template_date parameter.
                Assert.Equal("<CaptionDecoration><Caption><Font>Arial</Font><Text>Happy birthday</Text></Caption></CaptionDecoration>", LobjCall["@template_date"]);
                Assert.Equal("Y", LobjCall["@sms_flag"]);
                Assert.Equal("SMS01", LobjCall["@sms_templateId"]);
            }
            finally
            {
                if (Directory.Exists(LsCaptionFolder))
                {
                    Directory.Delete(LsCaptionFolder, true);
                }
            }
        }
    }
}
