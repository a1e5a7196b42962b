/*
 * Records one call to an external service, with its URL, method, request, response and their
 * times, and writes it through the clb_save_external_services_log stored procedure. Callers set
 * the properties and then call Save, which loads the shared connection string on first use.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;


namespace WebClub.CORE.Utility
{
    public class ExternalServicesLog
    {
              
        #region Properties
        public string PropertyId { get; set; }
        public string ServiceType{ get; set; }
        public string SerivceUrl { get; set; }
        public string MethodName { get; set; }

        public string RequestSend { get; set; }
        public DateTime RequestSendDate { get; set; }

        public string ResponseReceived { get; set; }
        public DateTime ResponseReceivedDate { get; set; }
                      
        #endregion

        #region Methods

        /// <summary>
        /// Returns true once the procedure has run. On any exception it returns false with the
        /// message in errorMessage, which is left untouched on success. A date that is never set
        /// stays DateTime.MinValue, below SQL Server datetime's 1753 lower bound, so the call
        /// fails.
        /// </summary>
        public bool Save(string configPath, ref string errorMessage)
        {
            bool status = false;
            try
            {   
                // Size -1 maps these text parameters to nvarchar(max). A null property leaves
                // Value null, which SqlClient treats as an omitted parameter rather than DBNull.
                SqlParameter[] parms = new SqlParameter[]{  
                        new SqlParameter("@property_id",  SqlDbType.NChar, 5){Value =this.PropertyId},
                        new SqlParameter("@service_type",  SqlDbType.NVarChar, 255){Value =this.ServiceType},        
                        new SqlParameter("@serivce_url",  SqlDbType.NVarChar, -1){Value =this.SerivceUrl},
                        new SqlParameter("@method_name",  SqlDbType.NVarChar, 255){Value =this.MethodName},
                        new SqlParameter("@request_send",  SqlDbType.NVarChar, -1){Value =this.RequestSend},
                        new SqlParameter("@request_send_date",  SqlDbType.DateTime){Value =this.RequestSendDate},
                        new SqlParameter("@response_received",  SqlDbType.NVarChar, -1){Value =this.ResponseReceived},
                        new SqlParameter("@response_received_date",  SqlDbType.DateTime){Value =this.ResponseReceivedDate}
                    };

                // The connection string is read from configPath only while the shared CoreCommon
                // value is empty. Later calls reuse it and ignore their configPath.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(configPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_external_services_log", parms); 
                
                
                status = true;
            }
            catch (Exception ex)
            {
                status = false;
                errorMessage = ex.Message;
            }
            return status;
        }
        #endregion
        
    }
}
