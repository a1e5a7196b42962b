/*
 * Loads lookup data for accounting screens in one stored-procedure call, filtered by property and
 * by the user id set beforehand through USER_ID, and names the returned tables. It loads the
 * shared connection string on first use and reports failures through CatchMessage.
 */
using System;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;

namespace WebClub.CORE.Accounting
{
    public class AccountingCommon
    {
        private string LsUserID = string.Empty;

        public AccountingCommon()
        {
        }
        
        public string USER_ID
        {
            get { return LsUserID; }
            set { LsUserID = value; }
        }

        public bool FetchAccountingParams(string ConfigPath, string PropertyID, 
                                            ref DataSet ds, ref string CatchMessage)
        {
            bool RetVal = false;
            SqlParameter[] SqlParams = new SqlParameter[2];
            SqlParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); SqlParams[0].Value = PropertyID;
            SqlParams[1] = new SqlParameter("@user_id", SqlDbType.NChar, 4); SqlParams[1].Value = LsUserID;
            
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_accounting_fetchAcctParams", SqlParams);
                // Once any table comes back, four are expected in this order: Types, Status,
                // Properties, Periodicity. Fewer than four makes the indexing throw, which ends in
                // the catch with false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Types";
                    ds.Tables[1].TableName = "Status";
                    ds.Tables[2].TableName = "Properties";
                    ds.Tables[3].TableName = "Periodicity";
                }

                RetVal = true;
            }
            catch (Exception ex)
            {
                RetVal = false;
                CatchMessage = ex.Message;
            }

            return RetVal;
        }
    }

 }
