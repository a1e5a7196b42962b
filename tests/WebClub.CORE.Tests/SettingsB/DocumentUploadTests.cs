/*
 * Tests DocumentUpload's setup data and its uploads for one account. The setup part loads setup
 * rows and form links, then saves both arrays as two XML parameters. The upload part writes files
 * under the config folder and runs the same fetch and save twice through WebHost.Run. After the
 * refused save no file moves. After the accepted save the new file has moved out of TEMP and the
 * file of the row flagged D is gone. The finally block removes both folders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using WebClub.CORE.Settings;
using Xunit;

namespace WebClub.CORE.Tests.SettingsB
{
    public class DocumentUploadTests
    {
        [Fact]
        public void DocumentSetupIsLoadedAndSavedWithItsFormLinksAsXml()
        {
            DocumentUpload LobjUpload = new DocumentUpload();
            LobjUpload.PROPERTY_ID = "P0001";
            LobjUpload.MENU_ID = "614";
            LobjUpload.USER_ID = "U001";
            DataSet LdsSetup = null, LdsLinks = null;
            string LsCatch = "";

            Assert.True(LobjUpload.LoadUploadDocumentSetupTable(StandIn.ConfigPath, "P0001", ref LdsSetup, ref LsCatch), LsCatch);
            Assert.Equal("PAN card", LdsSetup.Tables[0].Rows[0]["description"]);
            // With no code given, the setup load sends the text NULL as @doc_code, while the link
            // load sends the code it is given.
            Assert.Equal("NULL", StandIn.LastCall("clb_member_upload_documentsetup")["@doc_code"]);

            Assert.True(LobjUpload.LoadUploadDocumentLinkFormTable(StandIn.ConfigPath, "P0001", "PAN", ref LdsLinks, ref LsCatch), LsCatch);
            Assert.Equal("PAN", StandIn.LastCall("clb_member_upload_documentsetup")["@doc_code"]);

            DocumentUploadSetupData[] LarrSetup = { new DocumentUploadSetupData { ROWNO = "1", MODE = "I", DOCCODE = "PAN", DESCRIPTION = "PAN card", FREEZE = "N" } };
            DocumentUploadPopupData[] LarrForms = { new DocumentUploadPopupData { ROWID = "1", VOFORM = "MEMBER", FROZEN_FLAG = "Y", DESCRIPTION = "Member", DOCCODE = "PAN" } };
            // Each array becomes its own XML parameter: ROWNO and ROWID both become row_no, and
            // FROZEN_FLAG of a form link is sent as chk_to_see.
            Assert.True(LobjUpload.SaveDocumentUploadSetupData(StandIn.ConfigPath, LarrSetup, LarrForms, ref LdsSetup, ref LsCatch), LsCatch);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_documentsetup_details");
            Assert.Equal("<main><doc_upload_setup_data><row><row_no>1</row_no><mode>I</mode><doc_code><![CDATA[PAN]]></doc_code><description><![CDATA[PAN card]]></description>"
                + "<frozen_flag><![CDATA[N]]></frozen_flag></row></doc_upload_setup_data></main>", LobjCall["@xml_setup"]);
            Assert.Equal("<main><doc_upload_popup_data><row><row_no>1</row_no><vo_form><![CDATA[MEMBER]]></vo_form><chk_to_see><![CDATA[Y]]></chk_to_see>"
                + "<description><![CDATA[Member]]></description><doc_code><![CDATA[PAN]]></doc_code></row></doc_upload_popup_data></main>", LobjCall["@xml_form"]);
            Assert.Equal("614", LobjCall["@menu_id"]);
        }

        [Fact]
        public void UploadedDocumentsMoveFromTheTempFolderAndAreSavedAsXml()
        {
            // Uploads wait in TEMP/ScannedDocument, and saved files end up in ScannedDocument,
            // both under the config path.
            string LsTempFolder = Path.Combine(StandIn.ConfigPath, "TEMP");
            string LsDocFolder = Path.Combine(StandIn.ConfigPath, "ScannedDocument");
            try
            {
                Directory.CreateDirectory(Path.Combine(LsTempFolder, "ScannedDocument"));
                Directory.CreateDirectory(LsDocFolder);
                File.WriteAllText(Path.Combine(LsTempFolder, "ScannedDocument", "M0001_PAN.pdf"), "PAN");
                // The old file already sits in the document folder, so that row 2, flagged D, has
                // a file to remove.
                File.WriteAllText(Path.Combine(LsDocFolder, "M0001_OLD.pdf"), "OLD");

                // The steps are wrapped in a Func so that WebHost.Run can run them twice. The Func
                // reports the fetch result, the save result and LsCatch, joined by pipes.
                Func<string> LobjSave = () =>
                {
                    DocumentUpload LobjUpload = new DocumentUpload();
                    LobjUpload.PROPERTY_ID = "P0001";
                    LobjUpload.VO_FORM = "MEMBER";
                    LobjUpload.ACCOUNT_ID = "M0001";
                    LobjUpload.USER_ID = "U001";
                    DataSet LdsUploads = null;
                    string LsCatch = "";
                    // The fetch sends ACCOUNT_ID as @account_id and must succeed before the save
                    // runs.
                    bool LbFetched = LobjUpload.FetchDocumentUploadData(StandIn.ConfigPath, "P0001", ref LdsUploads, ref LsCatch);
                    DocumentUploadData[] LarrDocs =
                    {
                        new DocumentUploadData { ROW_NO = "1", MODE = "I", DOC_CODE = "PAN", DOC_NUMBER = "ABCDE1234F", FILE_NAME = "M0001_PAN.pdf", ORG_FILE_NAME = "pan.pdf", DELETE_FLAG = "" },
                        new DocumentUploadData { ROW_NO = "2", MODE = "U", DOC_CODE = "OLD", DOC_NUMBER = "1", FILE_NAME = "M0001_OLD.pdf", ORG_FILE_NAME = "old.pdf", DELETE_FLAG = "D" }
                    };
                    bool LbSaved = LobjUpload.SaveDocumentUploadData(StandIn.ConfigPath, LarrDocs, ref LdsUploads, ref LsCatch);
                    return LbFetched + "|" + LbSaved + "|" + LsCatch;
                };
                // With this answer the save returns false with an empty LsCatch. The next two
                // asserts show that both files stay where they were, so files are moved or deleted
                // only after a save the code accepts.
                Assert.Equal("True|False|", StandIn.WithAnswer("clb_save_upload_details", "<NewDataSet><RowsAffected><count>1</count></RowsAffected></NewDataSet>", () => WebHost.Run(LobjSave)));
                Assert.True(File.Exists(Path.Combine(LsTempFolder, "ScannedDocument", "M0001_PAN.pdf")));
                Assert.True(File.Exists(Path.Combine(LsDocFolder, "M0001_OLD.pdf")));

                // With the usual answer the save succeeds: the new file moves with its content
                // kept, and the file of the row flagged D is deleted.
                string LsResult = WebHost.Run(LobjSave);
                Assert.Equal("True|True|", LsResult);
                Assert.Equal("PAN", File.ReadAllText(Path.Combine(LsDocFolder, "M0001_PAN.pdf")));
                Assert.False(File.Exists(Path.Combine(LsTempFolder, "ScannedDocument", "M0001_PAN.pdf")));
                Assert.False(File.Exists(Path.Combine(LsDocFolder, "M0001_OLD.pdf")));
                Assert.Equal("M0001", StandIn.LastCall("clb_fetch_upload_details")["@account_id"]);
                Dictionary<string, string> LobjCall = StandIn.LastCall("clb_save_upload_details");
                // An empty DELETE_FLAG is still sent, as an empty CDATA section.
                Assert.Equal("<main><doc_upload_data>"
                    + "<row><row_no>1</row_no><mode>I</mode><doc_code><![CDATA[PAN]]></doc_code><doc_no><![CDATA[ABCDE1234F]]></doc_no><file_name><![CDATA[M0001_PAN.pdf]]></file_name>"
                    + "<org_file_name><![CDATA[pan.pdf]]></org_file_name><delete_flag><![CDATA[]]></delete_flag></row>"
                    + "<row><row_no>2</row_no><mode>U</mode><doc_code><![CDATA[OLD]]></doc_code><doc_no><![CDATA[1]]></doc_no><file_name><![CDATA[M0001_OLD.pdf]]></file_name>"
                    + "<org_file_name><![CDATA[old.pdf]]></org_file_name><delete_flag><![CDATA[D]]></delete_flag></row>"
                    + "</doc_upload_data></main>", LobjCall["@xml"]);
                // @vo_form is trimmed before comparing because the value may come back padded.
                Assert.Equal("MEMBER", LobjCall["@vo_form"].Trim());
            }
            finally
            {
                // Deleting recursively in finally clears both folders even after a failed assert,
                // so leftover files cannot affect the next run.
                Directory.Delete(LsTempFolder, true);
                Directory.Delete(LsDocFolder, true);
            }
        }
    }
}
