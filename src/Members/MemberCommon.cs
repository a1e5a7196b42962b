/*
 * Fetches a member's enquiry data and predicts the next dependent ID through stored procedures.
 * Before each call it loads the shared CoreCommon connection string if that is still empty.
 * GetMemberEnquiry takes the member and department keys from the instance members LsMemID and
 * LsDeptcode, names the six result tables, and copies the first member row back into instance
 * members. FetchDependentID_Expected returns its results through ref parameters. Both return false
 * when an exception is caught and pass the exception message on to the caller.
 */
using System;
using System.Data;
using System.Web;
using WebClub.DAL;
using System.Data.SqlClient;

namespace WebClub.CORE.Members
{
	public partial class MemberCommon
	{
        /// <summary>
        /// Returns true when the procedure ran, even if no member row came back, in which case the
        /// instance members keep their earlier values. The parameter values are trimmed before the
        /// try block, so a null LsMemID, LsDeptcode or LsPropertyID throws out of the method
        /// instead of returning false.
        /// </summary>
        public bool GetMemberEnquiry(string ConfigPath, string LsPropertyID, ref DataSet ds,
           ref string CatchMessage)
        {

            bool p = false;

            bool CONNECTIONSTRING_FLAG = true;

            SqlParameter[] SqlPrm = new SqlParameter[3];
            SqlPrm[0] = new SqlParameter("@member_id", System.Data.SqlDbType.NVarChar, 20);
            SqlPrm[0].Value = LsMemID.Trim();

            SqlPrm[1] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar, 5);
            SqlPrm[1].Value = LsPropertyID.Trim();

            SqlPrm[2] = new SqlParameter("@dept_code", System.Data.SqlDbType.NChar, 2);
            SqlPrm[2].Value = LsDeptcode.Trim();

            try
            {
                if (CONNECTIONSTRING_FLAG == true)
                {
                    // The connection string is loaded only once and then reused by later calls. An
                    // empty ConfigPath falls back to the web application's physical path, which
                    // needs a live HttpContext.
                    if (CoreCommon.CONNECTION_STRING == String.Empty)
                    {
                        if (ConfigPath.Trim() != String.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        else
                        {
                            CoreCommon.GetConnectionString(HttpContext.Current.Request.PhysicalApplicationPath);
                        }
                    }

                    ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_memberenquiry", SqlPrm);

                    // Once at least one table comes back, all six are expected. With fewer, the
                    // indexing throws, the catch below handles it, and the method returns false.
                    if (ds.Tables.Count > 0)
                    {

                        ds.Tables[0].TableName = "MemberDetails";
                        ds.Tables[1].TableName = "Discounts";
                        ds.Tables[2].TableName = "RoomRates";
                        ds.Tables[3].TableName = "Dependents";
                        ds.Tables[4].TableName = "Facilities";
                        ds.Tables[5].TableName = "Visits";

                        // Only the first row is used. LsMemID is overwritten with the stored
                        // member_id, so the trimmed lookup key is replaced by the database's own
                        // form of it.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            LsMemID = Convert.ToString(ds.Tables[0].Rows[0]["member_id"]);
                            LsMemName = Convert.ToString(ds.Tables[0].Rows[0]["name"]);
                            Lsaddress_1 = Convert.ToString(ds.Tables[0].Rows[0]["address_1"]);
                            Lsaddress_2 = Convert.ToString(ds.Tables[0].Rows[0]["address_2"]);
                            Lsaddress_3 = Convert.ToString(ds.Tables[0].Rows[0]["address_3"]);
                            LsContactNo = Convert.ToString(ds.Tables[0].Rows[0]["mobile_number"]);
                            LsEmailId = Convert.ToString(ds.Tables[0].Rows[0]["preferred_email_id"]);
                            // A null birthday, anniversary or position_upto becomes
                            // DateTime.MinValue, so callers must treat MinValue as "not set".
                            // member_start, member_end and credit_limit have no such check, and a
                            // null in any of them ends in the catch.
                            LdtDob = ds.Tables[0].Rows[0].IsNull("birthday") ? DateTime.MinValue : Convert.ToDateTime(ds.Tables[0].Rows[0]["birthday"]);
                            LdtDOA = ds.Tables[0].Rows[0].IsNull("anniversary") ? DateTime.MinValue : Convert.ToDateTime(ds.Tables[0].Rows[0]["anniversary"]);
                            LsMemType = Convert.ToString(ds.Tables[0].Rows[0]["membership_type"]);
                            LsMemStatus = Convert.ToString(ds.Tables[0].Rows[0]["member_status_id"]);
                            LdtMemSince = Convert.ToDateTime(ds.Tables[0].Rows[0]["member_start"]);
                            LdtMemUpto = Convert.ToDateTime(ds.Tables[0].Rows[0]["member_end"]);
                            LdblCreditLimit = Convert.ToDouble(ds.Tables[0].Rows[0]["credit_limit"]);
                            LsCreditStatus = Convert.ToString(ds.Tables[0].Rows[0]["credit_status_id"]);
                            LsPostnInClub = Convert.ToString(ds.Tables[0].Rows[0]["position_in_club"]);
                            LdtPositionUpto = ds.Tables[0].Rows[0].IsNull("position_upto") ? DateTime.MinValue : Convert.ToDateTime(ds.Tables[0].Rows[0]["position_upto"]);
                            LsModeOfComm = Convert.ToString(ds.Tables[0].Rows[0]["preferred_comm_mode"]);
                            LsImagePhoto = Convert.ToString(ds.Tables[0].Rows[0]["imgurl"]);
                            LsImageSign = Convert.ToString(ds.Tables[0].Rows[0]["signurl"]);
                            LsChainID = Convert.ToString(ds.Tables[0].Rows[0]["chain_id"]);
                            LsCreditlimitenabled = Convert.ToString(ds.Tables[0].Rows[0]["credit_enabled"]);
                            LsCreditlimitzero = Convert.ToString(ds.Tables[0].Rows[0]["credit_allowed"]);
                            LsCreditsuspended = Convert.ToString(ds.Tables[0].Rows[0]["credit_status"]);
                            LsMemberRegistered = Convert.ToString(ds.Tables[0].Rows[0]["member_registered"]);
                            LsBday_Flag = Convert.ToString(ds.Tables[0].Rows[0]["birthday_flag"]);
                            LsAday_Flag = Convert.ToString(ds.Tables[0].Rows[0]["annivrsry_flag"]);
                            Lscreditar_id = Convert.ToString(ds.Tables[0].Rows[0]["creditar_id"]);
                        }
                    }

                    // The response fields are cleared only on success, so an earlier "ERR" result
                    // does not carry over into a later successful call.
                    LsResponseCode = string.Empty;
                    LsResponseMessage = string.Empty;

                    p = true;

                }
                else
                {
                    p = false;
                }
            }
            catch (Exception Excep)
            {
                p = false;

                p = false;
                // Where the error goes depends on the source. For "CLUB" the text is placed in
                // CatchMessage. For any other source, LsResponseCode is set to "ERR" and the text
                // goes to LsResponseMessage.
                if (LsSourceID != "CLUB")
                {
                    LsResponseCode = "ERR";
                    LsResponseMessage = Excep.Message;
                }
                else
                {
                    CatchMessage = Excep.Message;
                }
            }
            return p;
        }

        /// <summary>
        /// Returns true when the procedure ran without an exception. expected_dependent_id is
        /// filled only when a matching result row exists, so the caller must check it as well as
        /// the return value.
        /// </summary>
        public bool FetchDependentID_Expected(string ConfigPath,int LiProfileID, string LsRelationType, string LsPropertyID, ref string expected_dependent_id, ref string CatchMessage)
        {
            bool p = false;
            SqlParameter[] SqlPrm = new SqlParameter[6];

            // These three parameters are declared as outputs, but their values are never read
            // after the call. The results are taken from the first result table instead.
            SqlPrm[0] = new SqlParameter("@expected_dependent_id", System.Data.SqlDbType.NVarChar, 20);
            SqlPrm[0].Direction = System.Data.ParameterDirection.Output;

            SqlPrm[1] = new SqlParameter("@relation_type", System.Data.SqlDbType.Char, 4);
            SqlPrm[1].Value = LsRelationType;

            SqlPrm[2] = new SqlParameter("@primary_profile_id", System.Data.SqlDbType.Int);
            SqlPrm[2].Value = Convert.ToInt32(LiProfileID);

            SqlPrm[3] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar, 5);
            SqlPrm[3].Value = LsPropertyID;

            SqlPrm[4] = new SqlParameter("@error_code", System.Data.SqlDbType.NVarChar, 5);
            SqlPrm[4].Direction = System.Data.ParameterDirection.Output;

            SqlPrm[5] = new SqlParameter("@return_status", System.Data.SqlDbType.Int);
            SqlPrm[5].Direction = System.Data.ParameterDirection.Output;

            try
            {
                // Unlike GetMemberEnquiry, an empty ConfigPath is passed on as is, with no
                // fallback to the application path.
                if (CoreCommon.CONNECTION_STRING == String.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataSet TmpDs = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_generate_dependent_id", SqlPrm);

                // All four conditions must hold before the row is read. If no table, no row or no
                // expected_dependent_id column comes back, both ref values stay unchanged and the
                // method still returns true.
                if (TmpDs.Tables.Count > 0 && TmpDs.Tables[0].Rows != null && TmpDs.Tables[0].Rows.Count > 0 && TmpDs.Tables[0].Columns.Contains("expected_dependent_id"))
                {
                    expected_dependent_id = Convert.ToString(TmpDs.Tables[0].Rows[0]["expected_dependent_id"]);
                    // On success, CatchMessage carries the procedure's error_code column, not an
                    // exception text. Callers should therefore inspect it even when the method
                    // returns true.
                    CatchMessage = Convert.ToString(TmpDs.Tables[0].Rows[0]["error_code"]);
                }

                p = true;
            }
            catch (Exception Excep)
            {
                p = false;
                CatchMessage = Excep.Message;
            }

            return p;
        }
    }
}
