/*
 * Browses, loads, validates and saves occupation records through stored procedures, using the
 * instance fields both as filters and as the record being edited. Callers set CODE and NAME before
 * FetchBrowserList to filter, and set CODE before LoadRecords, which then overwrites the fields
 * from the first returned row. Before SaveRecord they fill MODE, CODE, NAME and the flags.
 * SaveRecord validates first and reaches the database only when both code and description are
 * present. Each database method fills the shared CoreCommon.CONNECTION_STRING from ConfigPath when
 * it is empty and reports exceptions through CatchMessage.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    public  class Occupations
    {
        #region "Globals"
        private int LiMenuId ;
        private long LlUserId;
        private string LsID = string.Empty ;
        private string LsCode = string.Empty;
        private string LsDesc = string.Empty;
        private string LsUser_Code = string.Empty;
        private string LsFreeze = string.Empty;
        /// <summary>
        /// DEPENDENT starts as "N", so a record saved without setting it sends "N", while the other
        /// string fields start empty.
        /// </summary>
        private string LsDependent = "N";
        private string LsApplicable  = string.Empty ;
        private string LsMode = string.Empty;
        #endregion

        #region "Properties"
        public string MODE
        {
            get { return LsMode; }
            set { LsMode = value; }
        }
        public string ID
        {
            get { return LsID ; }
            set { LsID = value; }

        }
        public string CODE
        {
            get { return LsCode; }
            set { LsCode = value; }

        }
        public string NAME
        {
            get { return LsDesc; }
            set { LsDesc = value; }

        }
        public int MENU_ID
        {
            set { LiMenuId = value; }
            get { return LiMenuId; }
        }

        public long USER_ID
        {
            set { LlUserId = value; }
            get { return LlUserId; }
        }
        public string USER_CODE
        {
            set { LsUser_Code = value; }
            get { return LsUser_Code; }
        }
        public string FREEZE
        {
            set { LsFreeze = value; }
            get { return LsFreeze; }
        }
        public string DEPENDENT
        {
            set { LsDependent = value; }
            get { return LsDependent ; }
        }
        public string APPLICABLE
        {
            set { LsApplicable = value; }
            get { return LsApplicable ; }
        }
        #endregion
        #region "Methods"
        //FETCH RECORD LIST FROM DATABASE

        public bool FetchBrowserList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[3];
            // CODE and NAME double as search filters here, with the same sizes (4 and 30) that
            // SaveRecord uses for the code and description.
            MyParams[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 4);
            MyParams[0].Value = LsCode;

            MyParams[1] = new SqlParameter("@search_desc", SqlDbType.NVarChar, 30);
            MyParams[1].Value = LsDesc;

            MyParams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[2].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_setting_fetchoccupationsBrw", MyParams);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                // Returns true whenever no exception occurs, even if the procedure returned no
                // tables.
                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }

        //GET A RECORD FROM DATABASE
        public bool LoadRecords(string ConfigPath,string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool LbRetVal = false;
            SqlParameter[] MyParams = new SqlParameter[2];

            MyParams[0] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4);
            // CODE is sent as the id to look up and is then replaced by the id read back from the
            // row.
            MyParams[0].Value = LsCode;

            MyParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            MyParams[1].Value =LsPropertyId ;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_setting_fetchoccupationtls", MyParams);
                if (ds.Tables.Count > 0)
                {
                    // With no matching row, the fields keep their previous values and the method
                    // still returns true, so a miss shows only as an empty first table.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        LsCode = Convert.ToString(ds.Tables[0].Rows[0]["occupation_id"]);
                        LsDesc = Convert.ToString(ds.Tables[0].Rows[0]["occupation_desc"]);
                        LsDependent = Convert.ToString(ds.Tables[0].Rows[0]["applies_to_member_depnt"]);
                        LsFreeze = Convert.ToString(ds.Tables[0].Rows[0]["frozen_by"]);
                        // APPLICABLE is loaded from the row's property_id column but is saved as
                        // the one-character @Applicable value.
                        LsApplicable = Convert.ToString(ds.Tables[0].Rows[0]["property_id"]);
                    }
                }
                LbRetVal = true;

            }
            catch (Exception e)
            {
                LbRetVal = false;
                CatchMessage = e.Message;
            }
            return LbRetVal;
        }
    //INSERT OR UPDATE RECORD
        public bool SaveRecord(string ConfigPath,string LsPropertyId,string ChainID ,ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbRetVal = false;
            if (ValidateRecord(ref ReturnMessage))
            {
                //Genrate Parameters
                SqlParameter[] MyParams = new SqlParameter[12];
                
                MyParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                MyParams[0].Value = LsPropertyId  ;

                MyParams[1] = new SqlParameter("@chain_id", SqlDbType.NVarChar, 5);
                MyParams[1].Value = ChainID;

                MyParams[2] = new SqlParameter("@mode", SqlDbType.NVarChar, 2);
                // MODE is passed through unchanged as up to two characters; nothing in this class
                // branches on it.
                MyParams[2].Value = LsMode;
                
                MyParams[3] = new SqlParameter("@occupation_id", SqlDbType.NVarChar, 4);
                MyParams[3].Value = LsCode;

                MyParams[4] = new SqlParameter("@occupation_desc", SqlDbType.NVarChar, 30);
                MyParams[4].Value = LsDesc;

                MyParams[5] = new SqlParameter("@applies_to_member_depnt", SqlDbType.NChar, 1);
                MyParams[5].Value = LsDependent;

                MyParams[6] = new SqlParameter("@Applicable", SqlDbType.NChar, 1);
                MyParams[6].Value = LsApplicable;


                MyParams[7] = new SqlParameter("@freeze", SqlDbType.NChar, 1);
                MyParams[7].Value = LsFreeze;

                // USER_CODE is sent with a size of 4 here, while MenuAccess sends user codes with
                // a size of 10.
                MyParams[8] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                MyParams[8].Value = LsUser_Code;

                MyParams[9] = new SqlParameter("@menu_id", SqlDbType.Int);
                MyParams[9].Value = LiMenuId;

                MyParams[10] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                MyParams[10].Direction = ParameterDirection.Output;
 
                MyParams[11] = new SqlParameter("@return_status", SqlDbType.Int);
                MyParams[11].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveoccupationsdtls", MyParams);
                    // Only a status of exactly 1 means success; ReturnMessage is then set from the
                    // error code output either way.
                    if (Convert.ToInt32(MyParams[11].Value) == 1)
                    {
                        LbRetVal = true;
                    }
                    else
                    {
                        LbRetVal = false;
                    }
                    ReturnMessage = Convert.ToString(MyParams[10].Value);

                }
                catch (Exception e)
                {
                    LbRetVal = false;
                    CatchMessage = e.Message;
                }

            }
            else
            {
                // Reached only when validation fails, in which case ReturnMessage already holds
                // the joined codes from ValidateRecord.
                LbRetVal = false;
            }
            return LbRetVal;

        }

        //VALIDATE RECORD
        private bool ValidateRecord(ref string ReturnMessage)
        {
            // Example: a blank code and a blank description give "011|012", while only a blank
            // description gives "012". The separator is a literal pipe here, not
            // CoreCommon.STRING_DIVIDER as in MenuAccess. A null code or description throws from
            // Trim, outside any try.
            bool LbRetVal = true;
            System.Text.StringBuilder ReturnMsgsb = new System.Text.StringBuilder();

            if (LsCode.Trim() == string.Empty)
            {
                LbRetVal = false;
                ReturnMsgsb.Append("011");
            }
            if (LsDesc.Trim() == string.Empty)
            {
                LbRetVal = false;
                if (ReturnMsgsb.ToString().Trim() != string.Empty)
                {
                    ReturnMsgsb.Append("|");
                }
                ReturnMsgsb.Append("012");
            }

            if (!LbRetVal)
            {
                ReturnMessage = ReturnMsgsb.ToString();
            }
            return LbRetVal;
        }
        #endregion
    }
}
