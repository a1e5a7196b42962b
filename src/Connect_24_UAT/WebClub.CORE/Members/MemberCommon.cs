/*
 * Wraps the member status stored procedures behind boolean methods: loading a member's status
 * context, listing and saving status changes, cancelling with fee refunds, logging status periods,
 * card printing data, AR id updates, and fee and facility lookups. Most methods build a
 * SqlParameter array from instance fields plus their arguments, load CoreCommon.CONNECTION_STRING
 * from the config path while it is still empty, and run the procedure through DataHelper. They
 * turn exceptions into a false return with the text in CatchMessage. LoadStatusListOnLoad fills
 * LsApplRef and LsMemID, which FetchStatusList and SaveMemberStatus later send. CancelMemberStatus
 * builds its refund XML into LsXMLParams before it executes.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    public partial class MemberCommon
    {

        #region "Methods"

        /// <summary>
        /// Runs clb_profile_fetchMemStatusBrwonload for the profile in LiProfileID and copies
        /// values from the returned tables into instance fields. It returns true whenever the call
        /// and every row read finish without an exception, even when no tables come back. Otherwise
        /// it returns false with the exception text in CatchMessage.
        /// </summary>
        public bool LoadStatusListOnLoad(string ConfigPath, string FsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbValReturn = false;

            SqlParameter[] LsSqlParam = new SqlParameter[3];
            LsSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            LsSqlParam[0].Value = LiProfileID;
            LsSqlParam[1] = new SqlParameter("@server_name", SqlDbType.NChar, 40);
            LsSqlParam[1].Value = LsChainID;
            LsSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            LsSqlParam[2].Value = FsPropertyId;

            try
            {
                // GetConnectionString is called only while the shared connection string is empty,
                // so once any method has loaded it, the ConfigPath passed here is not used.
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchMemStatusBrwonload", LsSqlParam);
                // Only the table count is checked against zero, but the loops below index tables 0
                // through 4. A result with fewer than five tables throws on the index, and the
                // catch turns that into false. Each loop overwrites its fields per row, so the
                // last row wins, and a table with no rows leaves the fields holding their earlier
                // values.
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow Dr in ds.Tables[0].Rows)
                    {
                        LsMemName = Convert.ToString(Dr["mem_name"]).Trim();
                        // A blank member_id leaves LsMemID as it was; otherwise the id is wrapped
                        // in a leading space and brackets, e.g. "1234" becomes " (1234)".
                        if (Convert.ToString(Dr["member_id"]).Trim() != String.Empty)
                        {
                            LsMemID = " (" + Convert.ToString(Dr["member_id"]).Trim() + ")";
                        }
                        LsApplRef = Convert.ToString(Dr["application_ref"]).Trim();
                    }

                    foreach (DataRow Dr in ds.Tables[1].Rows)
                    {
                        // Convert.ToInt32 throws on a DBNull amount, which ends in the catch. A
                        // positive amount sets the flag "Y" and zero or a negative amount sets
                        // "N", e.g. 250 gives "Y" and 0 gives "N".
                        LiIsPaid = Convert.ToInt32(Dr["amount_paid"]);
                        if (LiIsPaid > 0)
                        {
                            LsPaidFlag = "Y";
                        }
                        else
                        {
                            LsPaidFlag = "N";
                        }
                        LsLastStatusId = Convert.ToString(Dr["last_status_id"]);
                    }

                    // Table 4 is read before tables 2 and 3, which has no effect on the result
                    // because each loop writes a different field.
                    foreach (DataRow Dr in ds.Tables[4].Rows)
                    {
                        Lsdualar_id = Convert.ToString(Dr["dualar_id"]).Trim();
                    }
                    foreach (DataRow Dr in ds.Tables[2].Rows)
                    {
                        LsAutomemberid = Convert.ToString(Dr["auto_member_id"]).Trim();
                    }
                    foreach (DataRow Dr in ds.Tables[3].Rows)
                    {
                        LiMemIdCharLimit = Convert.ToInt32(Dr["member_id_char_limit"]);
                    }
                }

                LbValReturn = true;
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }

        /// <summary>
        /// Lists status entries for LsStatusId, the application reference and the given property.
        /// LsApplRef is a string bound to an Int parameter, so it is converted only when the
        /// procedure executes. An empty or non-numeric reference therefore fails inside the try and
        /// returns false with the message.
        /// </summary>
        public bool FetchStatusList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbValReturn = false;
            SqlParameter[] LsSqlParam = new SqlParameter[3];
            LsSqlParam[0] = new SqlParameter("@status_id", SqlDbType.NVarChar, 4);
            LsSqlParam[0].Value = LsStatusId;
            LsSqlParam[1] = new SqlParameter("@appliref", SqlDbType.Int);
            LsSqlParam[1].Value = LsApplRef;
            LsSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsSqlParam[2].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchStatuslist", LsSqlParam);
                if (ds.Tables.Count > 0)
                {
                    // Naming the first table "StatusList" lets callers look it up by name instead
                    // of by position.
                    ds.Tables[0].TableName = "StatusList";
                }
                LbValReturn = true;
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }
        /// <summary>
        /// Saves a status change through three gates in order: the license base value lookup,
        /// ValidateRecord, then clb_profile_saveMemberStatus. It returns true only when
        /// return_status is 1 and error_code is "001". For an approval it may also fill LdsOutput
        /// with AR id data and set ar_id_present.
        /// </summary>
        public bool SaveMemberStatus(string ConfigPath, String PropertyID, String LsBusinessDate, ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage, ref string ar_id_present)
        {
            bool LbValReturn = false;
            string LsLicFiled = String.Empty;
            int LiLicensValue = -1;
            string queryResponse = String.Empty;

            CommonFunctions commonFunc = new CommonFunctions();
            // Get_LIC_BASE_VALUE fills LsLicFiled, LiLicensValue and queryResponse. LiLicensValue
            // keeps its starting value of -1 unless the lookup changes it, and it is sent later as
            // @lic_base_value.
            if (commonFunc.Get_LIC_BASE_VALUE(ConfigPath, PropertyID, LsUserID, ref LsLicFiled,ref  LiLicensValue, ref CatchMessage, ref queryResponse))
            {
                if (ValidateRecord(ref ReturnMessage))
                {
                    SqlParameter[] LsSqlParam = new SqlParameter[15];
                    LsSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                    LsSqlParam[0].Value = LiProfileID;

                    LsSqlParam[1] = new SqlParameter("@Status_id", SqlDbType.NChar, 4);
                    LsSqlParam[1].Value = LsStatusId;

                    LsSqlParam[2] = new SqlParameter("@InterviewDate", SqlDbType.DateTime);
                    // An interview date of 1 Jan 1900 marks "no date" and is sent as NULL. Any
                    // other date is sent as is.
                    if (LdtInterVWDt == Convert.ToDateTime("01Jan1900"))
                    {
                        LsSqlParam[2].Value = DBNull.Value;
                    }
                    else
                    {
                        LsSqlParam[2].Value = LdtInterVWDt;
                    }

                    LsSqlParam[3] = new SqlParameter("@remarks", SqlDbType.NVarChar, 500);
                    LsSqlParam[3].Value = LsRemarks;


                    LsSqlParam[4] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                    LsSqlParam[4].Value = LsUserID;

                    LsSqlParam[5] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                    LsSqlParam[5].Value = LsMenuId;

                    LsSqlParam[6] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                    LsSqlParam[6].Value = PropertyID;

                    LsSqlParam[7] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                    // The business date is compared as text, so only the exact string "01Jan1900"
                    // becomes NULL. Any other string is handed to the DateTime parameter and
                    // converted at execution, so text that does not parse throws inside the try.
                    if (LsBusinessDate == Convert.ToString("01Jan1900"))
                    {
                        LsSqlParam[7].Value = DBNull.Value;
                    }
                    else
                    {
                        LsSqlParam[7].Value = LsBusinessDate;
                    }
                    LsSqlParam[8] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                    LsSqlParam[8].Value = LsTermID;

                    // Member ID Enhancement
                    LsSqlParam[9] = new SqlParameter("@member_id", SqlDbType.NVarChar, 7);
                    LsSqlParam[9].Value = LsMemID;

                    // ar id
                    LsSqlParam[10] = new SqlParameter("@ar_id_present", SqlDbType.NChar, 1);
                    // Parameters 10 to 12 are output-only. Their values are read after
                    // ExecuteNonQuery returns.
                    LsSqlParam[10].Direction = ParameterDirection.Output;

                    LsSqlParam[11] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                    LsSqlParam[11].Direction = ParameterDirection.Output;

                    LsSqlParam[12] = new SqlParameter("@return_status", SqlDbType.Int);
                    LsSqlParam[12].Direction = ParameterDirection.Output;

                    LsSqlParam[13] = new SqlParameter("@lic_base_value", SqlDbType.Int);
                    LsSqlParam[13].Value = LiLicensValue;

                    LsSqlParam[14] = new SqlParameter("@membership_start_date", SqlDbType.DateTime);
                    // The membership start date uses the same 1 Jan 1900 marker as the interview
                    // date to send NULL.
                    if (LdtMemStartDt == Convert.ToDateTime("01Jan1900")) 
                        LsSqlParam[14].Value = DBNull.Value;
                    else
                        LsSqlParam[14].Value = LdtMemStartDt;


                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == String.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_saveMemberStatus", LsSqlParam);

                        // Convert.ToInt32 throws if return_status comes back as DBNull, which
                        // lands in the catch. Status 1 sets true only provisionally: the error
                        // code check below can still turn the result false after the AR id data
                        // has been fetched.
                        if (Convert.ToInt32(LsSqlParam[12].Value) == 1)
                        {
                            LbValReturn = true;
                            // The AR id data is fetched only for status "APPV", and only when the
                            // procedure reports ar_id_present as "N". In every other case
                            // LdsOutput keeps the caller's value.
                            if (LsStatusId == "APPV")
                            {
                                SqlParameter[] LsSqlMemberIdParams = new SqlParameter[3];
                                LsSqlMemberIdParams[0] = new SqlParameter("@profileid", SqlDbType.Int);
                                LsSqlMemberIdParams[0].Value = LiProfileID;

                                LsSqlMemberIdParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                                LsSqlMemberIdParams[1].Value = PropertyID;

                                LsSqlMemberIdParams[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                                LsSqlMemberIdParams[2].Value = LsUserID;

                                // ar_id_present is written only on the approval path; on other
                                // paths the caller's value is left untouched.
                                ar_id_present = Convert.ToString(LsSqlParam[10].Value);
                                if (ar_id_present == "N")
                                {
                                    // Member ID Generation from Member Search Screen
                                    LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_fetchdataforarid", LsSqlMemberIdParams);
                                }
                            }
                        }
                        else
                        {
                            LbValReturn = false;
                        }
                        // ReturnMessage receives the error code on success and on failure. Any
                        // code other than "001" forces false, e.g. return_status 1 with code "005"
                        // still returns false.
                        ReturnMessage = Convert.ToString(LsSqlParam[11].Value);
                        if (ReturnMessage != "001")
                        {
                            LbValReturn = false;
                        }
                    }
                    catch (Exception Ex)
                    {
                        LbValReturn = false;
                        CatchMessage = Ex.Message;
                    }
                }
                else
                {
                    LbValReturn = false;
                }
            }
            else
            {
                // On a failed license lookup, ReturnMessage is set only when LsLicFiled came back
                // non-empty. It prefers queryResponse and falls back to CatchMessage, which the
                // lookup itself may have filled. With an empty LsLicFiled, ReturnMessage stays
                // unchanged.
                LbValReturn = false;
                if (LsLicFiled != string.Empty)
                {
                    if (queryResponse != string.Empty)
                    {
                        ReturnMessage = queryResponse;
                    }
                    else
                    {
                        ReturnMessage = CatchMessage;
                    }
                }
            }
            return LbValReturn;
        }

        /// <summary>
        /// Writes a membership status period to clb_save_membership_status_log. It returns true
        /// only when return_status is 1, and passes error_code back in returnMessage either way.
        /// The dataset the call returns is not kept; only the output parameters matter.
        /// </summary>
        public bool SaveMemberAbsStatus(string configPath, string frozen_by, ref string returnMessage, ref string catchMessage)
        {
            SqlParameter[] parameters = new SqlParameter[12];

            parameters[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5) { Value = LsProperty_id };
            parameters[1] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20) { Value = LsMemID };
            // These Trim calls run before the try, so a null LsType or LsStatusId throws to the
            // caller instead of being reported through catchMessage.
            parameters[2] = new SqlParameter("@memshiptype", SqlDbType.NVarChar, 4) { Value = LsType.Trim() };
            parameters[3] = new SqlParameter("@membership_status", SqlDbType.NVarChar, 4) { Value = LsStatusId.Trim() };
            parameters[4] = new SqlParameter("@family_flag", SqlDbType.Char, 1) { Value = LsFamilyFlag };
            // The (object) cast gives both branches of the conditional a common type. Dates of 1
            // Jan 1900 become NULL.
            parameters[5] = new SqlParameter("@start_date", SqlDbType.DateTime) { Value = Lsstatusfromdate == Convert.ToDateTime("01Jan1900") ? DBNull.Value : (object)Lsstatusfromdate };
            parameters[6] = new SqlParameter("@end_date", SqlDbType.DateTime) { Value = Lsstatustodate == Convert.ToDateTime("01Jan1900") ? DBNull.Value : (object)Lsstatustodate };
            parameters[7] = new SqlParameter("@logged_by", SqlDbType.NVarChar, 5) { Value = LsUserID };
            parameters[8] = new SqlParameter("@remarks", SqlDbType.NVarChar, 255) { Value = LsRemarks };
            parameters[9] = new SqlParameter("@error_code", SqlDbType.VarChar, 255) { Direction = ParameterDirection.Output };
            parameters[10] = new SqlParameter("@return_status", SqlDbType.Int) { Direction = ParameterDirection.Output };
            parameters[11] = new SqlParameter("@frozen_by", SqlDbType.NVarChar, 5) { Value = frozen_by };

            try
            {
                // This method uses IsNullOrEmpty, so a null connection string also triggers
                // loading here.
                if (string.IsNullOrEmpty(CoreCommon.CONNECTION_STRING))
                {
                    CoreCommon.GetConnectionString(configPath);
                }

                DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_membership_status_log", parameters);
                returnMessage = Convert.ToString(parameters[9].Value);

                // If the procedure leaves return_status as DBNull, Convert.ToInt32 throws and the
                // catch returns false.
                return Convert.ToInt32(parameters[10].Value) == 1; //return status, if 1 success

            }
            catch (Exception ex)
            {
                catchMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Lists status log rows for LsMemID between the stored from and to dates, and names the
        /// first table "BrowserList". Here an unset date is DateTime.MinValue, not the 1 Jan 1900
        /// marker that SaveMemberAbsStatus uses. So a 1 Jan 1900 date is sent as a real date, and
        /// DateTime.MinValue is sent as NULL.
        /// </summary>
        public bool FetchAbstStatusList(string ConfigPath, string LsStatusListRange, ref DataSet ds, ref string CatchMessage)
        {
            bool LbValReturn = false;
            SqlParameter[] LsSqlParam = new SqlParameter[5];
            LsSqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5) { Value = LsProperty_id };
            LsSqlParam[1] = new SqlParameter("@member_id", SqlDbType.NVarChar, 8) { Value = LsMemID };
            LsSqlParam[2] = new SqlParameter("@start_date", SqlDbType.DateTime) { Value = Lsstatusfromdate == DateTime.MinValue ? DBNull.Value : (object)Lsstatusfromdate };
            LsSqlParam[3] = new SqlParameter("@end_date", SqlDbType.DateTime) { Value = Lsstatustodate == DateTime.MinValue ? DBNull.Value : (object)Lsstatustodate };
            // A null range is sent as NULL; any other value goes into a one-character Char
            // parameter.
            LsSqlParam[4] = new SqlParameter("@LsStatusListRange", SqlDbType.Char, 1) { Value = LsStatusListRange == null ? DBNull.Value : (object)LsStatusListRange };
            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchStatusLogList", LsSqlParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                LbValReturn = true;
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }

        /// <summary>
        /// Cancels a member's status and records refunds. The refund XML must be built first; an
        /// empty refund array stops here with ReturnMessage "017" and never calls the procedure.
        /// Unlike SaveMemberStatus, success depends only on return_status being 1, and the error
        /// code is returned either way.
        /// </summary>
        public bool CancelMemberStatus(string ConfigPath, string PropertyID, string LsBusinessDate, FeeRefund[] ArgsObjReFund, ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage)
        {
            bool LbValReturn = false;
            // GenerateFeeRefundParamXML writes LsXMLParams, which the @refund_fee_details
            // parameter below reads, so it must run before the parameters are built.
            if (GenerateFeeRefundParamXML(ArgsObjReFund, ref ReturnMessage))
            {
                SqlParameter[] LsSqlParam = new SqlParameter[11];
                LsSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                LsSqlParam[0].Value = LiProfileID;

                LsSqlParam[1] = new SqlParameter("@Status_id", SqlDbType.NChar, 4);
                LsSqlParam[1].Value = LsStatusId;

                LsSqlParam[2] = new SqlParameter("@remarks", SqlDbType.NVarChar, 500);
                LsSqlParam[2].Value = LsRemarks;

                LsSqlParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                LsSqlParam[3].Value = LsUserID;

                LsSqlParam[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                LsSqlParam[4].Value = LsMenuId;

                LsSqlParam[5] = new SqlParameter("@working_property_id", SqlDbType.NVarChar, 5);
                LsSqlParam[5].Value = PropertyID;

                LsSqlParam[6] = new SqlParameter("@Businessdate", SqlDbType.DateTime);
                if (LsBusinessDate == Convert.ToString("01Jan1900"))
                {
                    LsSqlParam[6].Value = DBNull.Value;
                }
                else
                {
                    LsSqlParam[6].Value = LsBusinessDate;
                }

                LsSqlParam[7] = new SqlParameter("@refund_fee_details", SqlDbType.NText);
                // Trim throws if LsXMLParams is null. An empty or whitespace-only value is sent as
                // NULL.
                if (LsXMLParams.Trim() != string.Empty)
                {
                    LsSqlParam[7].Value = LsXMLParams;
                }
                else
                {
                    LsSqlParam[7].Value = DBNull.Value;
                }

                LsSqlParam[8] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                LsSqlParam[8].Value = LsTermID;

                LsSqlParam[9] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                LsSqlParam[9].Direction = ParameterDirection.Output;

                LsSqlParam[10] = new SqlParameter("@return_status", SqlDbType.Int);
                LsSqlParam[10].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == String.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_CancelMemberStatus", LsSqlParam);

                    if (Convert.ToInt32(LsSqlParam[10].Value) == 1)
                    {
                        LbValReturn = true;
                    }
                    else
                    {
                        LbValReturn = false;
                    }
                    ReturnMessage = Convert.ToString(LsSqlParam[9].Value);
                }
                catch (Exception Ex)
                {
                    LbValReturn = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                LbValReturn = false;
            }
            return LbValReturn;
        }

        /// <summary>
        /// Builds the refund XML as &lt;main&gt;&lt;params&gt; with one &lt;row&gt; per refund.
        /// Property and fee type are wrapped in CDATA, the amounts are inserted as raw text, and
        /// row_id is 1-based, e.g. two refunds give row_id 1 and 2.
        /// </summary>
        private bool GenerateFeeRefundParamXML(FeeRefund[] ArgsObj, ref string LsReturnMessage)
        {
            StringBuilder LsStrBld = new StringBuilder();
            bool LbValReturn = true;
            try
            {
                // A null array throws here, and a null field on any refund throws in its Trim.
                // Both cases go to the catch, which returns false with the exception message as
                // the return message.
                if (ArgsObj.Length > 0)
                {
                    LsStrBld.Append("<main><params>");
                    for (int Li = 0; Li < ArgsObj.Length; Li++)
                    {
                        LsStrBld.Append("<row>");
                        LsStrBld.Append("<property_id><![CDATA[" + ArgsObj[Li].PROPERTY_ID.Trim() + "]]></property_id>");
                        LsStrBld.Append("<fee_type><![CDATA[" + ArgsObj[Li].FEE_TYPE.Trim() + "]]></fee_type>");
                        LsStrBld.Append("<paid_amount>" + ArgsObj[Li].AMOUNT_PAID.Trim() + "</paid_amount>");
                        LsStrBld.Append("<refund_amount>" + ArgsObj[Li].AMOUNT_REFUND.Trim() + "</refund_amount>");
                        LsStrBld.Append("<row_id>" + Convert.ToString(Li + 1) + "</row_id>");
                        LsStrBld.Append("</row>");
                    }
                    LsStrBld.Append("</params></main>");
                }
                else
                {
                    // An empty array is a failure with code "017" and leaves the builder empty.
                    LbValReturn = false;
                    LsReturnMessage = "017";
                }
            }
            catch (Exception Ex)
            {
                LsReturnMessage = Ex.Message.Trim();
                LbValReturn = false;
            }
            // This runs on every path, so after a failure LsXMLParams holds either an empty string
            // or the XML built up to the failing row.
            LsXMLParams = LsStrBld.ToString().Trim();
            return LbValReturn;
        }

        /// <summary>
        /// Checks the status before a save and collects failure codes joined by "|". A blank status
        /// gives "395", and "CANC" or "REJC" with blank remarks gives "396". ReturnMessage is
        /// written only when validation fails.
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool LbValReturn = true;
            StringBuilder LsMessage = new StringBuilder();

            if (LsStatusId.Trim() == string.Empty)
            {
                LbValReturn = false;
                LsMessage.Append("395");
            }

            if (LsStatusId.Trim() == "CANC" || LsStatusId.Trim() == "REJC")
            {
                if (LsRemarks.Trim() == string.Empty)
                {
                    LbValReturn = false;
                    if (LsMessage.ToString().Trim() != String.Empty)
                    {
                        LsMessage.Append("|");
                    }
                    LsMessage.Append("396");
                }
            }

            if (!LbValReturn)
            {
                ReturnMessage = LsMessage.ToString();
            }

            return LbValReturn;
        }
        
        /// <summary>
        /// Fetches card printing data for one member id and names the first table "CardPrinting".
        /// The array slots are filled out of order, but SqlClient binds stored procedure parameters
        /// by name, so slot order does not change the call.
        /// </summary>
        public bool FetchCardPrintingData(string ConfigPath, string LsPropertyid, string LimemberidID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbValReturn = false;

            SqlParameter[] LsSqlParam = new SqlParameter[6];
            LsSqlParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            LsSqlParam[0].Value = LimemberidID;
            LsSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsSqlParam[2].Value = LsPropertyid;
            LsSqlParam[1] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            LsSqlParam[1].Value = LsUserID;
            LsSqlParam[3] = new SqlParameter("@cprofile_id", SqlDbType.Int);
            // The string "0" is converted to the Int value 0 when the procedure executes.
            LsSqlParam[3].Value = "0";
            LsSqlParam[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            LsSqlParam[4].Value = LsTermID;
            LsSqlParam[5] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 50);
            LsSqlParam[5].Value = LsMenuId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_members_cardprint_dlg", LsSqlParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "CardPrinting";
                }
                LbValReturn = true;
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }


        /* Member ID Generation from Member Search Screen
           */
        public bool GetXmlForARID(string ConfigPath, int LiProfileID, string LsNewMemSeq, string UserCode,
            ref string ReturnMessage, ref DataSet LdsOutput, ref string CatchMessage, string LsPropertyID)
        {
            // Fetches AR id data for the profile passed in, which hides the LiProfileID field. It
            // uses CoreCommon.CONNECTION_STRING as it stands, so it depends on an earlier method
            // having loaded it. It returns true only when the first table has more than one row,
            // e.g. one row gives false and two give true.
            bool filledDataSet = false;
            try
            {
                SqlParameter[] LsSqlMemberIdParams = new SqlParameter[4];
                LsSqlMemberIdParams[0] = new SqlParameter("@profileid", SqlDbType.Int);
                LsSqlMemberIdParams[0].Value = LiProfileID;

                // No size is given, so the parameter size is inferred from the length of the
                // value.
                LsSqlMemberIdParams[1] = new SqlParameter("@newmemseqid", SqlDbType.NVarChar);
                LsSqlMemberIdParams[1].Value = LsNewMemSeq;

                LsSqlMemberIdParams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                LsSqlMemberIdParams[2].Value = LsPropertyID;

                LsSqlMemberIdParams[3] = new SqlParameter("@userid", SqlDbType.NVarChar, 5);
                LsSqlMemberIdParams[3].Value = UserCode;

                LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure,
                    "clb_member_fetchdataforarid", LsSqlMemberIdParams);
                if (LdsOutput.Tables[0].Rows.Count > 1)
                {
                    filledDataSet = true;
                }
            }
            catch(Exception Ex)
            {
                filledDataSet = false;
                CatchMessage = Ex.Message;
            }
            return filledDataSet;
        }

        /// <summary>
        /// Sets the AR id and membership status for the profile in LiProfileID. The user id comes
        /// from the argument, not the field. It returns true only when return_status is 1, and
        /// returns error_code in ReturnMessage either way.
        /// </summary>
        public bool UpdateMemberARID(string ConfigPath, string PropertyID, string LsARID, string LsStatus,
            string LsUserId, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbValReturn = false;

            SqlParameter[] LsSqlParam = new SqlParameter[7];
            LsSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
            LsSqlParam[0].Value = LiProfileID;

            LsSqlParam[1] = new SqlParameter("@ar_id", SqlDbType.NVarChar, 8);
            LsSqlParam[1].Value = LsARID;

            LsSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 8);
            LsSqlParam[2].Value = PropertyID;

            LsSqlParam[3] = new SqlParameter("@membership_status", SqlDbType.NVarChar, 4);
            LsSqlParam[3].Value = LsStatus;

            LsSqlParam[4] = new SqlParameter("@UserId", SqlDbType.NVarChar, 5);
            LsSqlParam[4].Value = LsUserId;

            LsSqlParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            LsSqlParam[5].Direction = ParameterDirection.Output;

            LsSqlParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
            LsSqlParam[6].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_updatemember_ar_id", LsSqlParam);

                if (Convert.ToInt32(LsSqlParam[6].Value) == 1)
                {
                    LbValReturn = true;
                }
                else
                {
                    LbValReturn = false;
                }
                ReturnMessage = Convert.ToString(LsSqlParam[5].Value);
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }


        #region Fee Refund
        /// <summary>
        /// Fetches the fees recorded for the profile for use in a refund and names the first table
        /// "PropertyWiseFees". The parameters are built inside the try, so a failure there is also
        /// reported through CatchMessage.
        /// </summary>
        public bool FetchFeesDetails(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbValReturn = false;
            try
            {
                SqlParameter[] LsSqlParam = new SqlParameter[2];

                LsSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.Int);
                LsSqlParam[0].Value = LiProfileID;

                LsSqlParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                LsSqlParam[1].Value = LsPropertyID;

                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_fetchFeedetForRefund", LsSqlParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyWiseFees";
                }

                LbValReturn = true;
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }
        #endregion

        #region For Facility Check
        public bool FetchMemFacility(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbValReturn = false;
            SqlParameter[] LsSqlParam = new SqlParameter[3];
            LsSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.Int) { Value = LiProfileID };
            LsSqlParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5) { Value = LsPropertyID };
            LsSqlParam[2] = new SqlParameter("@facility_id_new", SqlDbType.NChar, 4) { Value = DBNull.Value };

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetcheFacilityBrw", LsSqlParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "FacilityList";
                }

                LbValReturn = true;
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }
        #endregion

        #region Fetch Package Facility Days

        /// <summary>
        /// Fetches the applicable days for a facility template detail and names the first table
        /// "ApplicableDays". It returns true even when no tables come back.
        /// </summary>
        public bool FetchPackageFacilityDays(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbValReturn = false;
            SqlParameter[] LsSqlParam = new SqlParameter[4];
            LsSqlParam[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            // Both Trim calls run before the try, so a null property or LsFacilityID throws to the
            // caller instead of being reported through CatchMessage.
            LsSqlParam[0].Value = LsPropertyId.Trim();
            LsSqlParam[1] = new SqlParameter("@facility_id", SqlDbType.NChar, 4);
            LsSqlParam[1].Value = LsFacilityID.Trim();
            LsSqlParam[2] = new SqlParameter("@facility_template_id", SqlDbType.Int);
            LsSqlParam[2].Value = LiFacilityTemplateID;
            LsSqlParam[3] = new SqlParameter("@facility_template_details_id", SqlDbType.Int);
            LsSqlParam[3].Value = LiFacilityTemplateDetailsID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpackagefaciltydays", LsSqlParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ApplicableDays";
                    LbValReturn = true;
                }
                LbValReturn = true;
            }
            catch (Exception Ex)
            {
                LbValReturn = false;
                CatchMessage = Ex.Message;
            }
            return LbValReturn;
        }
        #endregion

        #endregion
    }
}
