/*
 * Builds the database calls behind a member renewal-notification screen. Callers fill the public
 * properties with filter and save values, then call a fetch or save method, which copies those
 * private fields into SqlParameter arrays. The default date of 01Jan1900 marks a date as unset and
 * is sent as SQL NULL. Fetch methods hand back a DataSet through ref ds and rename its tables.
 * Save methods first turn the passed RenewalNotificationList rows into an XML string held in
 * LsXMLRenewal, then send it with the billing date and read a status and a message back from
 * output parameters. Every public method catches exceptions, returns false and puts the exception
 * text in CatchMessage.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;
using WebClub.CORE;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// Each query reads the instance's private fields, not method arguments, apart from ConfigPath,
    /// the property id and the rows to save, so the properties must be set before the matching
    /// call.
    /// </summary>
    public class RenewalNotification
    {
        private string LsMenuId = string.Empty;
        private string LsUserId = string.Empty;
        private string LsUserCode = string.Empty;
        private string LsPropertyName = string.Empty;
        private string LsPhone = string.Empty;
        private string LsMemId = string.Empty;
        private string LsMemName = string.Empty;
        private string LsprofileType = string.Empty;
        private string LsMemshipType = string.Empty;
        private string LsStatusID = string.Empty;
        private string LsOrg = string.Empty;
        /// <summary>
        /// The five DateTime fields start at 01 Jan 1900, which every method treats as no date and
        /// sends as DBNull; this means that exact date can never be sent as a real value.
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

        private string Lsintm_seq_id = string.Empty;
        private string Ldtbldndate = string.Empty;
        private string LsPeriodicity = string.Empty;
        private string Lschkprocess = string.Empty;

        /// <summary>
        /// Written by GenerateSaveXML or GenerateXML and read by the save method that called it;
        /// each generator run overwrites it, and it is left empty when the row array is empty.
        /// </summary>
        private string LsXMLRenewal = string.Empty;

        public RenewalNotification()
        {
        }
        public string MEMBER_ID
        {
            get
            {
                return LsMemId;
            }
            set
            {
                LsMemId = value;
            }
        }
        public string MEMBER_NAME
        {
            get
            {
                return LsMemName;
            }
            set
            {
                LsMemName = value;
            }
        }
        public string PROFILE_TYPE
        {
            get
            {
                return LsprofileType;
            }
            set
            {
                LsprofileType = value;
            }
        }
        public string MEMBERSHIP_TYPE
        {
            get
            {
                return LsMemshipType;
            }
            set
            {
                LsMemshipType = value;
            }
        }
        public string STATUS_ID
        {
            get
            {
                return LsStatusID;
            }
            set
            {
                LsStatusID = value;
            }
        }

        public string ORGANISATION
        {
            get
            {
                return LsOrg;
            }
            set
            {
                LsOrg = value;
            }
        }
        public DateTime JOINFRMDT
        {
            get
            {
                return Ldtdt_from;
            }
            set
            {
                Ldtdt_from = value;
            }
        }
        public DateTime JOINTODT
        {
            get
            {
                return Ldtdt_to;
            }
            set
            {
                Ldtdt_to = value;
            }
        }
        public DateTime EXPIRYFRMDT
        {
            get
            {
                return LdtExpFrm_dt;
            }
            set
            {
                LdtExpFrm_dt = value;
            }
        }
        public DateTime EXPIRYTODT
        {
            get
            {
                return LdtExpTo_dt;
            }
            set
            {
                LdtExpTo_dt = value;
            }
        }
        /// <summary>
        /// Leave at the 01Jan1900 default to send a NULL billing date; any other value is sent
        /// unchanged.
        /// </summary>
        public DateTime NTFCTNDT
        {
            get
            {
                return LdtNotifctn_dt;
            }
            set
            {
                LdtNotifctn_dt = value;
            }
        }
        public string TYPE
        {
            get
            {
                return LsType;
            }
            set
            {
                LsType = value;
            }
        }
        public string CHALL
        {
            get
            {
                return LsChAll;
            }
            set
            {
                LsChAll = value;
            }
        }
        public string CHSENT
        {
            get
            {
                return LsChSent;
            }
            set
            {
                LsChSent = value;
            }
        }

        public string CHNTSENT
        {
            get
            {
                return LsChNtSent;
            }
            set
            {
                LsChNtSent = value;
            }
        }
        public string MENU_ID
        {
            get
            {
                return LsMenuId;
            }
            set
            {
                LsMenuId = value;
            }
        }
        public string USER_ID
        {
            get
            {
                return LsUserId;
            }
            set
            {
                LsUserId = value;
            }
        }
        public string USER_CODE
        {
            get
            {
                return LsUserCode;
            }
            set
            {
                LsUserCode = value;
            }
        }
        public string INTIM_SEQ_ID
        {
            get
            {
                return Lsintm_seq_id;
            }
            set
            {
                Lsintm_seq_id = value;
            }
        }

        /// <summary>
        /// String counterpart of the billing date, used only by FetchFeesDetails; see Ldtbldndate
        /// for how the unset case is sent.
        /// </summary>
        public string blng_date
        {
            get
            {
                return Ldtbldndate;
            }
            set
            {
                Ldtbldndate = value;
            }
        }
        public string PERIODICIY
        {
            get
            {
                return LsPeriodicity;
            }
            set
            {
                LsPeriodicity = value;
            }
        }
        public string CHK_PROCESSED
        {
            get
            {
                return Lschkprocess;
            }
            set
            {
                Lschkprocess = value;
            }
        }
      
        /// <summary>
        /// Loads the lookup lists for one property. On success, ds holds the procedure's result
        /// sets renamed, in order, to profiletype, Membershiptype, Status and Periodicity.
        /// </summary>
        public bool FetchRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbReturnResult;
            SqlParameter[] lParam = new SqlParameter[1];

            // NVarChar(5): a longer property id is cut to five characters when sent, as in every
            // other call here.
            lParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lParam[0].Value = LsPropertyID;

            try
            {
                // CoreCommon.CONNECTION_STRING is shared by all methods and loaded from ConfigPath
                // only while it is still empty, so once it is set, the ConfigPath passed to later
                // calls is not read.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_RenewalNotificationOnLoad", lParam);
                // Tables are renamed by position, so whenever any table comes back the procedure
                // must return at least four; with fewer, the index throws and the catch returns
                // false. With no tables at all the method still returns true.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "profiletype";
                    ds.Tables[1].TableName = "Membershiptype";
                    ds.Tables[2].TableName = "Status";
                    ds.Tables[3].TableName = "Periodicity";
                    
                }
                lbReturnResult = true;
            }
            catch (Exception ex)
            {
                // If ExecuteDataset threw, ds was never assigned and keeps whatever the caller
                // passed in.
                lbReturnResult = false;
                CatchMessage = ex.Message;
            }
            return lbReturnResult;
        }

        /// <summary>
        /// Returns processed notifications that match the filter fields. Text filters are sent
        /// exactly as set, including empty strings, while unset dates become NULL, so the procedure
        /// decides how an empty filter behaves.
        /// </summary>
        public bool FetchProcessList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbReturnResult;
            SqlParameter[] lParam = new SqlParameter[16];

            lParam[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            lParam[0].Value = LsMemId;


            lParam[1] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            lParam[1].Value = LsMemName;

            lParam[2] = new SqlParameter("@profiletype", SqlDbType.NVarChar, 4);
            lParam[2].Value = LsprofileType;

            lParam[3] = new SqlParameter("@membershiptype", SqlDbType.NVarChar, 4);
            lParam[3].Value = LsMemshipType;

            lParam[4] = new SqlParameter("@statusid", SqlDbType.NVarChar, 4);
            lParam[4].Value = LsStatusID;

            lParam[5] = new SqlParameter("@org", SqlDbType.NChar, 50);
            lParam[5].Value = LsOrg;

            lParam[6] = new SqlParameter("@joiningFrmDt", SqlDbType.DateTime);
            // With JOINFRMDT left at its default, @joiningFrmDt is NULL; any other date is passed
            // through. The next four date parameters follow the same rule.
            if (Ldtdt_from == Convert.ToDateTime("01Jan1900"))
            {
                lParam[6].Value = DBNull.Value;
            }
            else
            {
                lParam[6].Value = Ldtdt_from;
            }
           

            lParam[7] = new SqlParameter("@joiningToDt", SqlDbType.DateTime);
            if (Ldtdt_to == Convert.ToDateTime("01Jan1900"))
            {
                lParam[7].Value = DBNull.Value;
            }
            else
            {
                lParam[7].Value = Ldtdt_to;
            }
           
           

            lParam[8] = new SqlParameter("@expiryFrmDt", SqlDbType.DateTime);
            if (LdtExpFrm_dt == Convert.ToDateTime("01Jan1900"))
            {
                lParam[8].Value = DBNull.Value;
            }
            else
            {
                lParam[8].Value = LdtExpFrm_dt;
            }

            
            lParam[9] = new SqlParameter("@expiryToDt", SqlDbType.DateTime);
            if (LdtExpTo_dt == Convert.ToDateTime("01Jan1900"))
            {
                lParam[9].Value = DBNull.Value;
            }
            else
            {
                lParam[9].Value = LdtExpTo_dt;
            }

            
            // The billing-date filter comes from NTFCTNDT, not from the string property blng_date.
            lParam[10] = new SqlParameter("@blling_date", SqlDbType.DateTime);
            if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
            {
                lParam[10].Value = DBNull.Value;
            }
            else
            {
                lParam[10].Value = LdtNotifctn_dt;
            }

            

            lParam[11] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            lParam[11].Value = LsType;

           

            lParam[12] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            lParam[12].Value = LsPropertyId;



            // The three flags go out exactly as set, each as a one-character NChar.
            lParam[13] = new SqlParameter("@ChAll", SqlDbType.NChar, 1);
            lParam[13].Value = LsChAll;

            lParam[14] = new SqlParameter("@ChSent", SqlDbType.NChar, 1);
            lParam[14].Value = LsChSent;

            lParam[15] = new SqlParameter("@ChNotSent", SqlDbType.NChar, 1);
            lParam[15].Value = LsChNtSent;




           

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetch_Processed_RenewalNotification", lParam);
                // Only the first table is named, as TotalAmnt. The result is true whether or not
                // any table came back, so callers must check ds.Tables themselves.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TotalAmnt";

                    lbReturnResult = true;
                }

                lbReturnResult = true;
            }

            catch (Exception ex)
            {
                lbReturnResult = false;
                CatchMessage = ex.Message;
            }
            return lbReturnResult;
        }

        /// <summary>
        /// Sends the same filter parameters as FetchProcessList, without the three sent-status
        /// flags, to the unprocessed-list procedure, and likewise names the first table TotalAmnt.
        /// </summary>
        public bool FetchUnProcessList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbReturnResult;
            SqlParameter[] lParam = new SqlParameter[13];

            lParam[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            lParam[0].Value = LsMemId;


            lParam[1] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            lParam[1].Value = LsMemName;

            lParam[2] = new SqlParameter("@profiletype", SqlDbType.NVarChar, 4);
            lParam[2].Value = LsprofileType;

            lParam[3] = new SqlParameter("@membershiptype", SqlDbType.NVarChar, 4);
            lParam[3].Value = LsMemshipType;

            lParam[4] = new SqlParameter("@statusid", SqlDbType.NVarChar, 4);
            lParam[4].Value = LsStatusID;

            lParam[5] = new SqlParameter("@org", SqlDbType.NChar, 50);
            lParam[5].Value = LsOrg;

            lParam[6] = new SqlParameter("@joiningFrmDt", SqlDbType.DateTime);
            if (Ldtdt_from == Convert.ToDateTime("01Jan1900"))
            {
                lParam[6].Value = DBNull.Value;
            }
            else
            {
                lParam[6].Value = Ldtdt_from;
            }


            lParam[7] = new SqlParameter("@joiningToDt", SqlDbType.DateTime);
            if (Ldtdt_to == Convert.ToDateTime("01Jan1900"))
            {
                lParam[7].Value = DBNull.Value;
            }
            else
            {
                lParam[7].Value = Ldtdt_to;
            }



            lParam[8] = new SqlParameter("@expiryFrmDt", SqlDbType.DateTime);
            if (LdtExpFrm_dt == Convert.ToDateTime("01Jan1900"))
            {
                lParam[8].Value = DBNull.Value;
            }
            else
            {
                lParam[8].Value = LdtExpFrm_dt;
            }


            lParam[9] = new SqlParameter("@expiryToDt", SqlDbType.DateTime);
            if (LdtExpTo_dt == Convert.ToDateTime("01Jan1900"))
            {
                lParam[9].Value = DBNull.Value;
            }
            else
            {
                lParam[9].Value = LdtExpTo_dt;
            }


            lParam[10] = new SqlParameter("@blling_date", SqlDbType.DateTime);
            if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
            {
                lParam[10].Value = DBNull.Value;
            }
            else
            {
                lParam[10].Value = LdtNotifctn_dt;
            }



            lParam[11] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
            lParam[11].Value = LsType;



            lParam[12] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            lParam[12].Value = LsPropertyId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetch_Unprocessed_RenewalNotification", lParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TotalAmnt";

                    lbReturnResult = true; ;
                }

                lbReturnResult = true;
            }

            catch (Exception ex)
            {
                lbReturnResult = false;
                CatchMessage = ex.Message;
            }
            return lbReturnResult;
        }

        /// <summary>
        /// Fetches fee lines for one notification, keyed by MEMBER_ID, INTIM_SEQ_ID, blng_date,
        /// PERIODICIY and the property id. Here the billing date and periodicity are NVarChar(20)
        /// text, not the DateTime and NChar(2) used by the other calls.
        /// </summary>
        public bool FetchFeesDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
           bool lbReturnResult;
            SqlParameter[] lParam = new SqlParameter[5];

            lParam[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            lParam[0].Value = LsMemId;


            lParam[1] = new SqlParameter("@intimationseq", SqlDbType.NVarChar, 50);
            lParam[1].Value = Lsintm_seq_id;

            lParam[2] = new SqlParameter("@blling_date",SqlDbType.NVarChar,20);
            // This is a string comparison, so only the exact text 01Jan1900 becomes NULL; other
            // spellings of that date, or the empty default, are sent as text for the procedure to
            // interpret.
            if (Ldtbldndate == "01Jan1900")
            {
                lParam[2].Value = DBNull.Value;
            }
            else
            {
                lParam[2].Value = Ldtbldndate;
            }

            lParam[3] = new SqlParameter("@periodicity", SqlDbType.NVarChar, 20);
            lParam[3].Value = LsPeriodicity;


            

            lParam[4] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            lParam[4].Value = LsPropertyId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchfee_details", lParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TotalAmnt";

                    lbReturnResult = true; ;
                }

                lbReturnResult = true;
            }
            catch (Exception ex)
            {
                lbReturnResult = false;
                CatchMessage = ex.Message;
            }
            return lbReturnResult;
        }
      
        public bool SaveRecord(string ConfigPath,string LsPropertyID, RenewalNotificationList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbReturnResult;

            // GenerateSaveXML fills LsXMLRenewal and sets CatchMessage itself when it fails; the
            // else branch below adds no message of its own.
            if (GenerateSaveXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] lParam = new SqlParameter[8];
                lParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lParam[0].Value = LsPropertyID;

                lParam[1] = new SqlParameter("@xml_Renewal", SqlDbType.NText);
                // An empty row array produces an empty string, which is sent as NULL rather than
                // as an empty XML document.
                if (LsXMLRenewal.Trim() != "")
                {
                    lParam[1].Value = LsXMLRenewal;
                }
                else
                {
                    lParam[1].Value = DBNull.Value;
                }

                lParam[2] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
                lParam[2].Value = LsType;

                lParam[3] = new SqlParameter("@blling_date", SqlDbType.DateTime);
                if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
                {
                    lParam[3].Value = DBNull.Value;
                }
                else
                {
                    lParam[3].Value = LdtNotifctn_dt;
                }

                // CHK_PROCESSED is sent as a fixed-length NChar(10) in @chk_process.
                lParam[4] = new SqlParameter("@chk_process", SqlDbType.NChar,10);
                lParam[4].Value = Lschkprocess;

                lParam[5] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                lParam[5].Value = LsUserCode;

                // Both output parameters are read after the call, so the procedure has to assign
                // them.
                lParam[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lParam[6].Direction = ParameterDirection.Output;

                lParam[7] = new SqlParameter("@return_status", SqlDbType.Int);
                lParam[7].Direction = ParameterDirection.Output;



                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_saveRenewalNotification", lParam);

                    // If the procedure leaves @return_status unassigned, its value is DBNull and
                    // Convert.ToInt32 throws; the catch then returns false, with the message in
                    // CatchMessage instead of ReturnMessage.
                    if (Convert.ToInt32(lParam[7].Value) == 1)
                    {
                        lbReturnResult = true;
                    }
                    else
                    {
                        lbReturnResult = false;
                    }

                    // This is copied on success as well, so a caller can get a message together
                    // with a true result.
                    ReturnMessage = Convert.ToString(lParam[6].Value);
                }
                catch (Exception ex)
                {
                    lbReturnResult = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                lbReturnResult = false;
            }
            return lbReturnResult;



        }

        /// <summary>
        /// Builds the XML that SaveRecord sends: a &lt;main&gt;&lt;Renewal&gt; wrapper with one
        /// &lt;row&gt; per item, holding mem_id, sendemail, sendprint and row_id, with values
        /// appended as given.
        /// </summary>
        private bool GenerateSaveXML(RenewalNotificationList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbReturnResult = false;
            bool lbCompStatus = true;

            StringBuilder lsSb = new StringBuilder();
            StringBuilder lsSbError = new StringBuilder();

            
            try
            {
                // With zero items the builder stays empty, so LsXMLRenewal becomes the empty
                // string and the method still returns true; a null array throws on Length and ends
                // in the catch, returning false.
                if (ArrObj.Length > 0)
                {
                    lsSb.Append("<main><Renewal>");
                    for (int i = 0; i < ArrObj.Length; i++)
                    {
                        // Only an item whose MEMBER_ID equals the empty string is skipped; every
                        // other item produces a row.
                        if (ArrObj[i].MEMBER_ID != "")
                        {
                            
                            lsSb.Append("<row>");
                            lsSb.Append("<mem_id>" + Convert.ToString(ArrObj[i].MEMBER_ID) + "</mem_id>");
                            lsSb.Append("<sendemail>" + Convert.ToString(ArrObj[i].SEND_EMAIL) + "</sendemail>");
                            lsSb.Append("<sendprint>" + Convert.ToString(ArrObj[i].SEND_PRINT) + "</sendprint>");
                           
                            

                            // row_id is the 1-based array position, not a count of written rows.
                            // For three items whose second has an empty MEMBER_ID, the XML holds
                            // row_id 1 and 3.
                            lsSb.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            lsSb.Append("</row>");
                        }
                    }
                    lsSb.Append("</Renewal></main>");
                }
                LsXMLRenewal = lsSb.ToString();

                lbReturnResult = true;

                if (lsSbError.ToString().Trim() != string.Empty)
                {
                    lbReturnResult = false;
                    ReturnMessage = lsSbError.ToString().Trim();
                }
               

                if (lbCompStatus == false)
                {
                    lbReturnResult = false;
                }

            }
            catch (Exception ex)
            {
                // An exception skips the assignment to LsXMLRenewal, so it still holds the XML
                // from the previous call.
                CatchMessage = ex.Message;
                lbReturnResult = false;
            }

            return lbReturnResult;
        }

        /// <summary>
        /// Uses the same layout as GenerateSaveXML, but each row carries seq_id from SEQ instead of
        /// the email and print flags; SaveEmailRecord and SavePrintRecord use it.
        /// </summary>
        private bool GenerateXML(RenewalNotificationList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbReturnResult = false;
            bool lbCompStatus = true;

            StringBuilder lsSb = new StringBuilder();
            StringBuilder lsSbError = new StringBuilder();


            try
            {
                if (ArrObj.Length > 0)
                {
                    lsSb.Append("<main><Renewal>");
                    for (int i = 0; i < ArrObj.Length; i++)
                    {
                        if (ArrObj[i].MEMBER_ID != "")
                        {

                            lsSb.Append("<row>");
                            lsSb.Append("<mem_id>" + Convert.ToString(ArrObj[i].MEMBER_ID) + "</mem_id>");
                            lsSb.Append("<seq_id>" + Convert.ToString(ArrObj[i].SEQ) + "</seq_id>");
                          



                            // row_id follows the same array-position rule as in GenerateSaveXML,
                            // so skipped items leave gaps in the numbering.
                            lsSb.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            lsSb.Append("</row>");
                        }
                    }
                    lsSb.Append("</Renewal></main>");
                }
                // As in GenerateSaveXML, this assignment runs only if the loop finished without
                // throwing.
                LsXMLRenewal = lsSb.ToString();

                lbReturnResult = true;

                if (lsSbError.ToString().Trim() != string.Empty)
                {
                    lbReturnResult = false;
                    ReturnMessage = lsSbError.ToString().Trim();
                }


                if (lbCompStatus == false)
                {
                    lbReturnResult = false;
                }

            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                lbReturnResult = false;
            }

            return lbReturnResult;
        }

        public bool SaveEmailRecord(string ConfigPath, string LsPropertyID, RenewalNotificationList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbReturnResult;

            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] lParam = new SqlParameter[7];
                lParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lParam[0].Value = LsPropertyID;

                lParam[1] = new SqlParameter("@xml_Renewal", SqlDbType.NText);
                if (LsXMLRenewal.Trim() != "")
                {
                    lParam[1].Value = LsXMLRenewal;
                }
                else
                {
                    lParam[1].Value = DBNull.Value;
                }

                lParam[2] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
                lParam[2].Value = LsType;

                lParam[3] = new SqlParameter("@blling_date", SqlDbType.DateTime);
                if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
                {
                    lParam[3].Value = DBNull.Value;
                }
                else
                {
                    lParam[3].Value = LdtNotifctn_dt;
                }
              
                // The user code is sent in NVarChar(4), the same size as in SaveRecord.
                lParam[4] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
                lParam[4].Value = LsUserCode;

                lParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lParam[5].Direction = ParameterDirection.Output;

                lParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                lParam[6].Direction = ParameterDirection.Output;



                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_saveEmail_RenewalNotification", lParam);

                    // The output parameters sit at indexes 5 and 6 here, one lower than in
                    // SaveRecord because there is no @chk_process; reordering the array means
                    // updating these reads.
                    if (Convert.ToInt32(lParam[6].Value) == 1)
                    {
                        lbReturnResult = true;
                    }
                    else
                    {
                        lbReturnResult = false;
                    }

                    ReturnMessage = Convert.ToString(lParam[5].Value);
                }
                catch (Exception ex)
                {
                    lbReturnResult = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                lbReturnResult = false;
            }
            return lbReturnResult;
        }

        /// <summary>
        /// Records a print run for the listed members. Unlike the email save it sends neither
        /// periodicity nor user code, only the property id, the XML and the billing date.
        /// </summary>
        public bool SavePrintRecord(string ConfigPath, string LsPropertyID, RenewalNotificationList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbReturnResult;

            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] lParam = new SqlParameter[5];
                lParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lParam[0].Value = LsPropertyID;

                lParam[1] = new SqlParameter("@xml_Renewal", SqlDbType.NText);
                if (LsXMLRenewal.Trim() != "")
                {
                    lParam[1].Value = LsXMLRenewal;
                }
                else
                {
                    lParam[1].Value = DBNull.Value;
                }

              

                lParam[2] = new SqlParameter("@blling_date", SqlDbType.DateTime);
                if (LdtNotifctn_dt == Convert.ToDateTime("01Jan1900"))
                {
                    lParam[2].Value = DBNull.Value;
                }
                else
                {
                    lParam[2].Value = LdtNotifctn_dt;
                }

              

                lParam[3] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lParam[3].Direction = ParameterDirection.Output;

                lParam[4] = new SqlParameter("@return_status", SqlDbType.Int);
                lParam[4].Direction = ParameterDirection.Output;



                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_savePrint_RenewalNotification", lParam);

                    // With only five parameters, the status is at index 4 and the message at index
                    // 3; a missing status throws and is caught, as in SaveRecord.
                    if (Convert.ToInt32(lParam[4].Value) == 1)
                    {
                        lbReturnResult = true;
                    }
                    else
                    {
                        lbReturnResult = false;
                    }

                    ReturnMessage = Convert.ToString(lParam[3].Value);
                }
                catch (Exception ex)
                {
                    lbReturnResult = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                lbReturnResult = false;
            }
            return lbReturnResult;
        }
  
    }
    


}
