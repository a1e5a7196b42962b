/*
 * Data access for dashboard entries. Two read methods fill a DataSet from a stored procedure and
 * rename its result sets by position. One save method sends a full entry and reads back a status,
 * a message and a display order. Every method follows the same steps: build SqlParameters, make
 * sure the shared CoreCommon connection string is set, call DataHelper, and catch any exception
 * into CatchMessage. Results reach the caller through ref parameters, while the bool return says
 * whether the call succeeded.
 */
using System;
using System.Data; 
using System.Data.SqlClient;
using WebClub.DAL;


namespace WebClub.CORE.Settings
{
    public class Dashboard
    {
        #region "Method_FetchDashboardInfo"
        /// <summary>
        /// Loads the dropdown lists for the dashboard screen. Success needs at least three result
        /// sets, named Display_type, Sequence_id and DashboardDlgDropdown in that order. A reply
        /// with only one or two sets throws while renaming and is reported through the catch block
        /// as false.
        /// </summary>
        public bool FetchDashboardInfo(string ConfigPath, string LsPropertyID, string LsUserID, string LsDisplayType, string LsSeqId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[3];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LsPropertyID;
            LsarParam[1] = new SqlParameter("@display_type", SqlDbType.NVarChar, 1);
            LsarParam[1].Value = LsDisplayType;
            LsarParam[2] = new SqlParameter("@sequence_id", SqlDbType.NVarChar, 4);
            LsarParam[2].Value = LsSeqId;
            try
            {
                // The connection string is taken from ConfigPath only if no earlier call has
                // filled the shared CoreCommon value.
                if(CoreCommon.CONNECTION_STRING==string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_dashboard_dropdown", LsarParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Display_type";
                    ds.Tables[1].TableName = "Sequence_id";
                    ds.Tables[2].TableName = "DashboardDlgDropdown";
                    LbReturnStatus = true;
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

        #region "Method_SearchDashboardInfo"
        /// <summary>
        /// Runs a search and returns the matching rows together with three tables named as in
        /// FetchDashboardInfo, so one call can refresh both the grid and the lists. Four result
        /// sets are expected: the search rows first, then the three lists in the same order as
        /// FetchDashboardInfo. Fewer than four but at least one set makes the renaming throw, and
        /// the method returns false.
        /// </summary>
        public bool SearchDashboardInfo(string ConfigPath, string LsPropertyID, string LsUserID, string LsDisplayType, string LsDisplayOrder, string LsSequenceId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[5];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LsPropertyID;
            LsarParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            LsarParam[1].Value = LsUserID;
            // Sequence id and display order are passed as text of up to twenty characters, unlike
            // the four-character sequence id in FetchDashboardInfo.
            LsarParam[2] = new SqlParameter("@sequence_id", SqlDbType.NVarChar, 20);
            LsarParam[2].Value = LsSequenceId;
            LsarParam[3] = new SqlParameter("@display_type", SqlDbType.NVarChar, 1);
            LsarParam[3].Value = LsDisplayType;
            LsarParam[4] = new SqlParameter("@display_order", SqlDbType.NVarChar, 20);
            LsarParam[4].Value = LsDisplayOrder;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_dashboard_search_data", LsarParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Dashboard_info";
                    ds.Tables[1].TableName = "Display_type";
                    ds.Tables[2].TableName = "Sequence_id";
                    ds.Tables[3].TableName = "DashboardDlgDropdown";
                    LbReturnStatus = true;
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
        /// LArrRecords must hold at least fourteen entries, in this order: property, user, menu,
        /// seq_no, display type, sequence id, banner, display order, from date, to date, created
        /// by, modified by, frozen by, mode. All values stay strings. The Int and DateTime
        /// parameters convert them when the command runs inside the try block, so a value that
        /// cannot be converted ends as false with the error in CatchMessage.
        /// </summary>
        public bool SaveRecord(string ConfigPath, string[] LArrRecords, ref string ReturnMessage, ref string CatchMessage, ref string ReturnDisplayOrder)
        {
            bool LbReturnStatus = false;
            SqlParameter[] LsarParam = new SqlParameter[17];
            LsarParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            LsarParam[0].Value = LArrRecords[0];
            LsarParam[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6);
            LsarParam[1].Value = LArrRecords[1];
            LsarParam[2] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            LsarParam[2].Value = LArrRecords[2];
            LsarParam[3] = new SqlParameter("@seq_no", SqlDbType.Int);
            LsarParam[3].Value = LArrRecords[3];
            LsarParam[4] = new SqlParameter("@display_type", SqlDbType.Char, 1);
            LsarParam[4].Value = LArrRecords[4];
            LsarParam[5] = new SqlParameter("@sequence_id", SqlDbType.Char, 10);
            LsarParam[5].Value = LArrRecords[5];
            LsarParam[6] = new SqlParameter("@banner", SqlDbType.NVarChar, 255);
            LsarParam[6].Value = LArrRecords[6];
            LsarParam[7] = new SqlParameter("@display_order", SqlDbType.Int);
            LsarParam[7].Value = LArrRecords[7];
            LsarParam[8] = new SqlParameter("@from_date", SqlDbType.DateTime);
            LsarParam[8].Value = LArrRecords[8];
            LsarParam[9] = new SqlParameter("@to_date", SqlDbType.DateTime);
            LsarParam[9].Value = LArrRecords[9];
            LsarParam[10] = new SqlParameter("@created_by", SqlDbType.NVarChar, 100);
            LsarParam[10].Value = LArrRecords[10];
            LsarParam[11] = new SqlParameter("@modified_by", SqlDbType.NVarChar, 100);
            LsarParam[11].Value = LArrRecords[11];
            LsarParam[12] = new SqlParameter("@frozen_by", SqlDbType.NVarChar, 100);
            LsarParam[12].Value = LArrRecords[12];
            LsarParam[13] = new SqlParameter("@mode", SqlDbType.NChar, 1);
            LsarParam[13].Value = LArrRecords[13];
            LsarParam[14] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255);
            LsarParam[14].Direction = ParameterDirection.Output;
            LsarParam[15] = new SqlParameter("@return_status", SqlDbType.Int);
            LsarParam[15].Direction = ParameterDirection.Output;
            // The procedure returns the display order it assigned here. It is copied to
            // ReturnDisplayOrder only when @return_status is 1; otherwise ReturnDisplayOrder keeps
            // the caller's value.
            LsarParam[16] = new SqlParameter("@return_display_order", SqlDbType.Int);
            LsarParam[16].Direction = ParameterDirection.Output;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_saveDashboard_details", LsarParam);
                // Status 1 is the only success value. ReturnMessage is filled from @error_code in
                // both branches, and a NULL output becomes an empty string.
                if (Convert.ToInt32(LsarParam[15].Value) == 1)
                {
                    LbReturnStatus = true;
                    ReturnDisplayOrder = Convert.ToString(LsarParam[16].Value);
                }
                else
                {
                    LbReturnStatus = false;
                }
                ReturnMessage = Convert.ToString(LsarParam[14].Value);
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
