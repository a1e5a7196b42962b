/*
 * Wraps two calendar stored procedures for one property. Callers set RECORD_ID and CALENDAR_FOR,
 * then YEAR for FetchDates or DATE and USER_ID for RemoveDates, and each method copies those
 * fields into SQL parameters at call time. Both methods first call CoreCommon.GetConnectionString
 * with the given config path when CoreCommon.CONNECTION_STRING is empty, then run the procedure
 * through DataHelper. Neither throws: a failure comes back as false with the exception text in
 * CatchMessage.
 */
using System;
using WebClub.DAL;
using System.Data;
using System.Data.SqlClient;

namespace WebClub.CORE.Calendar
{
    public class YearlyCalendar
    {
        /// <summary>
        /// Only SEASON has an explicit value, so FACILITY is 2; CALENDAR_FOR itself takes a plain
        /// int.
        /// </summary>
        public enum Calendar { SEASON = 1, FACILITY };

        private string LsRecordID = string.Empty;
        private int LiCalFor;
        private int LiYear;
        private DateTime LdtDate = DateTime.Today;
        private string LsUserID = string.Empty;

        public string RECORD_ID
        {
            set
            {
                LsRecordID = value;
            }
            get
            {
                return LsRecordID;
            }
        }

        public int CALENDAR_FOR
        {
            set
            {
                LiCalFor = value;
            }
            get
            {
                return LiCalFor;
            }
        }

        public int YEAR
        {
            set
            {
                LiYear = value;
            }
            get
            {
                return LiYear;
            }
        }

        public DateTime DATE
        {
            set
            {
                LdtDate = value;
            }
            get
            {
                return LdtDate;
            }
        }

        public string USER_ID
        {
            set
            {
                LsUserID = value;
            }
            get
            {
                return LsUserID;
            }
        }

        /// <summary>
        /// Returns true only when the procedure yields at least one table; the first table is
        /// renamed "Dates" so callers can find it by name, and any further tables keep their own
        /// names. The parameters go through DataHelper's object-array overload, with no command
        /// type given here.
        /// </summary>
        public Boolean FetchDates(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[4];

            param[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@record_id", SqlDbType.NChar, 4);
            param[1].Value = LsRecordID;

            param[2] = new SqlParameter("@year", SqlDbType.Int);
            param[2].Value = LiYear;

            param[3] = new SqlParameter("@fetch_for", SqlDbType.Int);
            param[3].Value = LiCalFor;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_calendar_fetchdates", (object[])param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Dates";
                    LbReturn = true;
                }
                else
                {
                    LbReturn = false;
                }
            }
            catch (Exception e)
            {
                LbReturn = false;
                CatchMessage = e.Message;
            }
            return LbReturn;
        }

        public Boolean RemoveDates(string ConfigPath, string LsPropertyID,ref string ReturnMessage ,ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[7];

            param[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@record_id", SqlDbType.NChar, 4);
            param[1].Value = LsRecordID;

            param[2] = new SqlParameter("@date", SqlDbType.DateTime);
            param[2].Value = LdtDate;

            param[3] = new SqlParameter("@removal_for", SqlDbType.Int);
            param[3].Value = LiCalFor;

            param[4] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
            param[4].Value = LsUserID;
            

            param[5] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10);
            param[5].Direction = ParameterDirection.Output;

            param[6] = new SqlParameter("@return_status", SqlDbType.Int);
            param[6].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                int i = DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_calendar_removedates", param);

                // The status is converted before the message is copied, so if that conversion
                // throws (for example on a DBNull output), ReturnMessage keeps its incoming value
                // and CatchMessage gets the error.
                int liRetStatus = Convert.ToInt32(param[6].Value);
                ReturnMessage = Convert.ToString(param[5].Value);

                if (liRetStatus == 1)
                {
                    LbReturn = true;
                }
                else
                {
                    LbReturn = false;
                }
            }
            catch (Exception e)
            {
                LbReturn = false;
                CatchMessage = e.Message;
            }
            return LbReturn;
        }
    }
}
