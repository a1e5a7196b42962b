/*
 * Reads and saves news entries through two stored procedures and keeps no state between calls,
 * since every input arrives as an argument. Both methods fill the shared
 * CoreCommon.CONNECTION_STRING from ConfigPath when it is empty, report exceptions through
 * CatchMessage and return a bool. SaveRecord takes its fields as a positional string array and
 * returns the procedure's error code and, on success, a new sequence number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    public class News
    {
        public bool FetchNewsInfo(string ConfigPath,string LsPropertyID,string LsUserID,int LsSeqNo,string LsSearchOn,ref DataSet ds,ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams= new SqlParameter [4] ;
            MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[0].Value = LsPropertyID;

            MyParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            MyParams[1].Value = LsUserID;

            MyParams[2] = new SqlParameter("@seq_no", SqlDbType.Int);
            MyParams[2].Value = LsSeqNo;

            MyParams[3] = new SqlParameter("@search_on", SqlDbType.Char,1);
            // @search_on is a single char, so only the first character of LsSearchOn is meaningful
            // to the procedure.
            MyParams[3].Value = LsSearchOn;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset (CoreCommon.CONNECTION_STRING,CommandType.StoredProcedure,"clb_fetch_news",MyParams);
                // Unlike the settings fetches, success here requires at least one result set. Both
                // the first and second are renamed, so fewer than two make the indexing throw and
                // the method return false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "News";
                    ds.Tables[1].TableName = "CanFreeze";
                    LbRetVal = true;
                }
               
            }
            catch (Exception e)
            {
                CatchMessage = e.Message;
                LbRetVal = false;
            }

            return LbRetVal ;
        }
        public bool SaveRecord(string ConfigPath, string[] LArrRecords, ref string ReturnMessage, ref string CatchMessage, ref string newSeq)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[17];


            MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[0].Value = LArrRecords[0];

            MyParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            MyParams[1].Value = LArrRecords[1];

            MyParams[2] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            MyParams[2].Value = LArrRecords[2];

            MyParams[3] = new SqlParameter("@seq_no", SqlDbType.Int);
            // Indexes 3 and 4 are converted before the try, so a malformed number or date throws
            // to the caller instead of filling CatchMessage; index 13 stays a string until the
            // command runs.
            MyParams[3].Value = Convert.ToInt32(LArrRecords[3]);

            MyParams[4] = new SqlParameter("@news_date", SqlDbType.DateTime);
            MyParams[4].Value = Convert.ToDateTime(LArrRecords[4]);

            MyParams[5] = new SqlParameter("@disp_seq_no", SqlDbType.Int);
            MyParams[5].Value = LArrRecords[13];
            
            MyParams[6] = new SqlParameter("@news", SqlDbType.NVarChar,255);
            MyParams[6].Value = LArrRecords[5];

            MyParams[7] = new SqlParameter("@mode", SqlDbType.VarChar, 1);
            MyParams[7].Value = LArrRecords[6];

            MyParams[8] = new SqlParameter("@freeze_status", SqlDbType.VarChar, 1);
            MyParams[8].Value = LArrRecords[7];

            MyParams[9] = new SqlParameter("@frozen_by", SqlDbType.NVarChar, 100);
            MyParams[9].Value = LArrRecords[8];

            MyParams[10] = new SqlParameter("@created_by", SqlDbType.NVarChar, 100);
            MyParams[10].Value = LArrRecords[9];

            MyParams[11] = new SqlParameter("@modified_by", SqlDbType.NVarChar, 100);
            MyParams[11].Value = LArrRecords[10];

            // @from_dt and @to_dt go as text of up to 20 characters, not as dates like @news_date.
            MyParams[12] = new SqlParameter("@from_dt", SqlDbType.NVarChar, 20);
            MyParams[12].Value = LArrRecords[11];

            MyParams[13] = new SqlParameter("@to_dt", SqlDbType.NVarChar, 20);
            MyParams[13].Value = LArrRecords[12];

            MyParams[14] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            MyParams[14].Direction = ParameterDirection.Output;

            MyParams[15] = new SqlParameter("@return_status", SqlDbType.Int);
            MyParams[15].Direction = ParameterDirection.Output;

            MyParams[16] = new SqlParameter("@new_seq_no", SqlDbType.Int);
            MyParams[16].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_saveNews_details", MyParams);
                // Only status 1 counts as success, and newSeq is written only then; otherwise it
                // keeps the caller's value.
                if (Convert.ToInt32(MyParams[15].Value) == 1)
                {
                    LbRetVal = true;
                    newSeq =Convert.ToString( MyParams[16].Value);
                }
                else
                {
                    LbRetVal = false;
                }
                ReturnMessage = Convert.ToString(MyParams[14].Value);

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }

    }
}
