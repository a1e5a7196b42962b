/*
 * Loads and saves a club's member billing schedules through SQL Server stored procedures, one
 * schedule set per call: fortnightly, weekly, and an "others" set of monthly, quarterly,
 * half-yearly and yearly rows. The load methods fill a caller's DataSet and name its first table.
 * The save methods first turn arrays of MemberBillingList rows into XML strings kept in instance
 * fields, then pass those strings to a save procedure together with the property ID and the
 * MENU_ID, USER_CODE and TERM_ID values. Every method reports through a bool, with exception text
 * in CatchMessage and the procedure's @error_code output in ReturnMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// An instance carries state between calls: each generator writes its XML fields and the
    /// matching save reads them straight after, and the three audit properties are read on every
    /// save, so two saves running at once on one instance would share these fields.
    /// </summary>
    public class MemberBilling
    {
        private string LsMenuId = string.Empty;
        private string LsUserCode = string.Empty;
        /// <summary>
        /// The XML fields hold the last string built by the matching generator; an empty string
        /// means the input array had no elements, which the save turns into DBNull.
        /// </summary>
        private string LsXMLFort = string.Empty;
        private string LsXMLWeekly = string.Empty;
        private string LsXMLMonthly = string.Empty;
        private string LsXMLQuar = string.Empty;
        private string LsXMLHalf = string.Empty;
        private string LsXMLYear = string.Empty;
        private string LsTermId = string.Empty;

        public MemberBilling()
        {
        }

        public string MENU_ID
        {
            set { LsMenuId = value; }
            get { return LsMenuId; }
        }

        public string USER_CODE
        {
            set { LsUserCode = value; }
            get { return LsUserCode; }
        }

        public string TERM_ID
        {
            set { LsTermId = value; }
            get { return LsTermId; }
        }

        /// <summary>
        /// Runs the fortnightly fetch procedure for one property and user, and returns true only
        /// when the result holds at least one table; LoadWeekly and LoadOthers follow the same
        /// steps with their own procedure and table name.
        /// </summary>
        public bool LoadFortnighty(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            bool lb_return = false;
            SqlParameter[] workParams = new SqlParameter[2];
            workParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            workParams[0].Value = LsPropertyID;
            workParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            workParams[1].Value = LsUserID;
            try
            {
                // The connection string is shared static state on CoreCommon, so ConfigPath is
                // only passed to GetConnectionString while that value is still empty; later calls
                // reuse it and ignore ConfigPath.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // ds is assigned before the table check, so a DataSet with no tables still reaches
                // the caller even though the method returns false.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchMemberBillingFornightly", workParams);
                if (ds.Tables.Count > 0)
                {
                    // Renaming the first table lets callers look it up as ds.Tables["Fortnighty"].
                    ds.Tables[0].TableName = "Fortnighty";
                    lb_return = true;
                }
                else
                {
                    lb_return = false;
                }
            }
            catch (Exception ex)
            {
                lb_return = false;
                // If ExecuteDataset throws, ds still holds whatever the caller passed in; only the
                // message text is kept, not the exception.
                CatchMessage = ex.Message;
            }
            return lb_return;
        }

        /// <summary>
        /// Same steps as LoadFortnighty, with the weekly fetch procedure and the first table
        /// renamed "Weekly".
        /// </summary>
        public bool LoadWeekly(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            bool lb_return = false;
            SqlParameter[] workParams = new SqlParameter[2];
            workParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            workParams[0].Value = LsPropertyID;
            workParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            workParams[1].Value = LsUserID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchMemberBillingWeekly", workParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Weekly";
                    lb_return = true;
                }
                else
                {
                    lb_return = false;
                }
            }
            catch (Exception ex)
            {
                lb_return = false;
                CatchMessage = ex.Message;
            }
            return lb_return;
        }

        /// <summary>
        /// Same steps as LoadFortnighty, with the others fetch procedure and the first table
        /// renamed "Others".
        /// </summary>
        public bool LoadOthers(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            bool lb_return = false;
            SqlParameter[] workParams = new SqlParameter[2];
            workParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            workParams[0].Value = LsPropertyID;
            workParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            workParams[1].Value = LsUserID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchMemberBillingOthers", workParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Others";
                    lb_return = true;
                }
                else
                {
                    lb_return = false;
                }
            }
            catch (Exception ex)
            {
                lb_return = false;
                CatchMessage = ex.Message;
            }
            return lb_return;
        }

        public bool SaveRecordFort(string ConfigPath, string LsPropertyID, MemberBillingList[] ArgFort, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lb_return = false;
            // The generator must run first because it writes LsXMLFort, which the parameter block
            // below reads; if it fails, no database call is made.
            if (GenerateFortXML(ArgFort, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] workParams = new SqlParameter[7];
                workParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                workParams[0].Value = LsPropertyID;
                workParams[1] = new SqlParameter("@xml_fortnighty", SqlDbType.NText);
                // An empty input array yields an empty LsXMLFort, so the procedure receives NULL
                // for @xml_fortnighty instead of an empty string.
                if (LsXMLFort.Trim() != "")
                {
                    workParams[1].Value = LsXMLFort;
                }
                else
                {
                    workParams[1].Value = System.DBNull.Value;
                }
                workParams[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                workParams[2].Value = LsUserCode;
                workParams[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                workParams[3].Value = LsMenuId;
                workParams[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                workParams[4].Value = LsTermId;
                // Both output parameters are read back after the call: index 6 decides the result
                // and index 5 fills ReturnMessage.
                workParams[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                workParams[5].Direction = ParameterDirection.Output;
                workParams[6] = new SqlParameter("@return_status", SqlDbType.Int);
                workParams[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveMemberBillingfortnighty", workParams);
                    // Any status other than 1 counts as failure. If @return_status comes back
                    // NULL, Convert.ToInt32 on DBNull throws, the catch returns false, and
                    // ReturnMessage is not set.
                    if (Convert.ToInt32(workParams[6].Value) == 1)
                    {
                        lb_return = true;
                    }
                    else
                    {
                        lb_return = false;
                    }
                    // ReturnMessage is set whether the status was 1 or not, so a failed save still
                    // hands back the procedure's @error_code text.
                    ReturnMessage = Convert.ToString(workParams[5].Value);
                }
                catch (Exception ex)
                {
                    lb_return = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                // Reached when GenerateFortXML failed; its exception text is already in
                // CatchMessage.
                lb_return = false;
            }
            return lb_return;
        }

        /// <summary>
        /// Builds the fortnightly XML from the array into LsXMLFort and returns true when no
        /// exception occurred. Example: one element with FPERIOD_NO 1, FPERIOD_DAY 15 and FMONTH_NO
        /// 3 gives
        /// &lt;main&gt;&lt;fortnighty&gt;&lt;row&gt;&lt;period_no&gt;1&lt;/period_no&gt;&lt;period_day&gt;15&lt;/period_day&gt;&lt;period_month&gt;3&lt;/period_month&gt;&lt;row_id&gt;1&lt;/row_id&gt;&lt;/row&gt;&lt;/fortnighty&gt;&lt;/main&gt;.
        /// </summary>
        private bool GenerateFortXML(MemberBillingList[] ArgFort, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lb_successful = false;
            bool lb_return = true;
            var sb_xmlData = new StringBuilder();
            var sb_errorMessage = new StringBuilder();
            try
            {
                // An empty array writes neither wrapper nor rows, leaving the string empty; a null
                // array throws here and is reported through CatchMessage.
                if ((ArgFort.Length != 0))
                {
                    sb_xmlData.Append("<main><fortnighty>");
                    for (int i = 0; i < ArgFort.Length; i++)
                    {
                        if ((Convert.ToString(ArgFort[i].FPERIOD_NO) != ""))
                        {
                            sb_xmlData.Append("<row>");
                            sb_xmlData.Append("<period_no>" + Convert.ToString(ArgFort[i].FPERIOD_NO) + "</period_no>");
                            sb_xmlData.Append("<period_day>" + Convert.ToString(ArgFort[i].FPERIOD_DAY) + "</period_day>");
                            sb_xmlData.Append("<period_month>" + Convert.ToString(ArgFort[i].FMONTH_NO) + "</period_month>");
                            // row_id is the element's 1-based position in the input array, so the
                            // third element gets row_id 3.
                            sb_xmlData.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            sb_xmlData.Append("</row>");
                        }
                    }
                    sb_xmlData.Append("</fortnighty></main>");
                }
                // LsXMLFort is overwritten on every pass that gets this far, so a string from an
                // earlier call is not sent with the next save.
                LsXMLFort = sb_xmlData.ToString();
                lb_successful = true;
                if ((sb_errorMessage.ToString().Trim() != string.Empty))
                {
                    lb_successful = false;
                    ReturnMessage = sb_errorMessage.ToString().Trim();
                }
                if (!lb_return)
                {
                    lb_successful = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                lb_successful = false;
            }
            return lb_successful;
        }

        public bool SaveRecordWeekly(string ConfigPath, string LsPropertyID, MemberBillingList[] ArgWeek, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lb_return = false;
            if ((GenerateWeeklyXML(ArgWeek, ref CatchMessage, ref ReturnMessage)))
            {
                SqlParameter[] workParams = new SqlParameter[7];
                workParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                workParams[0].Value = LsPropertyID;
                workParams[1] = new SqlParameter("@xml_Weekly", SqlDbType.NText);
                if ((LsXMLWeekly.Trim() != ""))
                {
                    workParams[1].Value = LsXMLWeekly;
                }
                else
                {
                    workParams[1].Value = System.DBNull.Value;
                }
                workParams[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                workParams[2].Value = LsUserCode;
                workParams[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                workParams[3].Value = LsMenuId;
                workParams[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                workParams[4].Value = LsTermId;
                workParams[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                workParams[5].Direction = ParameterDirection.Output;
                workParams[6] = new SqlParameter("@return_status", SqlDbType.Int);
                workParams[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveMemberBillingWeekly", workParams);
                    if ((Convert.ToInt32(workParams[6].Value) == 1))
                    {
                        lb_return = true;
                    }
                    else
                    {
                        lb_return = false;
                    }
                    ReturnMessage = Convert.ToString(workParams[5].Value);
                }
                catch (Exception ex)
                {
                    lb_return = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                lb_return = false;
            }
            return lb_return;
        }

        /// <summary>
        /// Builds the weekly XML into LsXMLWeekly like GenerateFortXML, but under a Weekly element
        /// and with only period_no and period_day per row. Example: WPERIOD_NO 2 and WPERIOD_DAY 5
        /// as the first element give
        /// &lt;main&gt;&lt;Weekly&gt;&lt;row&gt;&lt;period_no&gt;2&lt;/period_no&gt;&lt;period_day&gt;5&lt;/period_day&gt;&lt;row_id&gt;1&lt;/row_id&gt;&lt;/row&gt;&lt;/Weekly&gt;&lt;/main&gt;.
        /// </summary>
        private bool GenerateWeeklyXML(MemberBillingList[] ArgWeek, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lb_successful = false;
            bool lb_return = true;
            var sb_xmlData = new StringBuilder();
            var sb_errorMessage = new StringBuilder();
            try
            {
                // An empty array leaves LsXMLWeekly empty, which SaveRecordWeekly sends as NULL.
                if ((ArgWeek.Length != 0))
                {
                    sb_xmlData.Append("<main><Weekly>");
                    for (int i = 0; i < ArgWeek.Length; i++)
                    {
                        if ((Convert.ToString(ArgWeek[i].WPERIOD_NO) != ""))
                        {
                            sb_xmlData.Append("<row>");
                            sb_xmlData.Append("<period_no>" + Convert.ToString(ArgWeek[i].WPERIOD_NO) + "</period_no>");
                            sb_xmlData.Append("<period_day>" + Convert.ToString(ArgWeek[i].WPERIOD_DAY) + "</period_day>");
                            sb_xmlData.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            sb_xmlData.Append("</row>");
                        }
                    }
                    sb_xmlData.Append("</Weekly></main>");
                }
                LsXMLWeekly = sb_xmlData.ToString();
                lb_successful = true;
                if ((sb_errorMessage.ToString().Trim() != string.Empty))
                {
                    lb_successful = false;
                    ReturnMessage = sb_errorMessage.ToString().Trim();
                }
                if (!lb_return)
                {
                    lb_successful = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                lb_successful = false;
            }
            return lb_successful;
        }

        public bool SaveRecordOther(string ConfigPath, string LsPropertyID, MemberBillingList[] ArgMonth, MemberBillingList[] ArgQuar, MemberBillingList[] ArgHalf, MemberBillingList[] ArgYear, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lb_return = false;
            // All four XML fields are rebuilt before any parameter is made; a null array makes the
            // generator fail and skips the save entirely.
            if ((GenerateOtherXML(ArgMonth, ArgQuar, ArgHalf, ArgYear, ref CatchMessage, ref ReturnMessage)))
            {
                // There are ten parameters here, so the outputs sit at indexes 8 and 9 rather than
                // 5 and 6 as in the single-schedule saves.
                SqlParameter[] workParams = new SqlParameter[10];
                workParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                workParams[0].Value = LsPropertyID;
                workParams[1] = new SqlParameter("@xml_Monthly", SqlDbType.NText);
                if ((LsXMLMonthly.Trim() != ""))
                {
                    workParams[1].Value = LsXMLMonthly;
                }
                else
                {
                    workParams[1].Value = System.DBNull.Value;
                }
                workParams[2] = new SqlParameter("@xml_Quarterly", SqlDbType.NText);
                if ((LsXMLQuar.Trim() != ""))
                {
                    workParams[2].Value = LsXMLQuar;
                }
                else
                {
                    workParams[2].Value = System.DBNull.Value;
                }
                workParams[3] = new SqlParameter("@xml_Hlfyrly", SqlDbType.NText);
                if ((LsXMLHalf.Trim() != ""))
                {
                    workParams[3].Value = LsXMLHalf;
                }
                else
                {
                    workParams[3].Value = System.DBNull.Value;
                }
                workParams[4] = new SqlParameter("@xml_Yearly", SqlDbType.NText);
                if ((LsXMLYear.Trim() != ""))
                {
                    workParams[4].Value = LsXMLYear;
                }
                else
                {
                    workParams[4].Value = System.DBNull.Value;
                }
                workParams[5] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                workParams[5].Value = LsUserCode;
                workParams[6] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                workParams[6].Value = LsMenuId;
                workParams[7] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                workParams[7].Value = LsTermId;
                workParams[8] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                workParams[8].Direction = ParameterDirection.Output;
                workParams[9] = new SqlParameter("@return_status", SqlDbType.Int);
                workParams[9].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    // One call carries all four schedules, so this method sees them succeed or
                    // fail as a group.
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveMemberBillingAll", workParams);
                    if ((Convert.ToInt32(workParams[9].Value) == 1))
                    {
                        lb_return = true;
                    }
                    else
                    {
                        lb_return = false;
                    }
                    ReturnMessage = Convert.ToString(workParams[8].Value);
                }
                catch (Exception ex)
                {
                    lb_return = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                lb_return = false;
            }
            return lb_return;
        }

        /// <summary>
        /// Builds four separate XML strings, one per schedule kind, each in its own StringBuilder
        /// with its own root pair: Monthly, Quarterly, Hlfyrly and Yearly inside main. Monthly rows
        /// use period_no and period_day; the other three use period_month and period_day. row_id
        /// counts from 1 within each array on its own.
        /// </summary>
        private bool GenerateOtherXML(MemberBillingList[] ArgMonth, MemberBillingList[] ArgQuar, MemberBillingList[] ArgHalf, MemberBillingList[] ArgYear, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lb_successful = false;
            bool lb_return = true;
            var sb_xmlData = new StringBuilder();
            var sb_xmlData1 = new StringBuilder();
            var sb_xmlData2 = new StringBuilder();
            var sb_xmlData3 = new StringBuilder();
            var sb_errorMessage = new StringBuilder();
            try
            {
                if ((ArgMonth.Length != 0))
                {
                    sb_xmlData.Append("<main><Monthly>");
                    for (int i = 0; i < ArgMonth.Length; i++)
                    {
                        if ((Convert.ToString(ArgMonth[i].MPERIOD_NO) != ""))
                        {
                            sb_xmlData.Append("<row>");
                            sb_xmlData.Append("<period_no>" + Convert.ToString(ArgMonth[i].MPERIOD_NO) + "</period_no>");
                            sb_xmlData.Append("<period_day>" + Convert.ToString(ArgMonth[i].MPERIOD_DAY) + "</period_day>");
                            sb_xmlData.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            sb_xmlData.Append("</row>");
                        }
                    }
                    sb_xmlData.Append("</Monthly></main>");
                }
                // Each field is assigned right after its own block, so an exception in a later
                // block leaves the earlier fields updated and the later ones holding the previous
                // call's strings; the false return keeps SaveRecordOther from sending that mix.
                LsXMLMonthly = sb_xmlData.ToString();
                if ((ArgQuar.Length != 0))
                {
                    sb_xmlData1.Append("<main><Quarterly>");
                    for (int i = 0; i < ArgQuar.Length; i++)
                    {
                        // Quarterly rows carry a month instead of a period number: QPERIOD_MNTH 4
                        // with QPERIOD_DAY 10 as the first element gives
                        // <row><period_month>4</period_month><period_day>10</period_day><row_id>1</row_id></row>.
                        if ((Convert.ToString(ArgQuar[i].QPERIOD_MNTH) != ""))
                        {
                            sb_xmlData1.Append("<row>");
                            sb_xmlData1.Append("<period_month>" + Convert.ToString(ArgQuar[i].QPERIOD_MNTH) + "</period_month>");
                            sb_xmlData1.Append("<period_day>" + Convert.ToString(ArgQuar[i].QPERIOD_DAY) + "</period_day>");
                            sb_xmlData1.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            sb_xmlData1.Append("</row>");
                        }
                    }
                    sb_xmlData1.Append("</Quarterly></main>");
                }
                LsXMLQuar = sb_xmlData1.ToString();
                if ((ArgHalf.Length != 0))
                {
                    sb_xmlData2.Append("<main><Hlfyrly>");
                    for (int i = 0; i < ArgHalf.Length; i++)
                    {
                        if ((Convert.ToString(ArgHalf[i].HPERIOD_MNTH) != ""))
                        {
                            sb_xmlData2.Append("<row>");
                            sb_xmlData2.Append("<period_month>" + Convert.ToString(ArgHalf[i].HPERIOD_MNTH) + "</period_month>");
                            sb_xmlData2.Append("<period_day>" + Convert.ToString(ArgHalf[i].HPERIOD_DAY) + "</period_day>");
                            sb_xmlData2.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            sb_xmlData2.Append("</row>");
                        }
                    }
                    sb_xmlData2.Append("</Hlfyrly></main>");
                }
                LsXMLHalf = sb_xmlData2.ToString();
                // Yearly rows are built like half-yearly ones, from YPERIOD_MNTH and YPERIOD_DAY
                // under the Yearly element.
                if ((ArgYear.Length != 0))
                {
                    sb_xmlData3.Append("<main><Yearly>");
                    for (int i = 0; i < ArgYear.Length; i++)
                    {
                        if ((Convert.ToString(ArgYear[i].YPERIOD_MNTH) != ""))
                        {
                            sb_xmlData3.Append("<row>");
                            sb_xmlData3.Append("<period_month>" + Convert.ToString(ArgYear[i].YPERIOD_MNTH) + "</period_month>");
                            sb_xmlData3.Append("<period_day>" + Convert.ToString(ArgYear[i].YPERIOD_DAY) + "</period_day>");
                            sb_xmlData3.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            sb_xmlData3.Append("</row>");
                        }
                    }
                    sb_xmlData3.Append("</Yearly></main>");
                }
                LsXMLYear = sb_xmlData3.ToString();
                lb_successful = true;
                if ((sb_errorMessage.ToString().Trim() != string.Empty))
                {
                    lb_successful = false;
                    ReturnMessage = sb_errorMessage.ToString().Trim();
                }
                if (!lb_return)
                {
                    lb_successful = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                lb_successful = false;
            }
            return lb_successful;
        }
    }
}
