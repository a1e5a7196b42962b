/*
 * Drives CommonFunctions, which reads its inputs from properties set beforehand and from its
 * arguments. Each call goes to a stored procedure or query against StandIn.ConfigPath. Results
 * come back through ref DataSets, properties such as CAPABILITY and TAX_AMOUNT, or a bool, with
 * error text in a ref catch string. StandIn.LastCall gives the parameters of the latest call to a
 * named procedure as strings, which lets the tests check what was sent. Licence and login-track
 * tests work with temporary folders instead.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class CommonFunctionsTests
    {
        [Fact]
        public void HelpListAndBillingDatesComeForTheirFilters()
        {
            // SEL_PROPERTY ("P0002") and the property argument ("P0001") differ, so the check on
            // @sel_propertyid shows which value is sent. The integer HELP_ID 12 arrives as "12".
            CommonFunctions LobjCommon = new CommonFunctions { HELP_ID = 12, SEL_PROPERTY = "P0002", MEMBERID = "M0001", PARAM1 = "LIFE", PROPERTY_ID = "P0001" };
            DataSet LdsHelp = null;
            string LsCatch = "";

            Assert.True(LobjCommon.FetchHelpList(StandIn.ConfigPath, "P0001", ref LdsHelp, ref LsCatch), LsCatch);
            Assert.Equal("Life Member", LdsHelp.Tables["HelpList"].Rows[0]["description"]);
            var LobjCall = StandIn.LastCall("clb_common_helps");
            Assert.Equal("12", LobjCall["@help_id"]);
            Assert.Equal("P0002", LobjCall["@sel_propertyid"]);
            Assert.Equal("M0001", LobjCall["@member_id"]);
            Assert.Equal("LIFE", LobjCall["@param1"]);

            // The same DataSet reference is reused; the billing dates come back in a table named
            // "BillingDates", and @property_id is taken from the PROPERTY_ID property.
            Assert.True(LobjCommon.FetchBillingDates(StandIn.ConfigPath, ref LdsHelp, ref LsCatch), LsCatch);
            Assert.Equal("2024-03-31", LdsHelp.Tables["BillingDates"].Rows[0]["billing_date"]);
            Assert.Equal("P0001", StandIn.LastCall("clb_common_help_billlingdates")["@property_id"]);
        }

        [Fact]
        public void RecordAndActivityLogsAreFetchedAndAnActivitySaved()
        {
            CommonFunctions LobjCommon = new CommonFunctions { MENU_ID = "MEM01", RECORD_NO = "M0001", PROPERTY_ID = "P0001", USER_ID = "U01" };
            DataSet LdsLog = null;
            string LsCatch = "";

            // Both log fetches fill a table named "RecordLog". The record fetch sends RECORD_NO as
            // @record_ref, and the activity fetch sends MENU_ID as @menu_id.
            Assert.True(LobjCommon.FetchRecordLog(StandIn.ConfigPath, ref LdsLog, ref LsCatch), LsCatch);
            Assert.Equal("Created", LdsLog.Tables["RecordLog"].Rows[0]["action"]);
            Assert.Equal("M0001", StandIn.LastCall("clb_fetchrecordlog")["@record_ref"]);

            Assert.True(LobjCommon.FetchAcivityRecordLog(StandIn.ConfigPath, ref LdsLog, ref LsCatch), LsCatch);
            Assert.Equal("Printed", LdsLog.Tables["RecordLog"].Rows[0]["action"]);
            Assert.Equal("MEM01", StandIn.LastCall("clb_fetch_user_defined_log")["@menu_id"]);

            // SaveUserActivityLog returns nothing, so it can only be checked through the
            // parameters of its procedure call. The trailing integer 7 is sent as @trans_id "7".
            LobjCommon.SaveUserActivityLog(StandIn.ConfigPath, "P0001", "U01", "Printed card", "Card of M0001", "MEM", "MemberCard", "PRINT", "M0001", "C0001", "05-Mar-2024", 7);
            var LobjCall = StandIn.LastCall("clb_save_user_activity_logs");
            Assert.Equal("Printed card", LobjCall["@action_taken"]);
            Assert.Equal("M0001", LobjCall["@trans_doc_id"]);
            Assert.Equal("7", LobjCall["@trans_id"]);
        }

        [Fact]
        public void DayEndWebServiceLogIsSavedForTheBusinessDate()
        {
            CommonFunctions LobjCommon = new CommonFunctions { PROCESS_ID = "ARTRF", PROCESS_STATUS = "SUCCESS", REMARKS = "AR sent", PROPERTY_ID = "P0001", USER_ID = "U01", MODULE_NAME = "DayEnd" };
            string LsReturn = "", LsCatch = "";

            // Given a business date, a flag and a batch number, the call sends @business_date as
            // date-time text starting with "2024-03-05", and the batch as "3".
            Assert.True(LobjCommon.WebserviceStatusLog(StandIn.ConfigPath, ref LsReturn, ref LsCatch, "2024-03-05", "N", 3), LsCatch);

            var LobjCall = StandIn.LastCall("clb_save_dayend_log");
            Assert.Equal("ARTRF", LobjCall["@process_id"]);
            Assert.StartsWith("2024-03-05", LobjCall["@business_date"]);
            Assert.Equal("3", LobjCall["@batch_no"]);

            // Called without the optional arguments, the method leaves @business_date out of the
            // call entirely.
            Assert.True(LobjCommon.WebserviceStatusLog(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);
            Assert.False(StandIn.LastCall("clb_save_dayend_log").ContainsKey("@business_date"));
        }

        [Fact]
        public void RecordIsLockedAndUnlockedForTheGivenProperty()
        {
            CommonFunctions LobjCommon = new CommonFunctions { PROPERTY_ID = "P0009" };

            // PROPERTY_ID is "P0009", but the lock is sent with the "P0001" argument, so the
            // explicit argument is the one used. @field_value is trimmed because it may come back
            // padded.
            Assert.True(LobjCommon.LockRecord(StandIn.ConfigPath, "P0001", "T01", "MM01", 1, 2, "M0001", "E", "N", "N", "MEMBER"));
            var LobjLock = StandIn.LastCall("clb_lock_records");
            Assert.Equal("P0001", LobjLock["@property_id"]);
            Assert.Equal("M0001", LobjLock["@field_value"].Trim());
            Assert.Equal("E", LobjLock["@lock_type"]);

            Assert.True(LobjCommon.UnlockRecord(StandIn.ConfigPath, "P0001", "T01", "MM01", 1, 2));
            var LobjUnlock = StandIn.LastCall("clb_lock_unlock_records");
            Assert.Equal("P0001", LobjUnlock["@property_id"].Trim());
            Assert.Equal("MM01", LobjUnlock["@table_id"]);
        }

        [Fact]
        public void CapabilityAndControlParametersComeFromTheProcedures()
        {
            // MENU_ID, USER_CODE and FUNCTION must be set before GetCapability; FUNCTION reaches
            // the procedure as @vo_function.
            CommonFunctions LobjCommon = new CommonFunctions { MENU_ID = "MEM01", USER_CODE = "U01", FUNCTION = "SAVE" };
            string LsCatch = "";
            object LobjValue = null;

            Assert.True(LobjCommon.GetCapability(StandIn.ConfigPath, "P0001", ref LsCatch), LsCatch);
            Assert.Equal("Y", LobjCommon.CAPABILITY);
            Assert.Equal("SAVE", StandIn.LastCall("clb_common_capability")["@vo_function"].Trim());

            // P0001 is passed, yet @c_property_id arrives as "C0001", so the control lookup does
            // not send the argument directly as that parameter.
            Assert.True(LobjCommon.CheckControlPermission(StandIn.ConfigPath, "P0001", "EINV"));
            var LobjCall = StandIn.LastCall("clb_common_parameter");
            Assert.Equal("C0001", LobjCall["@c_property_id"]);
            Assert.Equal("EINV", LobjCall["@control_code"]);

            // CheckCBINVPermission uses the same parameter procedure with the control code fixed
            // to "CBINV".
            Assert.True(LobjCommon.CheckCBINVPermission(StandIn.ConfigPath, "P0001"));
            Assert.Equal("CBINV", StandIn.LastCall("clb_common_parameter")["@control_code"]);

            // The control value is returned as an object through a ref argument, with the
            // requested type given as typeof(int). For DECML it converts to 3.
            Assert.True(LobjCommon.GetAdvanceControlValue(StandIn.ConfigPath, "P0001", "DECML", ref LobjValue, typeof(int)));
            Assert.Equal(3, Convert.ToInt32(LobjValue));
        }

        [Fact]
        public void TaxAmountIsCalculatedForTheChargeAndBaseAmount()
        {
            // The charge code and base amount come from properties; the result lands in
            // TAX_AMOUNT, which is 180 for a base of 1000.
            CommonFunctions LobjCommon = new CommonFunctions { CHARGE_CODE = "SUBS", BASE_AMOUNT = 1000 };
            string LsCatch = "";

            Assert.True(LobjCommon.GetTotalTaxAmount(StandIn.ConfigPath, "P0001", ref LsCatch), LsCatch);

            Assert.Equal(180, LobjCommon.TAX_AMOUNT);
            var LobjCall = StandIn.LastCall("clb_common_fetchrevenuecalcultetax");
            Assert.Equal("SUBS", LobjCall["@charge_code"]);
            // @base_amount may be sent with decimals, so only the part before '.' is compared.
            Assert.Equal("1000", LobjCall["@base_amount"].Split('.')[0]);
        }

        [Fact]
        public void GoLiveDateIsTheFirstGlPeriodStartOfTheProperty()
        {
            // The go-live date is the earliest GL period start date for the property, here 1 April
            // 2019.
            Assert.Equal(new DateTime(2019, 4, 1), new CommonFunctions().Fetch_property_live_date(StandIn.ConfigPath, "P0001"));

            var LobjCall = StandIn.LastCall("gl_periods");
            // This is a plain SQL query, not a procedure: LastCall is keyed by the table name, and
            // the query text is under "SQL".
            Assert.Contains("select min(period_start_date)", LobjCall["SQL"]);
            Assert.Equal("P0001", LobjCall["@property_id"]);
        }

        [Fact]
        public void LicenceBaseValueStopsAtTheLicenceServersRefusal()
        {
            // The licence folder and file are created before the call, so the lookup finds the
            // file and the failure comes from the licence server.
            string LsLicenceDir = Path.Combine(Path.GetTempPath(), "mailutils-licence", "LICENSE");
            Directory.CreateDirectory(LsLicenceDir);
            File.WriteAllText(Path.Combine(LsLicenceDir, "P0001_2024_lic.xml"), "<LICENSE/>");
            string LsResult;
            try
            {
                LsResult = WebHost.Run(() =>
                {
                    string LsType = "", LsCatch = "", LsLicenceMessage = "";
                    // The base value starts at 9 so that the expected 0 shows the method resets it
                    // when the licence is refused.
                    int LiBaseValue = 9;
                    bool LbLicensed = new CommonFunctions().Get_LIC_BASE_VALUE(Path.Combine(Path.GetTempPath(), "mailutils-licence") + Path.DirectorySeparatorChar, "P0001", "U01", ref LsType, ref LiBaseValue, ref LsCatch, ref LsLicenceMessage);
                    return LbLicensed + "|" + LsType + "|" + LiBaseValue + "|" + LsCatch + "|" + LsLicenceMessage;
                });
            }
            finally
            {
                // The parent of LICENSE ("mailutils-licence") is deleted recursively.
                Directory.Delete(Path.GetDirectoryName(LsLicenceDir), true);
            }

            // The expected result reads as: not licensed, type "P", base value 0, no catch text,
            // and the server's refusal message. StartsWith is used because the message may
            // continue after the property id.
            Assert.StartsWith("False|P|0||LICENSE ERROR: the licence server refused the licence for P0001", LsResult);
            Assert.Equal("U01", StandIn.LastCall("clb_login_fetchlicenseinfo")["@user_id"]);
        }

        [Fact]
        public void LoginTrackFileRecordsTheLogin()
        {
            string LsConfigPath = Path.Combine(Path.GetTempPath(), "mailutils-login") + Path.DirectorySeparatorChar;
            string LsTerminal = "", LsFileName = "", LsMessage = "";
            try
            {
                // The test never creates the LOGINTRACK folder, so the save must create it; the
                // finally block deletes the whole folder tree. The terminal and file name come
                // back through ref arguments.
                Assert.True(new CommonFunctions().SaveLoginTrackInXML(LsConfigPath, "P0001", "C01 ", "W", "U01", "05-Mar-2024", ref LsTerminal, ref LsFileName, ref LsMessage), LsMessage);

                // The file name is user, "W", counter, property and terminal joined by
                // underscores. The counter "C01 " appears trimmed as "C01".
                Assert.Equal("U01_W_C01_P0001_" + LsTerminal + ".xml", LsFileName);
                string LsTrack = File.ReadAllText(LsConfigPath + @"\LOGINTRACK\" + LsFileName);
                Assert.Contains("<LOGIN LOGINID=\"U01\" >", LsTrack);
                Assert.Contains("<Propertyid>P0001</Propertyid>", LsTrack);
                Assert.Contains("<BusinessDate>05-Mar-2024</BusinessDate>", LsTrack);
            }
            finally
            {
                Directory.Delete(LsConfigPath, true);
            }
        }

        [Fact]
        public void DecryptedPasswordComesFromTheProcedure()
        {
            CommonFunctions LobjCommon = new CommonFunctions();
            string LsCatch = "";

            // The encrypted text is passed with surrounding spaces, and the @pwd_char check shows
            // it is sent trimmed as "X7#k2". The decrypted result is read from DECRYPTEDPASSWORD.
            Assert.True(LobjCommon.GetDecryptedPassword(StandIn.ConfigPath, " X7#k2 ", ref LsCatch), LsCatch);

            Assert.Equal("plainpass", LobjCommon.DECRYPTEDPASSWORD);
            var LobjCall = StandIn.LastCall("mn10q_00");
            Assert.Equal("X7#k2", LobjCall["@pwd_char"].Trim());
            Assert.Equal("D", LobjCall["@encrypt_decrypt_ind"]);
        }

        [Fact]
        public void MissingProcedureGivesFalseWithSqlServersMessage()
        {
            DataSet LdsTerminals = null;
            string LsCatch = "";

            // When the procedure does not exist, the method returns false instead of throwing, and
            // SQL Server's message is placed in the catch string.
            Assert.False(new CommonFunctions().GetTerminals(StandIn.ConfigPath, "P0001", ref LdsTerminals, ref LsCatch));

            Assert.StartsWith("Could not find stored procedure 'clb_get_terminals'.", LsCatch);
        }
    }
}
