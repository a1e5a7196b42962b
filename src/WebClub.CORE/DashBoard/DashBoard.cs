/*
 * Runs dashboard and trend stored procedures for one property and hands each result back as a
 * DataSet, with the first table usually renamed for the caller. The business date is shared state:
 * FOR_DATE or FetchRecordsOnLoad fills LdForDt, and every Load method after that sends it as
 * @business_date, while the untouched 1 Jan 1900 sentinel is sent as DBNull. So
 * FetchRecordsOnLoad, or setting FOR_DATE, has to come before the Load calls when a specific date
 * is wanted. Each call looks up the connection string via CoreCommon only when
 * CoreCommon.CONNECTION_STRING is empty. Failures are reported as false plus CatchMessage rather
 * than thrown, except in FetchDECML, which falls back to "2".
 */
using System;
using System.Collections.Generic;
using WebClub.DAL;
using System.Data;
using System.Data.SqlClient;
namespace WebClub.CORE.DashBoard
{
    public class DashBoard
    {
        /// <summary>
        /// Sentinel for no chosen business date; the Load methods compare against the same literal
        /// parsed again, so the two match for as long as this field is untouched.
        /// </summary>
        DateTime LdForDt = Convert.ToDateTime("01Jan1900");

        /// <summary>
        /// Menu and user ids are only held for the properties; no procedure call in this class
        /// sends them.
        /// </summary>
        string LsMenuId = string.Empty;
        string LsUserId = string.Empty;
        string LsMemshipType = string.Empty;
        string LsRtrnMsg = string.Empty;
        /// <summary>
        /// Filled from the second result table of FetchRecordsOnLoad and exposed as CONTROL_VALUE.
        /// </summary>
        string control_value = string.Empty;

        public DateTime FOR_DATE
        {
            set
            {
                LdForDt = value;
            }
            get
            {
                return LdForDt;
            }
        }

        public string MENU_ID
        {
            set
            {
                LsMenuId = value;
            }
            get
            {
                return LsMenuId;
            }
        }

        public string USER_ID
        {
            set
            {
                LsUserId = value;
            }
            get
            {
                return LsUserId;
            }
        }
        public string CONTROL_VALUE
        {
            set
            {
                control_value = value;
            }
            get
            {
                return control_value;
            }
        }


        
        /// <summary>
        /// Copies the first row's date_business from table 0 into LdForDt and the first row's
        /// control_value_char from table 1 into control_value. The DataSet is returned without
        /// renaming any table. When the procedure gives no tables, both fields keep their values
        /// and the result is still true.
        /// </summary>
        public Boolean FetchRecordsOnLoad(string ConfigPath, string LsPropertyId, ref DataSet ds,ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyId;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_dashboard_BusinessDtonload", param);

                if (ds.Tables.Count > 0)
                {
                    // LdForDt is overwritten before table 1 is touched, so if the second table or
                    // its row is missing, the method returns false, yet later Load calls already
                    // use the new date.
                    LdForDt = Convert.ToDateTime(ds.Tables[0].Rows[0]["date_business"]);
                    control_value = Convert.ToString(ds.Tables[1].Rows[0]["control_value_char"]);
                }
                // Set outside the table check, so true means only that no exception occurred.
                LbReturn = true;
            }
            catch (Exception e)
            {
                LbReturn = false;
                CatchMessage = e.Message;
            }
            return LbReturn;
        }

        /// <summary>
        /// Sends the property, the business date, an optional source of up to 16 characters and a
        /// one-character DownloadType. Returns true only when at least one table comes back, naming
        /// the first "NonSubs"; success is judged by the table count alone.
        /// </summary>
        public Boolean LoadNonSubsRev(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage,string DownloadType ,string source = "")
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[6];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            // Example: on a fresh instance LdForDt still holds 1 Jan 1900, so @business_date goes
            // as DBNull; after FetchRecordsOnLoad has stored the business date, that date is sent
            // instead.
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            param[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[2].Direction = ParameterDirection.Output;

            param[3] = new SqlParameter("@return_status", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;

            // Sent even when the caller passes no source, using the parameter's default.
            param[4] = new SqlParameter("@source", SqlDbType.NVarChar, 16);
            param[4].Value = source;

            param[5] = new SqlParameter("@download_type", SqlDbType.Char, 1);
            param[5].Value = DownloadType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_rpt_nonsubsRevenue", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "NonSubs";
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

        public Boolean LoadMemVisit(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage,string DownloadType)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[5];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            param[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[2].Direction = ParameterDirection.Output;

            param[3] = new SqlParameter("@return_status", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;

            param[4] = new SqlParameter("@download_type", SqlDbType.Char, 1);
            param[4].Value = DownloadType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_rpt_MemVisit", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Visit";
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

        /// <summary>
        /// Same parameter shape as LoadMemVisit, run against clb_rpt_subsRevenue, with the first
        /// table named "Subs".
        /// </summary>
        public Boolean LoadSubsRev(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage,string DownloadType)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[5];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            param[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[2].Direction = ParameterDirection.Output;

            param[3] = new SqlParameter("@return_status", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;

            param[4] = new SqlParameter("@download_type", SqlDbType.Char, 1);
            param[4].Value = DownloadType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_rpt_subsRevenue", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Subs";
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


        /// <summary>
        /// Takes no DownloadType and sends only the property, the business date and the two output
        /// slots; the first table becomes "AppStatus".
        /// </summary>
        public Boolean LoadAppStatus(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[4];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            param[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[2].Direction = ParameterDirection.Output;

            param[3] = new SqlParameter("@return_status", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_rpt_ApplicationStatus", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AppStatus";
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

        public Boolean LoadMemStatus(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage,string DownloadType)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[6];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            param[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[2].Direction = ParameterDirection.Output;

            param[3] = new SqlParameter("@return_status", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;

            param[4] = new SqlParameter("@detail", SqlDbType.Char, 1);
            param[4].Value = "N";

             param[5] = new SqlParameter("@download_type", SqlDbType.Char, 1);
            param[5].Value = DownloadType;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_dashboard_MemStatus", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemStatus";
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
      

        /// <summary>
        /// Same parameter shape as LoadAppStatus, run against clb_DashBoard_MemAppCount; the first
        /// table becomes "AppMemCount".
        /// </summary>
        public Boolean LoadAppMemCount(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[4];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            param[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            param[2].Direction = ParameterDirection.Output;

            param[3] = new SqlParameter("@return_status", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_DashBoard_MemAppCount", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "AppMemCount";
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

        /// <summary>
        /// Sends only the property and the business date, with no output parameters, so success
        /// means only that at least one table came back; that table is renamed "RevColl".
        /// </summary>
        public Boolean LoadRevColl(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[2];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_trends_RevCollection", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "RevColl";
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

        /// <summary>
        /// Same two-parameter shape and date rule as LoadRevColl, run against
        /// clb_trends_MemberVisit; the first table is renamed "Trendsvisit".
        /// </summary>
        public Boolean LoadTrendsVisit(string ConfigPath, string LsPropertyID, ref DataSet ds,ref string CatchMessage)
        {
            Boolean LbReturn = false;
            SqlParameter[] param = new SqlParameter[2];

            param[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            param[0].Value = LsPropertyID;

            param[1] = new SqlParameter("@business_date", SqlDbType.DateTime);
            if (LdForDt == Convert.ToDateTime("01Jan1900"))
            {
                param[1].Value = DBNull.Value;
            }
            else
            {
                param[1].Value = LdForDt;
            }

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_trends_MemberVisit", param);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Trendsvisit";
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
        public string FetchDECML(string ConfigPath, string LsPropertyID)
        {
            string decml = "2";

            List<SqlParameter> param = new List<SqlParameter>();
            SqlParameter par;

            par = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            par.Value = LsPropertyID;
            param.Add(par);

            par = new SqlParameter("@control_code", SqlDbType.NVarChar, 32);
            par.Value = "DECML";
            param.Add(par);

            // After this line par points at the output parameter, and the read after execution
            // depends on it being the last one assigned; assigning another parameter to par
            // afterwards would change which value is returned.
            par = new SqlParameter("@control_value_int", System.Data.SqlDbType.Int);
            par.Direction = ParameterDirection.Output;
            param.Add(par);

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                int i = DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_common_parameter", param.ToArray());
                // Turns the output integer into text, so an output of 3 comes back as "3".
                decml = par.Value.ToString();
            }
            catch (Exception)
            {
            }

            return decml;
        }
    }
}
