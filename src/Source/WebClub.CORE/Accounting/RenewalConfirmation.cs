/*
 * Holds member-search filters and renewal save options as settable properties, and turns them into
 * stored procedure calls for renewal confirmation. Callers set the properties first.
 * FetchRecordsOnLoad, FetchBrwList and FetchUnProcessList copy those values into parameter arrays
 * and return DataSets whose tables they rename. SaveRecord first has GenerateXML serialize an
 * array of RenewalConfirmationList rows into a private field, then sends that XML along with the
 * save options. Each public method loads the shared CoreCommon connection string if needed, and
 * reports failure through a false return and CatchMessage rather than by throwing.
 */
#region NameSpaces
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

using WebClub.DAL;
using WebClub.CORE;

using System.Xml.Schema;
using System.Xml.XPath;
using System.Data;
#endregion

namespace WebClub.CORE.Accounting
{
    /// <summary>
    /// Instances keep state between calls: a filter set before one search is still in place for the
    /// next call unless the caller resets it.
    /// </summary>
    public class RenewalConfirmation   
    {
        #region Global Declaration Section
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsUserCode = string.Empty;

        private string LsPropertyName = string.Empty;

        private string LsProjectName = string.Empty;

        private string LsPhone = string.Empty;
        private string LsMemId = string.Empty;
        private string LsMemName = string.Empty;
        private string LsprofileType = string.Empty;
        private string LsMemshipType = string.Empty;
        private string LsStatusID = string.Empty;

        private string LsRenewStatusID = string.Empty;
        private string LsUncifirmtatusID = string.Empty;

        private string LsOrg = string.Empty;
        /// <summary>
        /// 01 Jan 1900 is the "not set" marker for all five dates. Each method compares against the
        /// same value and sends DBNull instead. A caller who sets a date property to exactly 01 Jan
        /// 1900 therefore gets the same result as leaving it unset.
        /// </summary>
        private DateTime Ldtdt_from = Convert.ToDateTime("01Jan1900");
        private DateTime Ldtdt_to = Convert.ToDateTime("01Jan1900");
        private DateTime LdtExpFrm_dt = Convert.ToDateTime("01Jan1900");
        private DateTime LdtExpTo_dt = Convert.ToDateTime("01Jan1900");
        private DateTime LdtNotifctn_dt = Convert.ToDateTime("01Jan1900");
        private string LsChAll = string.Empty;
        private string LsChSent = string.Empty;
        private string LsChNtSent = string.Empty;
        private string LsType = string.Empty;

        /// <summary>
        /// Written by GenerateXML and read by SaveRecord in the same call. No property exposes it,
        /// so the XML always comes from the array passed to SaveRecord.
        /// </summary>
        private string LsXMLRenewal = string.Empty;
        private string Lsterm_id = string.Empty;
        private string LsRefusal = string.Empty;
		private string LsUndoRefusal = "N";

		
        #endregion

        #region Defining Properties
        public RenewalConfirmation()
        {
        }
        public string MEMBER_ID
        {
            get { return LsMemId; }
            set { LsMemId = value; }
        }
        public string MEMBER_NAME
        {
            get { return LsMemName; }
            set { LsMemName = value; }
        }
        public string PROFILE_TYPE
        {
            get { return LsprofileType; }
            set { LsprofileType = value; }
        }
        public string MEMBERSHIP_TYPE
        {
            get { return LsMemshipType; }
            set { LsMemshipType = value; }
        }
        public string STATUS_ID
        {
            get { return LsStatusID; }
            set { LsStatusID = value; }
        }
        public string ORGANISATION
        {
            get { return LsOrg; }
            set { LsOrg = value; }
        }
        public DateTime JOINFRMDT
        {
            get { return Ldtdt_from; }
            set { Ldtdt_from = value; }
        }
        public DateTime JOINTODT
        {
            get { return Ldtdt_to; }
            set { Ldtdt_to = value; }
        }
        public DateTime EXPIRYFRMDT
        {
            get { return LdtExpFrm_dt; }
            set { LdtExpFrm_dt = value; }
        }
        public DateTime EXPIRYTODT
        {
            get { return LdtExpTo_dt; }
            set { LdtExpTo_dt = value; }
        }
        public DateTime NTFCTNDT
        {
            get { return LdtNotifctn_dt; }
            set { LdtNotifctn_dt = value; }
        }
        public string TYPE
        {
            get { return LsType; }
            set { LsType = value; }
        }
        public string CHALL
        {
            get { return LsChAll; }
            set { LsChAll = value; }
        }
        public string CHSENT
        {
            get { return LsChSent; }
            set { LsChSent = value; }
        }
        public string CHNTSENT
        {
            get { return LsChNtSent; }
            set { LsChNtSent = value; }
        }
        public string MENU_ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }
        public string USER_ID
        {
            get { return LsUserId; }
            set { LsUserId = value; }
        }
        public string USER_CODE
        {
            get { return LsUserCode; }
            set { LsUserCode = value; }
        }
        public string TERM_ID
        {
            get { return Lsterm_id; }
            set { Lsterm_id = value; }
        }
        public string REFUSAL
        {
            get { return LsRefusal; }
            set { LsRefusal = value; }
        }
	    public string UNDOREFUSAL
        {
            get { return LsUndoRefusal; }
            set { LsUndoRefusal = value; }
        }
        public string RENEWSTATUS
        {
            get { return LsRenewStatusID; }
            set { LsRenewStatusID = value; }
        }
        public string UNCONFIRM
        {
            get { return LsUncifirmtatusID; }
            set { LsUncifirmtatusID = value; }
        }
        #endregion

        #region Defining Methodss

        /// <summary>
        /// Loads the lookup lists for one property id in a single procedure call and names the five
        /// result tables so callers can bind them by name. If the procedure returns at least one
        /// table but fewer than five, the renaming throws an IndexOutOfRangeException, which is
        /// caught, so the method returns false while ds still holds the partly named DataSet.
        /// </summary>
        public bool FetchRecordsOnLoad(string ConfigPath, string LsPropertyID,
            ref DataSet ds, ref string CatchMessage)
        {
            bool lReturn = false;
            SqlParameter[] arrParam = new SqlParameter[1];
            arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            arrParam[0].Value = LsPropertyID;

            try
            {
                // The connection string is looked up from ConfigPath only while the shared
                // CoreCommon.CONNECTION_STRING is still empty. Once it holds a value, the
                // ConfigPath argument has no effect on later calls from any method.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = (DataSet)DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_RenewalNotificationOnLoad", arrParam);
                // A DataSet with no tables skips the renaming but still reaches lReturn = true, so
                // true means "no exception", not "data found".
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "profiletype";
                    ds.Tables[1].TableName = "Membershiptype";
                    ds.Tables[2].TableName = "Status";
                    ds.Tables[3].TableName = "Periodicity";
                    ds.Tables[4].TableName = "Renwstatus";
                }
                lReturn = true;
            }
            catch (Exception ex)
            {
                lReturn = false;
                CatchMessage = ex.Message;
            }
            return lReturn;
        }

        /// <summary>
        /// Sends every filter property plus the property id and renewal status to the confirmation
        /// list procedure and returns the DataSet it produces. The ReturnMessage argument is not
        /// touched here; only CatchMessage reports problems.
        /// </summary>
        public bool FetchBrwList(string ConfigPath, string LsPropertyId,
           ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lReturn = false;
            SqlParameter[] arrParam = new SqlParameter[14];

            // String filters are sent as they are, so an unset filter goes to the procedure as an
            // empty string, not NULL. Only the date filters are turned into NULL.
            arrParam[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            arrParam[0].Value = LsMemId;

            arrParam[1] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            arrParam[1].Value = LsMemName;

            arrParam[2] = new SqlParameter("@profiletype", SqlDbType.NVarChar, 4);
            arrParam[2].Value = LsprofileType;

            arrParam[3] = new SqlParameter("@membershiptype", SqlDbType.NVarChar, 4);
            arrParam[3].Value = LsMemshipType;

            arrParam[4] = new SqlParameter("@statusid", SqlDbType.NVarChar, 4);
            arrParam[4].Value = LsStatusID;

            arrParam[5] = new SqlParameter("@org", SqlDbType.NChar, 50);
            arrParam[5].Value = LsOrg;

            arrParam[6] = new SqlParameter("@joiningFrmDt", SqlDbType.DateTime);
            // Worked case: if only EXPIRYFRMDT was set, @expiryFrmDt carries that date and
            // @joiningFrmDt, @joiningToDt, @expiryToDt and @blling_date are all NULL.
            if (Ldtdt_from == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[6].Value = DBNull.Value;
            }
            else
            {
                arrParam[6].Value = Ldtdt_from;
            }

            arrParam[7] = new SqlParameter("@joiningToDt", SqlDbType.DateTime);
            if (Ldtdt_to == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[7].Value = DBNull.Value;
            }
            else
            {
                arrParam[7].Value = Ldtdt_to;
            }

            arrParam[8] = new SqlParameter("@expiryFrmDt", SqlDbType.DateTime);
            if (LdtExpFrm_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[8].Value = DBNull.Value;
            }
            else
            {
                arrParam[8].Value = LdtExpFrm_dt;
            }

            arrParam[9] = new SqlParameter("@expiryToDt", SqlDbType.DateTime);
            if (LdtExpTo_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[9].Value = DBNull.Value;
            }
            else
            {
                arrParam[9].Value = LdtExpTo_dt;
            }


            arrParam[10] = new SqlParameter("@blling_date", SqlDbType.DateTime);
            if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[10].Value = DBNull.Value;
            }
            else
            {
                arrParam[10].Value = LdtNotifctn_dt;
            }


            arrParam[11] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            arrParam[11].Value = LsType;

            arrParam[12] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            arrParam[12].Value = LsPropertyId;

            arrParam[13] = new SqlParameter("@renstatusid", SqlDbType.NVarChar, 4);
            arrParam[13].Value = LsRenewStatusID;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // This overload takes no CommandType argument, unlike the ExecuteDataset call in
                // FetchRecordsOnLoad.
                ds = (DataSet)DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,
                    "clb_member_fetchRenewalConfirmation", arrParam);
                // Only the first table is renamed ("TotalAmnt"). The method returns true after any
                // call that does not throw, including one that returns no tables.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TotalAmnt";
                    lReturn = true;
                }

                lReturn = true;
            }
            catch (Exception ex)
            {
                lReturn = false;
                CatchMessage = ex.Message;
            }
            return lReturn;
        }
        /// <summary>
        /// Uses the same filter set as FetchBrwList without the renewal status, so 13 parameters
        /// instead of 14, and calls the unprocessed-notification procedure.
        /// </summary>
        public bool FetchUnProcessList(string ConfigPath, string LsPropertyId,
          ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lReturn = false;
            SqlParameter[] arrParam = new SqlParameter[13];

            arrParam[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            arrParam[0].Value = LsMemId;

            arrParam[1] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            arrParam[1].Value = LsMemName;

            arrParam[2] = new SqlParameter("@profiletype", SqlDbType.NVarChar, 4);
            arrParam[2].Value = LsprofileType;

            arrParam[3] = new SqlParameter("@membershiptype", SqlDbType.NVarChar, 4);
            arrParam[3].Value = LsMemshipType;

            arrParam[4] = new SqlParameter("@statusid", SqlDbType.NVarChar, 4);
            arrParam[4].Value = LsStatusID;

            arrParam[5] = new SqlParameter("@org", SqlDbType.NChar, 50);
            arrParam[5].Value = LsOrg;

            arrParam[6] = new SqlParameter("@joiningFrmDt", SqlDbType.DateTime);
            if (Ldtdt_from == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[6].Value = DBNull.Value;
            }
            else
            {
                arrParam[6].Value = Ldtdt_from;
            }

            arrParam[7] = new SqlParameter("@joiningToDt", SqlDbType.DateTime);
            if (Ldtdt_to == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[7].Value = DBNull.Value;
            }
            else
            {
                arrParam[7].Value = Ldtdt_to;
            }

            arrParam[8] = new SqlParameter("@expiryFrmDt", SqlDbType.DateTime);
            if (LdtExpFrm_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[8].Value = DBNull.Value;
            }
            else
            {
                arrParam[8].Value = LdtExpFrm_dt;
            }

            arrParam[9] = new SqlParameter("@expiryToDt", SqlDbType.DateTime);
            if (LdtExpTo_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[9].Value = DBNull.Value;
            }
            else
            {
                arrParam[9].Value = LdtExpTo_dt;
            }


            arrParam[10] = new SqlParameter("@blling_date", SqlDbType.DateTime);
            if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
            {
                arrParam[10].Value = DBNull.Value;
            }
            else
            {
                arrParam[10].Value = LdtNotifctn_dt;
            }


            arrParam[11] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            arrParam[11].Value = LsType;

            arrParam[12] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            arrParam[12].Value = LsPropertyId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = (DataSet)DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,
                    "clb_member_fetch_Unprocessed_RenewalNotification", arrParam);
                // This method expects two tables. If exactly one comes back, naming Tables[1]
                // throws, the exception is caught, and the method returns false with the error
                // text in CatchMessage.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TotalAmnt";
                    lReturn = true;
                    ds.Tables[1].TableName = "BreakupAmnt";
                    lReturn = true;
                }

                lReturn = true;
            }
            catch (Exception ex)
            {
                lReturn = false;
                CatchMessage = ex.Message;
            }
            return lReturn;
        }
        public bool SaveRecord(string ConfigPath, string LsPropertyID, RenewalConfirmationList[] ArgsObj, 
            ref string LsSeqno, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lReturn = false;

            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] arrParam = new SqlParameter[11];

                arrParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                arrParam[0].Value = LsPropertyID;

                arrParam[1] = new SqlParameter("@xml_Renewal", SqlDbType.NText);
                // An empty ArgsObj leaves the XML empty, so @xml_Renewal goes as NULL. A non-empty
                // array whose rows all lack a member id still produces
                // "<main><Renewal></Renewal></main>", which is sent as is.
                if (LsXMLRenewal.Trim() != "")
                {
                    arrParam[1].Value = LsXMLRenewal;
                }
                else
                {
                    arrParam[1].Value = System.DBNull.Value;
                }

                arrParam[2] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
                arrParam[2].Value = LsType;

                arrParam[3] = new SqlParameter("@blling_date", SqlDbType.DateTime);
                if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
                {
                    arrParam[3].Value = DBNull.Value;
                }
                else
                {
                    arrParam[3].Value = LdtNotifctn_dt;
                }

                arrParam[4] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                arrParam[4].Value = LsUserCode;

                arrParam[5] = new SqlParameter("@term_id", SqlDbType.NVarChar, 4);
                arrParam[5].Value = Lsterm_id;

                // Output only: the sequence value is copied into LsSeqno after a successful save.
                arrParam[6] = new SqlParameter("@fo_seq_id", SqlDbType.NVarChar, 2000);
                arrParam[6].Direction = ParameterDirection.Output;

                arrParam[7] = new SqlParameter("@refusal", SqlDbType.NChar, 1);
                arrParam[7].Value = LsRefusal;

                arrParam[8] = new SqlParameter("@UndoRefusal", SqlDbType.NChar, 1);
                arrParam[8].Value = LsUndoRefusal;

				arrParam[9] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                arrParam[9].Direction = ParameterDirection.Output;

                arrParam[10] = new SqlParameter("@return_status", SqlDbType.Int);
                arrParam[10].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_saveRenewalConfirmation", arrParam);
                    // Success requires @return_status to be exactly 1, and only then is LsSeqno
                    // written. If the procedure leaves it NULL, Convert.ToInt32 throws on DBNull
                    // and the catch returns false.
                    if (Convert.ToInt32(arrParam[10].Value) == 1)
                    {
                        LsSeqno = Convert.ToString(arrParam[6].Value);
                        lReturn = true;
                    }
                    else
                    {
                        lReturn = false;
                    }
                    // ReturnMessage is filled from @error_code whether the status was 1 or not; a
                    // NULL code becomes an empty string. After an exception it is left unchanged.
                    ReturnMessage = Convert.ToString(arrParam[9].Value);
                }
                catch (Exception ex)
                {
                    lReturn = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                lReturn = false;
            }
            return lReturn;
        }

        #region XML Generation

        /// <summary>
        /// Builds one &lt;row&gt; per entry that has a non-empty MEMBER_ID, wrapping member id,
        /// reason and sequence in CDATA. Only the row_id element holds a plain number. An empty
        /// array produces an empty string and still returns true. A null array throws on Length,
        /// and the exception is caught and returned as false with CatchMessage set.
        /// </summary>
        private bool GenerateXML(RenewalConfirmationList[] ArrObj, ref string CatchMessage,
            ref string ReturnMessage)
        {
            bool ReturnValue = false;
            bool lbNoNull = true;
            StringBuilder sb = new StringBuilder();
            StringBuilder Strerr = new StringBuilder();
            try
            {
                if (ArrObj.Length > 0)
                // XML for Renewal Confirmation
                {
                    sb.Append("<main><Renewal>");
                    for (int J = 0; J < ArrObj.Length; J++)
                    {
                        // Skipped entries still use up their position, because row_id is J + 1.
                        // Example: three entries with an empty id in the middle give row_id 1 and
                        // 3.
                        if (ArrObj[J].MEMBER_ID != "")
                        {
                            sb.Append("<row>");
                            sb.Append("<mem_id><![CDATA[" + Convert.ToString(ArrObj[J].MEMBER_ID) + "]]></mem_id>");
                            sb.Append("<reason><![CDATA[" + Convert.ToString(ArrObj[J].REASON) + "]]></reason>");
                            sb.Append("<seq_id><![CDATA[" + Convert.ToString(ArrObj[J].SEQ) + "]]></seq_id>");
                            sb.Append("<row_id>" + System.Convert.ToString(J + 1) + "</row_id>");
                            sb.Append("</row>");
                        }
                    }
                    sb.Append("</Renewal></main>");
                }
                // Overwritten on every call, so a previous save's XML never carries over into the
                // next SaveRecord.
                LsXMLRenewal = sb.ToString();
                ReturnValue = true;
                if (Strerr.ToString().Trim() != string.Empty)
                {
                    ReturnValue = false;
                    ReturnMessage = Strerr.ToString().Trim();
                }
                if (!lbNoNull)
                {
                    ReturnValue = false;
                }
            }
            catch (Exception e)
            {
                CatchMessage = e.Message;
                ReturnValue = false;
            }
            return ReturnValue;
        }
        #endregion XML Generation
        #endregion
    }
}
