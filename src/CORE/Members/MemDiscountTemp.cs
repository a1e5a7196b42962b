/*
 * Holds a member's identifiers, name, package id and profile id, and loads discount details for
 * the package in PKGID. FetchBrwList sends PKGID and a property id to a stored procedure and
 * returns its result sets through the ref DataSet, so PKGID must be set before the call. The
 * outcome is a bool, and any exception text goes to CatchMessage.
 */
using WebClub.DAL;
using System.Data;
using System.Data.SqlClient;
using System;

namespace WebClub.CORE.Members
{
    public class MemDiscountTemp
    {
        /// <summary>
        /// MEMBER_ID and MEMID are backed by separate fields (LsMemId and LsMemberId), so setting
        /// one does not change the other.
        /// </summary>
        private string LsMemId = string.Empty;
        private string LsMemName = string.Empty;
        private string LsMemberId = string.Empty;
        private string LsPkgId = string.Empty;
        private int LiProfileId=0;

        public MemDiscountTemp()
        { }

        public string MEMBER_ID
        {
            get { return LsMemId; }
            set { LsMemId = value; }
        }

        public string NAME
        {
            get { return LsMemName; }
            set { LsMemName = value; }
        }

        public string MEMID
        {
            get { return LsMemberId; }
            set { LsMemberId = value; }
        }

        public string PKGID
        {
            get { return LsPkgId; }
            set { this.LsPkgId = value; }
        }

        public int PROFILE_ID
        {
            get { return LiProfileId; }
            set { this.LiProfileId = value; }
        }

        public bool FetchBrwList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] SqlParam = new SqlParameter[2];
            SqlParam[0] = new SqlParameter("@packg_id", SqlDbType.NVarChar, 4); SqlParam[0].Value = LsPkgId;
            SqlParam[1] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5); SqlParam[1].Value = LsPropertyId;
            
            try
            {
                // The shared connection string is loaded from ConfigPath only while it is empty,
                // and later calls reuse the loaded value.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                { CoreCommon.GetConnectionString(ConfigPath); }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchdiscountdtls", SqlParam);
                // The renaming needs at least two result sets, because with fewer Tables[1] throws
                // and the catch returns false with the message. A reply with no tables still
                // returns true.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PkgDtls";
                    LbRetVal = true;
                    ds.Tables[1].TableName = "BreakupPkgDtls";
                    LbRetVal = true;
                }
                LbRetVal = true;
            }
            catch (Exception ex)
            {
                LbRetVal = false;
                CatchMessage = ex.Message;
            }
            return LbRetVal;
        }
    }
}
