/*
 * Data access for other-club master records, plus one document save. fetchClubInfo returns club
 * data as a DataSet, SaveRecord writes a club from an OtherClubMasterDataDTO, and UpdateRecord
 * saves a document record from a SaveData object. Each method builds SqlParameters, fills the
 * shared CoreCommon connection string from ConfigPath if it is still empty, runs a stored
 * procedure through DataHelper, and turns any exception into false plus CatchMessage. The two save
 * methods report their outcome differently: SaveRecord returns the procedure's status as text and
 * treats any completed call as success, while UpdateRecord succeeds only on status 1.
 */
using System;
using System.Data; 
using System.Data.SqlClient;
using WebClub.DAL;


namespace WebClub.CORE.Settings
{
    public class OtherCLUBMaster
    {
        #region "Method_FetchDocInfo"
        /// <summary>
        /// Success means the procedure returned at least one result set. The tables are not renamed
        /// here. mode and clubId pass unchanged to the procedure, which decides what the reply
        /// contains.
        /// </summary>
        public bool fetchClubInfo(string ConfigPath, string LsPropertyID, string LsUserID, string mode, string clubId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[6];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LsPropertyID;
            LsarParam[1] = new SqlParameter("@club_id", SqlDbType.NVarChar, 5);
            LsarParam[1].Value = clubId;            
            LsarParam[2] = new SqlParameter("@mode", SqlDbType.Char, 1);
            LsarParam[2].Value = mode;
            LsarParam[3] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            LsarParam[3].Value = LsUserID;
            LsarParam[4] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            LsarParam[4].Direction = ParameterDirection.Output;
            LsarParam[5] = new SqlParameter("@return_status", SqlDbType.Int);
            LsarParam[5].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Only the count of result sets is checked. An empty first table still counts as
                // success, so callers must check the row count themselves.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_other_club_info", LsarParam);
                if (ds.Tables.Count > 0)
                {
                    LbReturnStatus = true;
                    
                }
                else
                {
                    LbReturnStatus = false;
                }
            }
            catch (Exception excep)
            {
                CatchMessage = excep.Message;
                LbReturnStatus = false;
            }
            
            return LbReturnStatus;
        }
        #endregion

        #region "Method_SaveRecord"
        /// <summary>
        /// Maps a DTO to the club procedure's parameters. Text fields are sent as given, except
        /// PinCode, which is sent as database NULL when it is null. The six visit counts are
        /// strings turned into integers: null or empty becomes 0 and "4" becomes 4. Any other
        /// non-numeric text throws FormatException here, before the try block, so it reaches the
        /// caller instead of CatchMessage.
        /// </summary>
        public bool SaveRecord(string ConfigPath, OtherClubMasterDataDTO obj, string userId, string mode, ref string LsStatusCode, ref string CatchMessage)
        {
            bool returnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[21];

            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.Char, 5) { Value = obj.PropertyId };
            LsarParam[1] = new SqlParameter("@club_id", SqlDbType.Char, 10) { Value = obj.ClubId };
            LsarParam[2] = new SqlParameter("@club_name", SqlDbType.VarChar, 255) { Value = obj.ClubName };
            // Size -1 declares the address as varchar(max), so it is not cut to a fixed length.
            LsarParam[3] = new SqlParameter("@address", SqlDbType.VarChar, -1) { Value = obj.Address };
            LsarParam[4] = new SqlParameter("@city", SqlDbType.VarChar, 255) { Value = obj.City };
            LsarParam[5] = new SqlParameter("@state_code", SqlDbType.Char, 10) { Value = obj.StateCode };
            LsarParam[6] = new SqlParameter("@country_code", SqlDbType.Char, 10) { Value = obj.CountryCode };
            LsarParam[7] = new SqlParameter("@pin_code", SqlDbType.Char, 20) { Value = obj.PinCode ?? (object)DBNull.Value };
            LsarParam[8] = new SqlParameter("@club_visit_restriction", SqlDbType.Char, 1) { Value = obj.ClubVisitRestriction };
            LsarParam[9] = new SqlParameter("@weekly_visits", SqlDbType.Int) { Value = (obj.WeeklyVisits == null || obj.WeeklyVisits == "" ) ? 0 : Convert.ToInt32(obj.WeeklyVisits) };
            LsarParam[10] = new SqlParameter("@monthly_visits", SqlDbType.Int) { Value = (obj.MonthlyVisits == null || obj.MonthlyVisits == "") ? 0 : Convert.ToInt32(obj.MonthlyVisits) };
            LsarParam[11] = new SqlParameter("@yearly_visits", SqlDbType.Int) { Value = (obj.YearlyVisits == null || obj.YearlyVisits == "") ? 0 : Convert.ToInt32(obj.YearlyVisits) };
            LsarParam[12] = new SqlParameter("@wknd_visit_allowed", SqlDbType.Char, 1) { Value = obj.WkndVisitAllowed };
            LsarParam[13] = new SqlParameter("@weekly_wknd_visits", SqlDbType.Int) { Value = (obj.WeeklyWkndVisits == null || obj.WeeklyWkndVisits == "") ? 0 : Convert.ToInt32(obj.WeeklyWkndVisits) };
            LsarParam[14] = new SqlParameter("@monthly_wknd_visits", SqlDbType.Int) { Value = (obj.MonthlyWkndVisits == null || obj.MonthlyWkndVisits == "") ? 0 : Convert.ToInt32(obj.MonthlyWkndVisits) };
            LsarParam[15] = new SqlParameter("@yearly_wknd_visits", SqlDbType.Int) { Value = (obj.YearlyWkndVisits == null || obj.YearlyWkndVisits == "") ? 0 : Convert.ToInt32(obj.YearlyWkndVisits) };
            // IsFrozen is declared only on the DTO subclass, so only that type can supply it here.
            LsarParam[16] = new SqlParameter("@is_freeze", SqlDbType.Char, 1) { Value = obj.IsFrozen };
            LsarParam[17] = new SqlParameter("@user_id", SqlDbType.Char, 6) { Value = userId };
            LsarParam[18] = new SqlParameter("@mode", SqlDbType.Char, 1) { Value = mode };
            LsarParam[19] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            LsarParam[19].Direction = ParameterDirection.Output;
            LsarParam[20] = new SqlParameter("@return_status", SqlDbType.Int);
            LsarParam[20].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_other_club_info", LsarParam);

                // The status is converted to an int and back to text, so a status of 1 comes back
                // as "1". The method returns true for any status and leaves the caller to judge
                // LsStatusCode. A NULL status makes Convert.ToInt32 throw, and that call ends in
                // the catch block.
                LsStatusCode = Convert.ToString(Convert.ToInt32(LsarParam[20].Value));
                returnStatus = true;
            }
            catch (Exception excep)
            {
                returnStatus = false;
                CatchMessage = excep.Message;
            }
            return returnStatus;
        }
        #endregion

        #region "Method_UpdateRecord"
        /// <summary>
        /// Saves a document record through the document procedure, taking all twelve inputs from
        /// SaveObj. If SaveObj is null, reading its first field throws before the try block and
        /// reaches the caller.
        /// </summary>
        public bool UpdateRecord(string ConfigPath, SaveData SaveObj, ref string ReturnMessage, ref string CatchMessage, ref string newSeq)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[15];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.Char, 5);
            LsarParam[0].Value = SaveObj.property_id;
            LsarParam[1] = new SqlParameter("@doc_seq_no", SqlDbType.Int);
            LsarParam[1].Value = SaveObj.doc_seq_no;
            LsarParam[2] = new SqlParameter("@doc_category_id", SqlDbType.Char, 6);
            LsarParam[2].Value = SaveObj.doc_category_id;
            LsarParam[3] = new SqlParameter("@doc_desc", SqlDbType.NVarChar, 255);
            LsarParam[3].Value = SaveObj.doc_desc;
            LsarParam[4] = new SqlParameter("@doc_file_path", SqlDbType.NVarChar, 255);
            LsarParam[4].Value = SaveObj.doc_file_path;
            LsarParam[5] = new SqlParameter("@portal_flag", SqlDbType.Char, 1);
            LsarParam[5].Value = SaveObj.portal_flag;
            LsarParam[6] = new SqlParameter("@display_seq_no", SqlDbType.Int);
            LsarParam[6].Value = SaveObj.display_seq_no;
            LsarParam[7] = new SqlParameter("@valid_from", SqlDbType.DateTime);
            LsarParam[7].Value = SaveObj.valid_from;
            LsarParam[8] = new SqlParameter("@valid_to", SqlDbType.DateTime);
            LsarParam[8].Value = SaveObj.valid_to;
            LsarParam[9] = new SqlParameter("@freeze_status", SqlDbType.VarChar, 1);
            LsarParam[9].Value = SaveObj.freeze_status;
            LsarParam[10] = new SqlParameter("@mode", SqlDbType.VarChar, 1);
            LsarParam[10].Value = SaveObj.mode;
            LsarParam[11] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10);
            LsarParam[11].Value = SaveObj.user_id;
            LsarParam[12] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            LsarParam[12].Direction = ParameterDirection.Output;
            LsarParam[13] = new SqlParameter("@return_status", SqlDbType.Int);
            LsarParam[13].Direction = ParameterDirection.Output;
            // @new_seq_no returns the sequence number the procedure assigned. It is copied to
            // newSeq only when the status is 1.
            LsarParam[14] = new SqlParameter("@new_seq_no", SqlDbType.Int);
            LsarParam[14].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_documents", LsarParam);
                // Only a status of 1 counts as success. Any other number returns false with the
                // procedure's message.
                if (Convert.ToInt32(LsarParam[13].Value) == 1)
                {
                    LbReturnStatus = true;
                    newSeq = Convert.ToString(LsarParam[14].Value);
                }
                else
                {
                    LbReturnStatus = false;
                }
                // ReturnMessage is filled on both outcomes and carries the procedure's reason for
                // a rejected save. A NULL output becomes an empty string.
                ReturnMessage = Convert.ToString(LsarParam[12].Value);
            }
            catch (Exception excep)
            {
                LbReturnStatus = false;
                CatchMessage = excep.Message;
            }
            return LbReturnStatus;
        }
        #endregion
    }
}
