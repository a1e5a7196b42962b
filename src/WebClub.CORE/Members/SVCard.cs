/*
 * Fetches the charge code and payment method set for stored-value card payments for one property
 * and member by running a stored procedure. The shared connection string is loaded from the config
 * path first if it is still empty. The first result row then fills the two ref outputs. Errors
 * come back as false plus CatchMessage, not as exceptions.
 */
using System;
using System.Data;

using WebClub.DAL;
using System.Data.SqlClient;

namespace WebClub.CORE.Members
{
    public class SVCard
    {
        // SV Card PM - Charge Code
        public bool GetSVCardPMChargeCode(string ConfigPath, string LsmemberId, string LsPropertyID, ref string LsSVCardPMChargeCode, ref string LsSVCardthod, ref string CatchMessage)
        {
            bool LbReturnCase = false;

            DataSet LdsMemberPointsExpDetails = new DataSet();
            SqlParameter[] LObjSqlParameter = new SqlParameter[2];

            // The property id goes as a 5-character NChar and the member id as an 8-character
            // VarChar.
            LObjSqlParameter[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            LObjSqlParameter[0].Value = LsPropertyID;

            LObjSqlParameter[1] = new SqlParameter("@member_id", SqlDbType.VarChar, 8);
            LObjSqlParameter[1].Value = LsmemberId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                string LsQuery = CoreCommon.CONNECTION_STRING;
                string LsProcedureName = "clb_fetch_svcardpm_chargecode";

                LdsMemberPointsExpDetails = WebClub.DAL.DataHelper.ExecuteDataset(LsQuery, LsProcedureName, LObjSqlParameter);                

                // Only row 0 is read, so an empty table throws here, and the catch returns false
                // with that message.
                if (LdsMemberPointsExpDetails.Tables.Count > 0 && LdsMemberPointsExpDetails.Tables[0] != null)
                {
                    LsSVCardPMChargeCode = LdsMemberPointsExpDetails.Tables[0].Rows[0]["charge_code"].ToString();
                    LsSVCardthod = LdsMemberPointsExpDetails.Tables[0].Rows[0]["payment_method"].ToString();
                    LbReturnCase = true;
                }
            }
            catch (Exception LobjException)
            {
                LbReturnCase = false;
                CatchMessage = LobjException.Message;
            }
            return LbReturnCase;
        }
    }
}
