/*
 * Records one web-service interface call as a row in the database and keeps oversized SOAP
 * payloads on disk. Callers fill the public properties and then call SaveInterfaceLog, which
 * passes them to the SaveInterfaceLog stored procedure and reads back a status and log id.
 * Afterwards, whatever happened with the database, request or response SOAP longer than 43000
 * characters is appended to text files under a SOAPFiles folder beneath the given path.
 * NewWSCallId gives a time-based string that can be used as request_callid.
 */
using System;

using System.Data;
using WebClub.DAL;
using System.IO;
using System.Data.SqlClient;

namespace WebClub.CORE
{
    /// <summary>
    /// Each instance holds one log entry, and the properties are read once when SaveInterfaceLog
    /// runs.
    /// </summary>
    public class CoreInterfaceLog
    {
        #region Property

        public DateTime log_date { get; set; }

        /// <summary>
        /// Used as the database property code, sent as nvarchar(5), and as the first part of any
        /// SOAP file name.
        /// </summary>
        public string property_id { get; set; }

        public DateTime business_date { get; set; }

        public string interface_code { get; set; }

        public string service_code { get; set; }

        /// <summary>
        /// Also serves as the file-name key for SOAP files when the stored procedure returns no log
        /// id.
        /// </summary>
        public string request_callid { get; set; }

        public string request_for { get; set; }

        public string process_id { get; set; }

        public string request_uri { get; set; }

        public int response_recordcount { get; set; }

        public string response_status_string { get; set; }

        public string response_error_code { get; set; }

        public string response_error_message { get; set; }

        public int posting_group_id { get; set; }

        public int posting_total_groups { get; set; }

        public DateTime start_at { get; set; }

        public DateTime end_at { get; set; }

        public string status { get; set; }

        public string callby_userid { get; set; }

        /// <summary>
        /// The full text always goes to the database, and a copy is also written to disk when it
        /// exceeds 43000 characters.
        /// </summary>
        public string request_soap { get; set; }

        public string response_soap { get; set; }

        public string special_instruction { get; set; }

        #endregion Property
        #region Method

        /// <summary>
        /// Joins the local time fields from year down to millisecond without zero padding, so the
        /// length varies; hour 9 adds "9" and minute 5 adds "5" rather than "09" and "05".
        /// </summary>
        public string NewWSCallId()
        {
            DateTime dateTime = DateTime.Now;
            return dateTime.Year.ToString()
                + dateTime.Month.ToString()
                + dateTime.Day.ToString()
                + dateTime.Hour.ToString()
                + dateTime.Minute.ToString()
                + dateTime.Second.ToString()
                + dateTime.Millisecond.ToString();
        }

        /// <summary>
        /// Returns true only when the procedure reports return_status 1. Every exception is caught
        /// and turned into false, and the SOAP file step runs in all cases, with its own failures
        /// ignored.
        /// </summary>
        public bool SaveInterfaceLog(string ConfigPath)
        {
            string errMsg = string.Empty;
            string strlogid = string.Empty;
            bool Success = false;
            string Session_id = string.Empty;

            try
            {
                // Slots 0 to 21 hold the input values and slots 22 to 24 the procedure's outputs;
                // the code reads the outputs by those fixed indexes.
                SqlParameter[] commandParameters = new SqlParameter[25];
                commandParameters[0] = new SqlParameter("@log_date", SqlDbType.DateTime);
                commandParameters[0].Value = log_date;
                commandParameters[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                commandParameters[1].Value = property_id;
                commandParameters[2] = new SqlParameter("@business_date", SqlDbType.DateTime);
                commandParameters[2].Value = business_date;
                commandParameters[3] = new SqlParameter("@interface_code", SqlDbType.NChar, 10);
                commandParameters[3].Value = interface_code;
                commandParameters[4] = new SqlParameter("@service_code", SqlDbType.NVarChar, 50);
                commandParameters[4].Value = service_code;
                commandParameters[5] = new SqlParameter("@request_for", SqlDbType.NVarChar, 100);
                commandParameters[5].Value = request_for;
                commandParameters[6] = new SqlParameter("@process_id", SqlDbType.NVarChar, 10);
                commandParameters[6].Value = process_id;
                commandParameters[7] = new SqlParameter("@request_callid", SqlDbType.NVarChar, 100);
                commandParameters[7].Value = request_callid;
                commandParameters[8] = new SqlParameter("@response_recordcount", SqlDbType.Int);
                commandParameters[8].Value = response_recordcount;
                // A size of -1 maps to nvarchar(max), so long status text is sent whole.
                commandParameters[9] = new SqlParameter("@response_status_string", SqlDbType.NVarChar, -1);
                commandParameters[9].Value = response_status_string;
                commandParameters[10] = new SqlParameter("@response_error_code", SqlDbType.NVarChar, 10);
                commandParameters[10].Value = response_error_code;
                commandParameters[11] = new SqlParameter("@response_error_message", SqlDbType.NVarChar, -1);
                commandParameters[11].Value = response_error_message;
                commandParameters[12] = new SqlParameter("@posting_group_id", SqlDbType.Int);
                commandParameters[12].Value = posting_group_id;
                commandParameters[13] = new SqlParameter("@posting_total_groups", SqlDbType.Int);
                commandParameters[13].Value = posting_total_groups;
                commandParameters[14] = new SqlParameter("@start_at", SqlDbType.DateTime);
                commandParameters[14].Value = start_at;
                commandParameters[15] = new SqlParameter("@end_at", SqlDbType.DateTime);
                commandParameters[15].Value = end_at;
                commandParameters[16] = new SqlParameter("@status", SqlDbType.NVarChar, 10);
                commandParameters[16].Value = status;
                commandParameters[17] = new SqlParameter("@request_uri", SqlDbType.NVarChar, -1);
                commandParameters[17].Value = request_uri;
                commandParameters[18] = new SqlParameter("@callby_userid", SqlDbType.NVarChar, 10);
                commandParameters[18].Value = callby_userid;
                commandParameters[19] = new SqlParameter("@request_soap", SqlDbType.NVarChar, -1);
                commandParameters[19].Value = request_soap;
                commandParameters[20] = new SqlParameter("@response_soap", SqlDbType.NVarChar, -1);
                commandParameters[20].Value = response_soap;
                commandParameters[21] = new SqlParameter("@special_instruction", SqlDbType.NVarChar, -1);
                commandParameters[21].Value = special_instruction;

                // The output parameters get their values only after ExecuteNonQuery returns, so
                // they are read after the call.
                commandParameters[22] = new SqlParameter("@return_status", System.Data.SqlDbType.Int);
                commandParameters[22].Direction = ParameterDirection.Output;
                commandParameters[23] = new System.Data.SqlClient.SqlParameter("@error_code", System.Data.SqlDbType.NVarChar, 100);
                commandParameters[23].Direction = ParameterDirection.Output;
                commandParameters[24] = new SqlParameter("@log_id", System.Data.SqlDbType.NVarChar, 100);
                commandParameters[24].Direction = ParameterDirection.Output;

                try
                {
                    // The shared connection string is loaded from the config path only on first
                    // use while it is still empty.
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                        CoreCommon.GetConnectionString(ConfigPath);

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING,
                                                  CommandType.StoredProcedure,
                                                  "SaveInterfaceLog", commandParameters);

                    // Convert.ToInt32 turns a DBNull output into an exception, which the inner
                    // catch turns into false.
                    int return_status = Convert.ToInt32(commandParameters[22].Value);
                    string error_code = Convert.ToString(commandParameters[23].Value);
                    if (return_status == 1)
                    {
                        Success = true;
                        // Kept so the SOAP file names can use the database log id.
                        strlogid = Convert.ToString(commandParameters[24].Value);
                    }
                    else
                        Success = false;

                }
                catch (Exception ex)
                {
                    // The message is kept in errMsg but not returned, so callers see only false.
                    Success = false;
                    errMsg = ex.Message;
                }
            }
            catch (Exception ex)
            {
                Success = false;
                errMsg = ex.Message;
            }
            finally
            {
                // Runs after success or failure, so large SOAP bodies reach disk even when the
                // database insert fails.
                try
                {
                    Session_id = string.Empty;
                    string content = string.Empty;

                    // For a config path "C:/app" the files go to "C:/app/SOAPFiles", which is
                    // created if missing.
                    string savePath = ConfigPath + "/SOAPFiles";
                    string subKey = string.Empty;

                    if (!Directory.Exists(savePath))
                    {
                        Directory.CreateDirectory(savePath);
                    }

                    // Without a log id from the procedure, the call id keeps the file names tied
                    // to the request.
                    if (strlogid == "")
                        strlogid = this.request_callid;

                    //Save Request XML 
                    if (Convert.ToString((object)this.request_soap).Length > 43000)
                    {
                        // Convert.ToString on a null object gives an empty string, so a null
                        // request is skipped. For property "P1" and log id "77" the file is
                        // "P1_77_RQ.txt", opened in append mode, so repeated saves with the same
                        // key add to one file.
                        content = this.property_id + "_" + strlogid + "_RQ.txt";
                        using (StreamWriter outputFile = new StreamWriter(savePath + "/" + content, true))
                        {
                            outputFile.WriteLine(this.request_soap);
                        }
                    }

                    //Save Response XML 
                    if (Convert.ToString((object)this.response_soap).Length > 43000)
                    {
                        // Same rule as the request, written to "…_RS.txt", so request and response
                        // for one call share a prefix.
                        content = this.property_id + "_" + strlogid + "_RS.txt";
                        using (StreamWriter outputFile = new StreamWriter(savePath + "/" + content, true))
                        {
                            outputFile.WriteLine(this.response_soap);
                        }
                    }
                }
                catch
                {
                }

            }
            // Only the success flag leaves the method, and the log id and error text stay local.
            return Success;
        }

        #endregion Method
    }
}
