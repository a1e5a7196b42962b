/*
 * Loads a club member's package data through stored procedures into a DataSet and keeps the
 * member's identifiers between calls. LoadRecordOnLoad looks the member up by PROFILE_ID and
 * property id and fills NAME, MEMBER_ID and MEMID. FetchBrwList sends the current MEMBER_ID and
 * USER_ID to fetch the package tables. Both methods report exceptions by returning false and
 * putting the exception text in CatchMessage.
 */
using System;
using System.Linq;
using WebClub.DAL;
using System.Data;
using System.Data.SqlClient;


namespace WebClub.CORE.Members
{
    public class MemPackageLink
    {
        /// <summary>
        /// Backs MEMBER_ID; LoadRecordOnLoad stores the id here wrapped for display, so member_id
        /// "A12 " becomes " (A12)".
        /// </summary>
        private String LsMemId = String.Empty;
        private String LsMemName = String.Empty;
        /// <summary>
        /// Backs MEMID, which holds the same id trimmed but without the parentheses.
        /// </summary>
        private String LsMemberId = String.Empty;
        private String LsUser_Id = String.Empty;
        private Int32 LiProfileId;

        public MemPackageLink()
        { }

        public String MEMBER_ID
        {
            get { return LsMemId; }
            set { LsMemId = value; }
        }

        public String NAME
        {
            get { return LsMemName; }
            set { LsMemName = value; }
        }
        public String MEMID
        {
            get { return LsMemberId; }
            set { LsMemberId = value; }
        }

        public Int32 PROFILE_ID
        {
            get { return LiProfileId; }
            set { LiProfileId = value; }
        }

        public String USER_ID
        {
            get { return LsUser_Id; }
            set { LsUser_Id = value; }
        }

        /// <summary>
        /// Runs clb_member_fetchMemberPkgdtls and names the first two result tables PkgDtls and
        /// BreakupPkgDtls, so callers can read them by name. ReturnMessage is never assigned.
        /// </summary>
        public Boolean FetchBrwList(String ConfigPath, String LsPropertyId, ref DataSet ds, ref String ReturnMessage, ref String CatchMessage)
        {
            Boolean LbReturnResult = false;

            SqlParameter[] param = new SqlParameter[3];
            // The sizes 20, 5 and 4 set the declared lengths of the NVarChar parameters.
            param[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            param[0].Value = LsMemId;
            param[1] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            param[1].Value = LsPropertyId;
            param[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            param[2].Value = LsUser_Id;
            try
            {
                // The connection string is shared static state: it is read from ConfigPath only
                // while empty, then reused by later calls.
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath); //3.Read Connection String from XML
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchMemberPkgdtls", param);
                //if result is found
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PkgDtls";
                    LbReturnResult = true;
                    ds.Tables[1].TableName = "BreakupPkgDtls";
                    LbReturnResult = true;
                }
                LbReturnResult = true;
            }
            catch (Exception ex)
            {
                LbReturnResult = false;
                CatchMessage = ex.Message;
            }
            return LbReturnResult;
        }

        /// <summary>
        /// Copies the fetched member's name and id into this object's properties and also hands the
        /// DataSet back to the caller.
        /// </summary>
        public Boolean LoadRecordOnLoad(String ConfigPath, String LsPropertyID, ref DataSet ds, ref String CatchMessage)
        {
            Boolean LbReturnResult = false;

            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            param[0].Value = LiProfileId;
            param[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath); //3.Read Connection String from XML
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchMemberPkgOnLoad", param);
                //if result is found
                if (ds.Tables.Count > 0)
                {
                    // Each row overwrites the fields, so the last row's values remain; with no
                    // rows, the fields keep their earlier values.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        LsMemName = Convert.ToString(dr["name"]).Trim();
                        LsMemId = " (" + Convert.ToString(dr["member_id"]).Trim() + ")";
                        LsMemberId = Convert.ToString(dr["member_id"]).Trim();
                    }
                }
                // Returns true once the call completes, even if no tables or rows came back.
                LbReturnResult = true;
            }

            catch (Exception ex)
            {
                LbReturnResult = false;
                CatchMessage = ex.Message;
            }

            return LbReturnResult;
        }
    }
}
