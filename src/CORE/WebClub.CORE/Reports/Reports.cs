/*
 * Gathers the lookups behind the report screens plus two report-generation calls, each running a
 * named stored procedure over the shared CoreCommon connection string. Fetch methods fill a
 * caller-supplied DataSet through ref and rename its result tables so pages can bind by name. Save
 * methods run a non-query and read output parameters back as a status and a message. Some inputs
 * arrive as arguments, others from properties the caller must set first: USER_ID, MENU_ID and
 * TERM_ID for the list lookups, Business_Dt for SaveRecord, and BILLINGDT and PERIODICITY for the
 * renewal save. Exceptions raised while connecting or running a procedure are caught; the method
 * then returns false and fills CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;
namespace WebClub.CORE.Reports
{
    public class Reports
    {
        private string LsUserID = string.Empty;
        private string LsMenuID = string.Empty;
        private string LsIncidentType = string.Empty;
        private string LsStatus = string.Empty;
        private string LsFromDate = string.Empty;
        private string LsFromTime = string.Empty;
        private string LsToDate = string.Empty;
        private string LsToTime = string.Empty;
        private string LsTermId = string.Empty;
        /// <summary>
        /// Date fields start at 1 January 1900, parsed from a string. A save run without setting
        /// the property sends that date rather than a null.
        /// </summary>
        private DateTime Ldbussinessdt = Convert.ToDateTime("01Jan1900");
        private string LsPeriodicity = string.Empty;
        private DateTime LdBillingdt = Convert.ToDateTime("01Jan1900");

        public Reports()
        {

        }
        public string USER_ID
        {
            get { return LsUserID; }
            set { LsUserID = value; }
        }

        public string MENU_ID
        {
            get { return LsMenuID; }
            set { LsMenuID = value; }
        }
        public DateTime Business_Dt
        {
            get { return Ldbussinessdt; }
            set { Ldbussinessdt = value; }
        }

        public string INCIDENT_TYPE
        {
            get { return LsIncidentType; }
            set { LsIncidentType = value; }
        }

        public string STATUS
        {
            get { return LsStatus; }
            set { LsStatus = value; }
        }

        public string FROM_DATE
        {
            get { return LsFromDate; }
            set { LsFromDate = value; }
        }

        public string FROM_TIME
        {
            get { return LsFromTime; }
            set { LsFromTime = value; }
        }

        public string TO_DATE
        {
            get { return LsToDate; }
            set { LsToDate = value; }
        }

        public string TO_TIME
        {
            get { return LsToTime; }
            set { LsToTime = value; }
        }

        public string TERM_ID
        {
            get { return LsTermId; }
            set { LsTermId = value; }
        }

        public string PERIODICITY
        {
            get { return LsPeriodicity; }
            set { LsPeriodicity = value; }
        }

        public DateTime BILLINGDT
        {
            get { return LdBillingdt; }
            set { LdBillingdt = value; }
        }

        public bool FetchReportList(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@module_id", SqlDbType.NVarChar, 5), 
                                      new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                      new SqlParameter("@user_code", SqlDbType.NVarChar, 4),
                                      new SqlParameter("@term_id", SqlDbType.NVarChar, 50)};

            clsParam[0].Value = LsMenuID;
            clsParam[1].Value = PropertyID;
            clsParam[2].Value = LsUserID;
            clsParam[3].Value = LsTermId;

            try
            {
                // Loaded lazily through CoreCommon; once set, later ConfigPath values passed to
                // any method here are ignored.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchsubmenu", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ReportList";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// Expects clb_fetchrploadparameters to return seven result sets in a fixed order, named
        /// from PropertyList through Relationship. The guard only checks that at least one table
        /// exists. With, say, three tables, renaming index 3 throws; the catch then returns false
        /// with that message, while ds still holds the partly renamed set.
        /// </summary>
        public bool FetchMemberDirectorySearchParams(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5)};

            clsParam[0].Value = PropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchrploadparameters", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyList";
                    ds.Tables[1].TableName = "MembershipStatus";
                    ds.Tables[2].TableName = "MembershipType";
                    ds.Tables[3].TableName = "OcupationList";
                    ds.Tables[4].TableName = "DepartmentList";
                    ds.Tables[5].TableName = "AccountList";
                    ds.Tables[6].TableName = "Relationship";
                }
                // True means only that no exception occurred, not that any table came back.
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        public bool FetchMemberApplicationListSearchParams(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                        new SqlParameter("@user_id", SqlDbType.NVarChar, 4)};

            clsParam[0].Value = PropertyID;
            clsParam[1].Value = LsUserID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchrpapplistloadparameters", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyList";
                    ds.Tables[1].TableName = "ApplicationStatus";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// Expects three tables. The middle one keeps the lower-case name membership_type, unlike
        /// the MembershipType name set in FetchMemberDirectorySearchParams and
        /// FetchMembershipRenewalInvoice.
        /// </summary>
        public bool FetchMembershipTypeSearchParams(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5)};

            clsParam[0].Value = PropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchrpmembershiptypeloadparameters", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyList";
                    ds.Tables[1].TableName = "membership_type";
                    ds.Tables[2].TableName = "MembershipStatus";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        public bool FetchMembershiptypeList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@propertyid",SqlDbType.NVarChar,5)};

            clsParam[0].Value = LsPropertyId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_membershiplist", clsParam);
                if(ds.Tables.Count>0)
                {
                    ds.Tables[0].TableName="MembershipList";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// Expects three tables in the order status, department, account, reusing three table names
        /// that FetchMemberDirectorySearchParams also sets.
        /// </summary>
        public bool FetchMemberRevenueParams(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5)};

            clsParam[0].Value = PropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchrploadparameters_memrev", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MembershipStatus";
                    ds.Tables[1].TableName = "DepartmentList";
                    ds.Tables[2].TableName = "AccountList";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// Although named Save, it runs clb_MIS_fetchFlashReportdetails as a non-query, sending
        /// Business_Dt and the fixed invoke flag M. It then reads two output parameters back.
        /// </summary>
        public bool SaveRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage,
                              ref string CatchMessage)
        {
            bool returnValue = false;
            SqlParameter[] sqlParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                          new SqlParameter("@date_business", SqlDbType.DateTime),
                                          new SqlParameter("@invoke_flag", SqlDbType.NChar, 1),
                                          new SqlParameter("@error_code", SqlDbType.VarChar, 255),
                                          new SqlParameter("@return_status", SqlDbType.Int)};

            sqlParam[0].Value = LsPropertyID;
            sqlParam[1].Value = Ldbussinessdt;
            sqlParam[2].Value = "M";
            // The result comes only through these outputs: @return_status decides the bool and
            // @error_code supplies the message handed back to the caller.
            sqlParam[3].Direction = ParameterDirection.Output;
            sqlParam[4].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING,
                                          CommandType.StoredProcedure,
                                          "clb_MIS_fetchFlashReportdetails", sqlParam);
                // Any status other than 1, such as 0, gives false. A null status makes
                // Convert.ToInt32 throw on DBNull; the catch then returns false and leaves
                // ReturnMessage unchanged.
                if (Convert.ToInt32(sqlParam[4].Value) == 1)
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }

                // Set for both success and failure statuses, so callers see the procedure's
                // message either way. A null output becomes an empty string.
                ReturnMessage = Convert.ToString(sqlParam[3].Value);
            }
            catch (Exception e)
            {
                returnValue = false;
                CatchMessage = e.Message;
            }
            return returnValue;
        }

        /// <summary>
        /// Loads three lookup tables for the renewal invoice screen, in the order status, type and
        /// period.
        /// </summary>
        public bool FetchMembershipRenewalInvoice(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5)};

            clsParam[0].Value = PropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.
                       ExecuteDataset(CoreCommon.CONNECTION_STRING,
                       "clb_fetchMembershipRenewalInvoiceparameters", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MembershipStatus";
                    ds.Tables[1].TableName = "MembershipType";
                    ds.Tables[2].TableName = "Period";
                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// Uses the same status and message handling as SaveRecord, but sends BILLINGDT and
        /// PERIODICITY (up to 2 characters) to the renewal-notification save procedure. Set both
        /// properties first, or the 1900 default and an empty periodicity are sent.
        /// </summary>
        public bool SaveMembershipRenewalstatusRecord(string ConfigPath, string LsPropertyID, ref string ReturnMessage,
                             ref string CatchMessage)
        {
            bool returnValue = false;
            SqlParameter[] sqlParam = { new SqlParameter("@propertyid", SqlDbType.NVarChar, 5),
	                                    new SqlParameter("@blling_date", SqlDbType.DateTime),
                                        new SqlParameter("@periodicity", SqlDbType.VarChar, 2),
                                          new SqlParameter("@error_code", SqlDbType.VarChar, 255),
                                          new SqlParameter("@return_status", SqlDbType.Int)};


            sqlParam[0].Value = LsPropertyID;
            sqlParam[1].Value = LdBillingdt;
            sqlParam[2].Value = LsPeriodicity;
            sqlParam[3].Direction = ParameterDirection.Output;
            sqlParam[4].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING,
                                          CommandType.StoredProcedure,
										  "clb_member_save_RenewalNotification_rpt", sqlParam);
                if (Convert.ToInt32(sqlParam[4].Value) == 1)
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }

                ReturnMessage = Convert.ToString(sqlParam[3].Value);
            }
            catch (Exception e)
            {
                returnValue = false;
                CatchMessage = e.Message;
            }
            return returnValue;
        }

        public bool FetchRecordsOnLoad(string ConfigPath, string LsPropertyID, string LsRad, string MEMBER_ID, ref DataSet ds, ref string CatchMessage)
        {
            bool returnvalue = false;
            SqlParameter[] clsParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                        new SqlParameter("@record_id", SqlDbType.NVarChar, 1),
		                                new SqlParameter("@member_id", SqlDbType.NVarChar, 20)};

            clsParam[0].Value = LsPropertyID;
            clsParam[1].Value = LsRad;
            clsParam[2].Value = MEMBER_ID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // This call and FetchReportPath pass CommandType.StoredProcedure explicitly,
                // whereas the other fetches use the shorter ExecuteDataset overload.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,
                                              CommandType.StoredProcedure,
                                              "clb_member_RenewalNotificationOnLoad", clsParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "profiletype";
                    ds.Tables[1].TableName = "Membershiptype";
                    ds.Tables[2].TableName = "Status";
                    ds.Tables[3].TableName = "Periodicity";
                    ds.Tables[5].TableName = "Member";

                }
                returnvalue = true;
            }
            catch (Exception e)
            {
                returnvalue = false;
                CatchMessage = e.Message;
            }
            return returnvalue;
        }
        /// <summary>
        /// Looks up a report location by property, report name and link server (up to 200 and 255
        /// characters), and names the first table ReportPath.
        /// </summary>
        public bool FetchReportPath(string ConfigPath, string LsPropertyID, string LsReportName,
                                       string LsLinkServer, ref DataSet ds, ref string CatchMessage)
        {
            bool returnValue = false;
            SqlParameter[] sqlParam = { new SqlParameter("@property_id", SqlDbType.NVarChar, 5),
                                          new SqlParameter("@report_name", SqlDbType.NVarChar,200),
			                              new SqlParameter("@link_server", SqlDbType.NVarChar,255)};
            sqlParam[0].Value = LsPropertyID;
            sqlParam[1].Value = LsReportName;
            sqlParam[2].Value = LsLinkServer;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,
                                              CommandType.StoredProcedure,
                                              "fetch_rdl_report_path", sqlParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "ReportPath";
                }

                // Nothing in the try block assigns CatchMessage, so this tests the value the
                // caller passed in. A non-empty incoming message gives false even when the lookup
                // succeeded; an empty one gives true.
                if (CatchMessage != "")
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
            }
            catch (Exception e)
            {
                returnValue = false;
                CatchMessage = e.Message;
            }
            return returnValue;
        }
    }
}
