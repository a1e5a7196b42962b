/*
 * Runs the stored procedure clb_login_fetchlicenseinfo through DataHelper. It returns the
 * procedure's result sets in ds and its output licence type. Any exception is caught and reported
 * as false, with the message in CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Login
{
    public class Login
    {
        /// <summary>
        /// Fetches the property's licence information (table 0: property_name, property_city, product_id,
        /// chain_id, property_id) and its licence type.
        /// </summary>
        public bool CheckLicenseInfo(string ConfigPath, string LsPropertyID, ref DataSet ds, string LsUserID, ref string LsLicenceType, ref string CatchMessage)
        {
            bool LbReturn = false;
            SqlParameter[] LarrParams = new SqlParameter[3];
            try
            {
                // The connection string is read once per process; once it is set, ConfigPath is
                // ignored.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                LarrParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                LarrParams[0].Value = LsPropertyID;
                LarrParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 20);
                LarrParams[1].Value = LsUserID;
                LarrParams[2] = new SqlParameter("@licence_type", SqlDbType.NVarChar, 5);
                LarrParams[2].Direction = ParameterDirection.Output;
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_login_fetchlicenseinfo", LarrParams);
                // The output value can be read here because DataHelper attaches this same
                // parameter object to its command. A NULL output gives "".
                LsLicenceType = Convert.ToString(LarrParams[2].Value).Trim();
                LbReturn = true;
            }
            catch (Exception ex)
            {
                // On failure ds keeps whatever it held before the call.
                CatchMessage = ex.Message;
                LbReturn = false;
            }
            return LbReturn;
        }
    }
}
