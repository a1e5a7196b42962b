/*
 * Reads card data for a property from the database and records card print status for a list of
 * members. LoadCardData runs a stored procedure and names its first result table.
 * SaveCardPrintStatus first turns the members' rows into an XML string held in the LsXMLCarddata
 * field. It then passes that XML to a saving procedure and reads its output status and message.
 * Results come back as a bool, with errors reported through ref string arguments rather than
 * thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Others
{
    public class ExportCardData
    {
        #region Global Variable
        /// <summary>
        /// Set by GenerateCarddataXML and read right after by SaveCardPrintStatus; the two methods
        /// share it as instance state.
        /// </summary>
        string LsXMLCarddata = string.Empty;
        string LsMailType = string.Empty;
        string LsPropertyID = string.Empty;
        string LsStartDate = string.Empty;
        string LsEndDate = string.Empty;
        #endregion

        public ExportCardData()
        { }

        #region Class Properties

        public string PROPERTY_ID
        {
            get
            {
                return LsPropertyID;
            }

            set
            {
                LsPropertyID = value;
            }
        }
        public string Start_Date
        {
            get
            {
                return LsStartDate;
            }

            set
            {
                LsStartDate = value;
            }
        }
        public string End_Date
        {
            get
            {
                return LsEndDate;
            }

            set
            {
                LsEndDate = value;
            }
        }
        #endregion

        #region Load CardData

        /// <summary>
        /// Returns true only when the procedure yields at least one table, renamed "CardDate" so
        /// callers can find it by name. Both joining-date parameters are always sent with a null
        /// value. The property id comes from the LsPropertyID argument, which hides the field of
        /// that name. Exceptions are caught and their message stored in CatchMessage.
        /// </summary>
        public bool LoadCardData(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbnSucs = false;
            SqlParameter[] Lpprm = new SqlParameter[3];
            Lpprm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Lpprm[0].Value = LsPropertyID;
            Lpprm[1] = new SqlParameter("@joinning_datefrom", SqlDbType.NVarChar, 9);
            Lpprm[1].Value = null;
            Lpprm[2] = new SqlParameter("@joinning_dateto", SqlDbType.NVarChar, 9);
            Lpprm[2].Value = null;
            try
            {
                // The shared connection string is loaded from ConfigPath only while it is still
                // empty; later calls reuse it.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_others_exportcarddata", Lpprm);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "CardDate";
                    lbnSucs = true;
                }
                else
                {
                    lbnSucs = false;
                }
            }
            catch (Exception ex)
            {
                lbnSucs = false;
                CatchMessage = ex.Message;
            }
            return lbnSucs;
        }
        #endregion

        #region Save Card Print Status

        public bool SaveCardPrintStatus(string ConfigPath, DataTable dtCarddata, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbnSucs = false;
            if (GenerateCarddataXML(dtCarddata, ref CatchMessage, ref ReturnMessage) == true)
            {
                SqlParameter[] Lpprm = new SqlParameter[4];
                Lpprm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Lpprm[0].Value = LsPropertyID;
                Lpprm[1] = new SqlParameter("@xml_Carddata", SqlDbType.NText);
                // An empty table yields empty XML, which is sent as DBNull rather than as an empty
                // string.
                if (LsXMLCarddata.Trim() != "")
                {
                    Lpprm[1].Value = LsXMLCarddata;
                }
                else
                {
                    Lpprm[1].Value = DBNull.Value;
                }
                Lpprm[2] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Lpprm[2].Direction = ParameterDirection.Output;
                Lpprm[3] = new SqlParameter("@return_status", SqlDbType.Int);
                Lpprm[3].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_others_savecardprintstatus", Lpprm);
                    // Convert.ToInt32 on a DBNull output throws, and that lands in the catch below
                    // with false returned.
                    if (Convert.ToInt32(Lpprm[3].Value) == 1)
                    {
                        lbnSucs = true;
                    }
                    else
                    {
                        lbnSucs = false;
                    }
                    ReturnMessage = Convert.ToString(Lpprm[2].Value);
                }
                catch (Exception ex)
                {
                    lbnSucs = false;
                    CatchMessage = ex.Message;
                }
            }
            return lbnSucs;
        }
        #endregion

        #region Generate Card date xml

        /// <summary>
        /// Produces one row per table row with its member_id and a zero-based row_id; for example,
        /// two rows give row_id 0 and 1 inside
        /// &lt;main&gt;&lt;Members&gt;...&lt;/Members&gt;&lt;/main&gt;. The table needs a member_id
        /// column; a missing column throws, which is caught into CatchMessage and returns false. A
        /// DBNull member_id becomes an empty element.
        /// </summary>
        private bool GenerateCarddataXML(DataTable dtCarddata, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbnSucs = false;
            bool lbnstatus = true;
            System.Text.StringBuilder Lsbuild = new System.Text.StringBuilder();
            System.Text.StringBuilder LsErrBuild = new System.Text.StringBuilder();
            int liCount = 0;
            try
            {
                // With no rows nothing is appended, so LsXMLCarddata is set to an empty string and
                // the method still returns true.
                if (dtCarddata.Rows.Count > 0)
                {                    
                    Lsbuild.Append("<main><Members>");
                    foreach (DataRow dr in dtCarddata.Rows)
                    {
                        Lsbuild.Append("<row>");
                        Lsbuild.Append("<member_id>" + Convert.ToString(dr["member_id"]) + "</member_id>");                        
                        Lsbuild.Append("<row_id>" + Convert.ToString(liCount) + "</row_id>");
                        Lsbuild.Append("</row>");
                        liCount = liCount + 1;
                    }
                    Lsbuild.Append("</Members></main>");
                }
                LsXMLCarddata = Lsbuild.ToString();
                lbnSucs = true;
                if (LsErrBuild.ToString().Trim() != string.Empty)
                {
                    lbnSucs = false;
                    ReturnMessage = LsErrBuild.ToString().Trim();
                }
                if (lbnstatus == false)
                {
                    lbnSucs = false;
                }

            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                lbnSucs = false;
            }
            return lbnSucs;
        }

        #endregion
    }
}
