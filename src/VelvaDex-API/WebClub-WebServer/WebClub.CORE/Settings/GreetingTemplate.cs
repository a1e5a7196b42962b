/*
 * Loads lookup data, searches members for greeting templates, and reads and saves template
 * settings through stored procedures. Each method builds SqlParameters, loads the shared
 * connection string from ConfigPath while it is still empty, runs a procedure, then names result
 * tables or reads output parameters. Each method returns success as a bool and passes exception
 * text back through CatchMessage or errorMessage. SearchMembers is the only method that takes its
 * filters from the instance properties; the others take every value as an argument. No state is
 * kept between calls apart from those properties and the connection string on CoreCommon.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// SearchMembers is the only method that reads these filter properties, so they must be set
    /// before calling it.
    /// </summary>
    public class GreetingTemplate
    {
        public string TemplateType { get; set; }
        public string MembershipType { get; set; }
        public string MemberStatus { get; set; }
        public string MemberRegular { get; set; }
        public string AgeGroup { get; set; }
        public string Gender { get; set; }
        public string Occupation { get; set; }
        public string MemberId { get; set; }
        public string SearchType { get; set; }
        /// <summary>
        /// FromDate and ToDate must be an empty string or text that Convert.ToDateTime accepts; ""
        /// sends no date.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }

        /// <summary>
        /// Runs clb_fetch_greeting_template_info and names ten result sets, Membership_types
        /// through Template_id, so callers can look them up by name. Returns true only when all ten
        /// were named; zero result sets give false with CatchMessage unchanged, and fewer than ten
        /// make the indexing throw, which the catch reports as failure.
        /// </summary>
        public bool FetchInfo(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbFetchInfo = false;

            SqlParameter[] arParms = new SqlParameter[2];
            arParms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[0].Value = LsPropertyID;

            arParms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[1].Value = LsUserID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_greeting_template_info", arParms);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Membership_types";
                    ds.Tables[1].TableName = "Member_status";
                    ds.Tables[2].TableName = "Facility";
                    ds.Tables[3].TableName = "Age_group";
                    ds.Tables[4].TableName = "Occupation";
                    ds.Tables[5].TableName = "Advance_days";
                    ds.Tables[6].TableName = "Template_mapping";
                    ds.Tables[7].TableName = "Templates";
                    ds.Tables[8].TableName = "Template_type";
                    ds.Tables[9].TableName = "Template_id";
                    LbFetchInfo = true;
                } 
            }
            catch (Exception Ex)
            {
                LbFetchInfo = false;
                CatchMessage = Ex.Message;
            }

            return LbFetchInfo;
        }

        /// <summary>
        /// Runs clb_search_members with the instance filters and names the two result sets Members
        /// and Members_Count. The parameters are built before the try block, so an unparsable
        /// FromDate or ToDate throws a FormatException to the caller rather than filling
        /// CatchMessage.
        /// </summary>
        public bool SearchMembers(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            bool LbSearchMembers = false;

            SqlParameter[] arParms = new SqlParameter[13];
            arParms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[0].Value = LsPropertyID;

            arParms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[1].Value = LsUserID;

            arParms[2] = new SqlParameter("@template_type", SqlDbType.NVarChar, 255);
            arParms[2].Value = TemplateType;

            arParms[3] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 4);
            arParms[3].Value = MembershipType;

            arParms[4] = new SqlParameter("@member_status", SqlDbType.NVarChar, 4);
            arParms[4].Value = MemberStatus;

            arParms[5] = new SqlParameter("@regular_in", SqlDbType.NVarChar, 4);
            arParms[5].Value = MemberRegular;

            arParms[6] = new SqlParameter("@age_group", SqlDbType.NVarChar, 10);
            arParms[6].Value = AgeGroup;

            arParms[7] = new SqlParameter("@gender", SqlDbType.NVarChar, 10);
            arParms[7].Value = Gender;

            arParms[8] = new SqlParameter("@occupation", SqlDbType.NVarChar, 10);
            arParms[8].Value = Occupation;

            arParms[9] = new SqlParameter("@member_id", SqlDbType.NVarChar, 8);
            arParms[9].Value = MemberId;

            arParms[10] = new SqlParameter("@search_type", SqlDbType.NVarChar, 50);
            arParms[10].Value = SearchType;

            arParms[11] = new SqlParameter("@from_date", SqlDbType.DateTime);
            // Only the empty string takes the null branch; a null FromDate goes to
            // Convert.ToDateTime, which returns DateTime.MinValue for null.
            if (FromDate != "")
            {
                arParms[11].Value = Convert.ToDateTime(FromDate);
            }
            else
            {
                arParms[11].Value = null;
            }

            arParms[12] = new SqlParameter("@to_date", SqlDbType.DateTime);
            if (ToDate != "")
            {
                arParms[12].Value = Convert.ToDateTime(ToDate);
            }
            else
            {
                arParms[12].Value = null;
            }

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_search_members", arParms);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Members";
                    ds.Tables[1].TableName = "Members_Count";
                    LbSearchMembers = true;
                } 
            }
            catch (Exception Ex)
            {
                LbSearchMembers = false;
                CatchMessage = Ex.Message;
            }

            return LbSearchMembers;
        }

        /// <summary>
        /// Runs clb_fetch_old_search for a date range and names the first table Old_search. The
        /// dates are set as strings on DateTime parameters, so they are converted when the command
        /// runs, and a bad date comes back through CatchMessage rather than throwing here.
        /// </summary>
        public bool FetchOldSearch(string ConfigPath, string LsPropertyID, string LsUserID, string LsFromDate, string LsToDate, ref DataSet ds, ref string CatchMessage)
        {
            bool LbFetchOldSearch = false;

            SqlParameter[] arParms = new SqlParameter[4];
            arParms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[0].Value = LsPropertyID;

            arParms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[1].Value = LsUserID;

            arParms[2] = new SqlParameter("@from_date", SqlDbType.DateTime);
            arParms[2].Value = LsFromDate;

            arParms[3] = new SqlParameter("@to_date", SqlDbType.DateTime);
            arParms[3].Value = LsToDate;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_old_search", arParms);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Old_search";
                    LbFetchOldSearch = true;
                }
            }
            catch (Exception Ex)
            {
                LbFetchOldSearch = false;
                CatchMessage = Ex.Message;
            }

            return LbFetchOldSearch;
        }

        /// <summary>
        /// Runs clb_fetch_mail_server_info and names the first table TemplateInfo. Errors come back
        /// through the out parameter errorMessage, which is set to "" first so it is assigned on
        /// every path, including success.
        /// </summary>
        public bool ReadMailConfig(string ConfigPath, string LsPropertyID, string LsUserId, ref DataSet LdsMail, out string errorMessage)
        {
            bool LbReading = false;
            errorMessage = "";

            SqlParameter[] arParms = new SqlParameter[2];
            arParms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[0].Value = LsPropertyID;

            arParms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[1].Value = LsUserId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                LdsMail = DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_mail_server_info", arParms);

                if (LdsMail.Tables.Count > 0)
                {
                    LdsMail.Tables[0].TableName = "TemplateInfo";
                    LbReading = true;
                }
            }
            catch (Exception ex)
            {
                LbReading = false;
                errorMessage = ex.Message;
            }

            return LbReading;
        }

        public bool UpdateAutomatedSettings(string ConfigPath, string LsPropertyID, string LsUserID, string LsTemplateType, string LsTemplateId,
            string LsAdvanceDays, string LsSubject, string LsState, string LsId, int LsNoOfReminder, string LsReminderDays,
            string LsReminderPeriodicity, ref string ReturnMessage, ref string CatchMessage,ref string LsTemplateInformation)
        {
            bool LbUpdateAutomatedSettings = false;

            SqlParameter[] arParms = new SqlParameter[14];
            arParms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[0].Value = LsPropertyID;

            arParms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[1].Value = LsUserID;

            arParms[2] = new SqlParameter("@template_type", SqlDbType.NVarChar, 50);
            arParms[2].Value = LsTemplateType;

            arParms[3] = new SqlParameter("@template_id", SqlDbType.NVarChar, 7);
            arParms[3].Value = LsTemplateId;

            arParms[4] = new SqlParameter("@advance_days", SqlDbType.Int);
            // An empty LsAdvanceDays sends null; any other text must parse as an integer, or
            // Convert.ToInt32 throws before the try block is reached.
            if (LsAdvanceDays != "")
            {
                arParms[4].Value = Convert.ToInt32(LsAdvanceDays);
            }
            else
            {
                arParms[4].Value = null;
            }

            arParms[5] = new SqlParameter("@subject", SqlDbType.NVarChar, 50);
            arParms[5].Value = LsSubject;

            arParms[6] = new SqlParameter("@mode", SqlDbType.NVarChar, 1);
            arParms[6].Value = LsState;

            arParms[7] = new SqlParameter("@id", SqlDbType.Int);
            // Converted outside the try block, so an empty or non-numeric LsId throws to the
            // caller.
            arParms[7].Value = Convert.ToInt32(LsId);

            // The output values are read back by index 8, 9 and 10, so this array order must match
            // those reads.
            arParms[8] = new SqlParameter("@return_status", SqlDbType.Int);
            arParms[8].Direction = ParameterDirection.Output;

            arParms[9] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            arParms[9].Direction = ParameterDirection.Output;

            // A size of -1 declares nvarchar(max), so the template text returned is not
            // length-limited by this parameter.
            arParms[10] = new SqlParameter("@template_information", SqlDbType.NVarChar, -1);
            arParms[10].Direction = ParameterDirection.Output;

            arParms[11] = new SqlParameter("@no_of_reminder", SqlDbType.Int);
            arParms[11].Value = LsNoOfReminder;

            arParms[12] = new SqlParameter("@reminder_days", SqlDbType.NVarChar, 255);
            arParms[12].Value = LsReminderDays;

            arParms[13] = new SqlParameter("@reminder_periodicty", SqlDbType.NVarChar, 100);
            arParms[13].Value = LsReminderPeriodicity;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_automated_template_settings", arParms);
                if (Convert.ToInt32(arParms[8].Value) == 1)
                {
                    LbUpdateAutomatedSettings = true;
                    LsTemplateInformation = Convert.ToString(arParms[10].Value);
                }
                else
                {
                    LbUpdateAutomatedSettings = false;
                }
                ReturnMessage = Convert.ToString(arParms[9].Value);
            }
            catch (Exception Ex)
            {
                LbUpdateAutomatedSettings = false;
                CatchMessage = Ex.Message;
            }

            return LbUpdateAutomatedSettings;
        }

        /// <summary>
        /// Runs clb_fetch_templates for one template type and names three result sets Templates,
        /// TemplateIds and SelectedTemplate. Returns false when the procedure returns no result
        /// sets; fewer than three make the naming throw into the catch.
        /// </summary>
        public bool FetchTemplateIds(string ConfigPath, string LsPropertyID, string LsUserID, string LsTemplateType, ref DataSet ds, ref string CatchMessage)
        {
            bool LbFetchTemplateIds = false;

            SqlParameter[] arParms = new SqlParameter[4];
            arParms[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arParms[0].Value = LsPropertyID;

            arParms[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            arParms[1].Value = LsUserID;

            arParms[2] = new SqlParameter("@template_type", SqlDbType.NVarChar, 50);
            arParms[2].Value = LsTemplateType;

            arParms[3] = new SqlParameter("@template_id", SqlDbType.NVarChar, 7);
            // Always sends an empty template id, because this method takes no argument for
            // choosing one.
            arParms[3].Value = "";

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_templates", arParms);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Templates";
                    ds.Tables[1].TableName = "TemplateIds";
                    ds.Tables[2].TableName = "SelectedTemplate";
                    LbFetchTemplateIds = true;
                }
            }
            catch (Exception Ex)
            {
                LbFetchTemplateIds = false;
                CatchMessage = Ex.Message;
            }

            return LbFetchTemplateIds;
        }
    }
}
