/*
 * Holds the filter and edit values for one minimum user charge record and exchanges them with the
 * database through stored procedures. FetchMucDetails uses the fields as search criteria for
 * clb_fetch_MUC. SaveRecord sends the same fields as the new values, together with the previous
 * membership type, effective date, fee type and periodicity passed in as arguments, to
 * clb_save_MUC. A fixed 01/01/1990 date stands for "no date" and is sent as a database null. Each
 * method loads the shared connection string on first use and returns a bool with messages in ref
 * strings.
 */
using System;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Data;

namespace WebClub.CORE.Settings
{
    public class MinUserChages
    {
        #region Local Variables

        int LiID = 0;
        string LsMode = string.Empty;
        string LsMenuId = string.Empty;
        string LsUserId = string.Empty;
        string LsMembershipType = string.Empty;
        string LsfeeType = string.Empty;
        string LsPeriodicity = string.Empty;
        string LsMucAmount = string.Empty;
        string LsFreeze = "N";
        /// <summary>
        /// The 01/01/1990 sentinel is compared by value in every method. Leaving EFFECTIVE_DATE
        /// unset therefore sends DBNull. Day and month are both 01, so day/month order does not
        /// change the parsed date.
        /// </summary>
        DateTime LsEffectiveDate = Convert.ToDateTime("01/01/1990");

        #endregion

        #region Properties

        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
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

        public string MEMBERSHIP_TYPE
        {
            get { return LsMembershipType; }
            set { LsMembershipType = value; }
        }

        public string FEE_TYPE
        {
            get { return LsfeeType; }
            set { LsfeeType = value; }
        }

        public string PERIODICITY
        {
            get { return LsPeriodicity; }
            set { LsPeriodicity = value; }
        }

        public string MUC_AMOUNT
        {
            get { return LsMucAmount; }
            set { LsMucAmount = value; }

        }

        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }

        
        public DateTime EFFECTIVE_DATE
        {
            get { return LsEffectiveDate; }
            set { LsEffectiveDate = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses the current field values as filters for clb_fetch_MUC and names the first result
        /// table MucDetails. ds is replaced with the result. Exceptions set ReturnMessage and give
        /// false.
        /// </summary>
        public bool FetchMucDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage)
        {
            bool Status = false;
            SqlParameter[] param = new SqlParameter[6];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyId;

            param[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 5);
            param[1].Value = LsUserId;

            param[2] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 5);
            param[2].Value = LsMembershipType;

            param[3] = new SqlParameter("@effective_date", SqlDbType.DateTime);
            // The sentinel date becomes DBNull rather than a real 1990 date, so an unset effective
            // date reaches the procedure as null.
            if (LsEffectiveDate == Convert.ToDateTime("01/01/1990"))
            {
                param[3].Value = DBNull.Value;
            }
            else
            {
                param[3].Value = LsEffectiveDate;
            }

            param[4] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 5);
            param[4].Value = LsfeeType;

            param[5] = new SqlParameter("@periodicity", SqlDbType.NVarChar, 2);
            param[5].Value = LsPeriodicity;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_MUC", param);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MucDetails";
                }
                // Nothing in the try block assigns ReturnMessage. A successful fetch returns true
                // only when the caller passed an empty ReturnMessage.
                if (ReturnMessage != "")
                {
                    Status = false;
                }
                else
                {
                    Status = true;
                }

            }
            catch (Exception ex)
            {
                Status = false;
                ReturnMessage = ex.Message;
            }
            return Status;
        }

        public bool SaveRecord(string ConfigPath, string LsPropertyID,string Lsfeetype_old, 
            string LsPeriodicity_old, string LsMemberShipType_old, DateTime LsEffectiveDate_old,
            ref string ReturnMessage, ref string CatchMessage)
        {
            bool status = false;
            SqlParameter[] param = new SqlParameter[15];


            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;


            param[1] = new SqlParameter("@membership_type", SqlDbType.NVarChar, 5);
            param[1].Value = LsMembershipType;

            param[2] = new SqlParameter("@effective_date", SqlDbType.DateTime);
            if (LsEffectiveDate == Convert.ToDateTime("01/01/1990"))
            {
                param[2].Value = DBNull.Value;
            }
            else
            {
                param[2].Value = LsEffectiveDate;
            }

            param[3] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 5);
            param[3].Value = LsfeeType;


            param[4] = new SqlParameter("@periodicity", SqlDbType.NVarChar, 2);
            param[4].Value = LsPeriodicity;

            param[5] = new SqlParameter("@freeze_flag", SqlDbType.Char, 1);
            param[5].Value = LsFreeze;

            param[6] = new SqlParameter("@muc_amount", SqlDbType.Money, 1);
            // The amount is passed as the string held in MUC_AMOUNT under a Money-typed parameter.
            param[6].Value = LsMucAmount;

            param[7] = new SqlParameter("@user_id", SqlDbType.NVarChar, 4);
            param[7].Value = LsUserId;

            param[8] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            param[8].Value = LsMenuId;

            param[9] = new SqlParameter("@membership_type_old", SqlDbType.NVarChar, 5);
            param[9].Value = LsMemberShipType_old;

            
            param[10] = new SqlParameter("@effective_date_old", SqlDbType.DateTime);
            // The same sentinel rule applies to the previous effective date. Passing 01/01/1990
            // sends null for @effective_date_old.
            if (LsEffectiveDate_old == Convert.ToDateTime("01/01/1990"))
            {
                param[10].Value = DBNull.Value;
            }
            else
            {
                param[10].Value = LsEffectiveDate_old;
            }

            param[11] = new SqlParameter("@fee_type_old", SqlDbType.NVarChar, 5);
            param[11].Value = Lsfeetype_old;

            param[12] = new SqlParameter("@periodicity_old", SqlDbType.NVarChar, 2);
            param[12].Value = LsPeriodicity_old;

            param[13] = new SqlParameter("@status_msg", SqlDbType.NVarChar, 255);
            param[13].Direction = ParameterDirection.Output;

            param[14] = new SqlParameter("@return_status", SqlDbType.Int);
            param[14].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_MUC", param);

                // Here a return status of 0 means success. This is unlike the header and credit
                // status saves, which treat 1 as success.
                if (Convert.ToInt32(param[14].Value) == 0)
                {
                    ReturnMessage = Convert.ToString(param[13].Value);
                    status = true;
                }
                else
                {
                    status = false;
                }
                // ReturnMessage receives @status_msg whether or not the save succeeded.
                ReturnMessage = Convert.ToString(param[13].Value);
            }
            catch (Exception ex)
            {
                status = false;
                CatchMessage = ex.Message;
            }
            return status;
        }

        /// <summary>
        /// Loads the browse data for a property from clb_members_applicationbrwonload. Only the
        /// second result table is named, as Membershiptype. Once the call returns without an
        /// exception, status is true even if no tables came back.
        /// </summary>
        public bool FetchBrowserRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage)
        {
            bool status = false;
            SqlParameter[] param = new SqlParameter[1];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_members_applicationbrwonload", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[1].TableName = "Membershiptype";
                }
                status = true;
            }
            catch (Exception ex)
            {
                status = false;
                CatchMessage = ex.Message;
            }

            return status;
        }

        #endregion

    }
}
