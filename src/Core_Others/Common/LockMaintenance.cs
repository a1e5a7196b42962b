/*
 * Lists record locks for a property and releases a chosen set of them. The class plays two roles:
 * as a service it runs LoadLockData and ReleaseLock, and as a row each instance carries one lock's
 * details through its properties. ReleaseLock hands an array of such rows to GenerateLoadDataXML,
 * which writes the XML into the LsXML field. ReleaseLock then sends that XML to a saving procedure
 * together with the property id. Outcomes come back as a bool, with messages in ref string
 * arguments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Others
{
    public class LockMaintenance
    {
        #region Global Variable

        string LsXMLLockdata = string.Empty;
        string LsMailType = string.Empty;
        string LsPropertyID = string.Empty;
        string LsStartDate = string.Empty;
        string LsEndDate = string.Empty;
        #endregion

        public LockMaintenance()
        { }

        #region Class Properties

        /// <summary>
        /// Per-lock values used when an instance acts as a row passed to ReleaseLock; only
        /// Terminal, Table_ID, Field, Lock and Time reach the XML.
        /// </summary>
        string LsDBName = string.Empty;
        string LsTerminal = string.Empty;
        string LsTableName = string.Empty;
        string LsFieldValue = string.Empty;
        string LsLockType = string.Empty;
        string LsLockTime = string.Empty;
        string LsDate = string.Empty;
        string LsProgram = string.Empty;
        string LsTable_ID = string.Empty;
        /// <summary>
        /// Receives the XML built by GenerateLoadDataXML on the service instance, and ReleaseLock
        /// reads it straight after.
        /// </summary>
        string LsXML = string.Empty;
        #endregion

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

        public string DB_Name
        {
            get
            {
                return LsDBName;
            }
            set
            {
                LsDBName = value;
            }
        }

        public string Terminal
        {
            get
            {
                return LsTerminal;
            }

            set
            {
                LsTerminal = value;
            }
        }

        public string Table_Name
        {
            get
            {
                return LsTableName;
            }

            set
            {
                LsTableName = value;
            }
        }
        public string Field
        {
            get { return LsFieldValue; }
            set { LsFieldValue = value; }
        }
        public string Lock
        {
            get { return LsLockType; }
            set { LsLockType = value; }
        }
        public string Time
        {
            get { return LsLockTime; }
            set { LsLockTime = value; }
        }
        public string Date
        {
            get { return LsDate; }
            set { LsDate = value; }
        }
        public string Program
        {
            get { return LsProgram; }
            set { LsProgram = value; }
        }
        public string Table_ID
        {
            get { return LsTable_ID; }
            set { LsTable_ID = value; }
        }
        #endregion

        #region Load LockData

        /// <summary>
        /// Runs the gb09q_02 procedure for the LsPropertyID argument, which hides the field of that
        /// name. It returns true only when at least one table comes back, renamed "LockData", and
        /// exception messages go to CatchMessage.
        /// </summary>
        public bool LoadLockData(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbnSucs = false;
            SqlParameter[] Lpprm = new SqlParameter[1];
            Lpprm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Lpprm[0].Value = LsPropertyID;
            try
            {
                // Loads the shared connection string from ConfigPath only while it is still empty.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "gb09q_02", Lpprm);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "LockData";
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

        #region Release Lock

        public bool ReleaseLock(string ConfigPath, LockMaintenance[] ArgsObj,string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbnSucs = false;
            if (GenerateLoadDataXML(ArgsObj, ref CatchMessage, ref ReturnMessage) == true)
            {
                SqlParameter[] Lpprm = new SqlParameter[4];
                Lpprm[0] = new SqlParameter("@xmldata", SqlDbType.NText);
                // Empty XML is sent as DBNull; on a fresh instance an empty array leaves LsXML
                // empty.
                if (LsXML.Trim() != "")
                {
                    Lpprm[0].Value = LsXML;
                }
                else
                {
                    Lpprm[0].Value = DBNull.Value;
                }
                Lpprm[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                Lpprm[1].Value = LsPropertyID;
                Lpprm[2] = new SqlParameter("@status_msg", SqlDbType.VarChar, 10);
                Lpprm[2].Direction = ParameterDirection.Output;
                Lpprm[3] = new SqlParameter("@return_status", SqlDbType.Int);
                Lpprm[3].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_save_lockmaintenance", Lpprm);
                    // Any value other than 1 is a failure; a DBNull output makes Convert.ToInt32
                    // throw, which lands in the catch below.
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

        #region GenerateXML

        /// <summary>
        /// Returns true unless building throws, so an empty array also counts as success. Each lock
        /// becomes a row with a one-based row_id; for example, three locks give row_id 1, 2 and 3.
        /// A Terminal or Table_ID set to null makes Trim throw; the message goes to CatchMessage
        /// and false is returned.
        /// </summary>
        private bool GenerateLoadDataXML(LockMaintenance[] ArgTemp, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbnSucs = true;
            System.Text.StringBuilder Lsbuild = new System.Text.StringBuilder();
            System.Text.StringBuilder LsErrBuild = new System.Text.StringBuilder();
            System.Text.StringBuilder LsTrxNotes = new System.Text.StringBuilder();
            try
            {
                if (ArgTemp.Length > 0)
                {
                    Lsbuild.Append("<main><LockData>");
                    for (int i = 0; i < ArgTemp.Length; i++)
                    {
                        Lsbuild.Append("<row>");
                        // Text values sit in CDATA sections so markup characters in them are not
                        // parsed as XML; terminal and table id are also trimmed.
                        Lsbuild.Append("<term_id><![CDATA[" + Convert.ToString(ArgTemp[i].Terminal).Trim() + "]]></term_id>");
                        Lsbuild.Append("<table_id><![CDATA[" + Convert.ToString(ArgTemp[i].Table_ID).Trim() + "]]></table_id>");
                        Lsbuild.Append("<value><![CDATA[" + Convert.ToString(ArgTemp[i].Field) + "]]></value>");
                        Lsbuild.Append("<Lock><![CDATA[" + Convert.ToString(ArgTemp[i].Lock) + "]]></Lock>");
                        Lsbuild.Append("<Time><![CDATA[" + Convert.ToString(ArgTemp[i].Time) + "]]></Time>");
                        Lsbuild.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                        Lsbuild.Append("</row>");
                    }
                    Lsbuild.Append("</LockData></main>");
                    // LsXML is assigned only when there is at least one row, so an empty array
                    // leaves any earlier value in place.
                    LsXML = Lsbuild.ToString();
                    lbnSucs = true;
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
