/*
 * Loads and saves member package receipt data through SQL Server stored procedures. MemPkgReceipt
 * takes member and package ids through its properties, and FetchBrwList sends them with a property
 * id to a fetch procedure. PackageReversal takes user, terminal and member values the same way.
 * SavePkgReversal first has GenerateXML turn the passed rows into an XML batch stored in a field,
 * then sends that batch to a save procedure and reads back its output values. Both classes load
 * the shared CoreCommon connection string from the config path only when it is still empty, and
 * they report exceptions through the ref CatchMessage string rather than throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    public class MemPkgReceipt
    {
        string LsMemId = string.Empty;
        string LsPkgId = string.Empty;
        string Lsrecno = string.Empty;
        string LsMemberId = string.Empty;

        public MemPkgReceipt()
        {

        }
        #region used for UI property setng & getting
        public string MEMBER_ID
        {
            set { LsMemId = value; }
            get { return LsMemId; }
        }

        public string PKGID
        {
            set { LsPkgId = value; }
            get { return LsPkgId; }
        }

        public string RECNO
        {
            set { Lsrecno = value; }
            get { return Lsrecno; }
        }
        #endregion
        #region brwosing list
        /// <summary>
        /// Runs clb_member_fetchMemPkgReceipt and replaces ds with its result. It returns false
        /// only when an exception is caught, with the message in CatchMessage.
        /// </summary>
        public bool FetchBrwList(string ConfigPath, string LsPropertyId, ref DataSet ds,
            ref string ReturnMessage, ref string CatchMessage)
        {
            bool FetchAllBrwList = false;
            SqlParameter[] sqlprm = new SqlParameter[3];
            // The declared sizes are 20 characters for the member and package ids and 5 for the
            // property id.
            sqlprm[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            sqlprm[0].Value = LsMemId;
            sqlprm[1] = new SqlParameter("@pkg_id", SqlDbType.NVarChar, 20);
            sqlprm[1].Value = LsPkgId;
            sqlprm[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            sqlprm[2].Value = LsPropertyId;

            try
            {
                // The first call loads the connection string and later calls reuse the shared
                // value.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = WebClub.DAL.DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,
                    "clb_member_fetchMemPkgReceipt", sqlprm);
                if (ds.Tables.Count > 0)
                {
                    // Renaming the first table lets callers look up the result by the name
                    // "BrowserList".
                    ds.Tables[0].TableName = "BrowserList";
                    FetchAllBrwList = true;
                }
                FetchAllBrwList = true;
            }
            catch (Exception ex)
            {
                FetchAllBrwList = false;
                CatchMessage = ex.Message;
            }
            return FetchAllBrwList;
        }
        #endregion 
    }
    public class PackageReversal
    {
        int Liinvoice_no = 0;
        string LsMenuId = string.Empty;
        string LsUserId = string.Empty;
        string LsUserCode = string.Empty;
        string LsPropertyName = string.Empty;
        string LsPhone = string.Empty;
        string LsMemId = string.Empty;
        string LsMemName = string.Empty;
        string Lsintseq_no = string.Empty;
        /// <summary>
        /// GenerateXML fills this field and SavePkgReversal reads it in the same call, so the XML
        /// must be built before the parameters are set.
        /// </summary>
        string LsXMLReversal = string.Empty;
        string LsTermId = string.Empty;
        public PackageReversal()
        {

        }
        #region used for UI property setng & getting
        public string MEMBER_ID
        {
            set { LsMemId = value; }
            get { return LsMemId; }
        }

        public string MEMBER_NAME
        {
            set { LsMemName = value; }
            get { return LsMemName; }
        }

        public int INVOICE_NO
        {
            set { Liinvoice_no = value; }
            get { return Liinvoice_no; }
        }

        public string MENU_ID
        {
            set { LsMenuId = value; }
            get { return LsMenuId; }
        }

        public string USER_ID
        {
            set { LsUserId = value; }
            get { return LsUserId;}
        }

        public string USER_CODE
        {
            set { LsUserCode = value; }
            get { return LsUserCode; }
        }

        public string TERM_ID
        {
            set { LsTermId = value; }
            get { return LsTermId; }
        }
        #endregion
        /// <summary>
        /// Builds the batch as main/Renewal/row elements, one row for each entry whose PKGID is not
        /// "". If ArrObj is null, the exception is caught, CatchMessage is set and the method
        /// returns false.
        /// </summary>
        private bool GenerateXML(PackageReversallList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool GenerateXMLSuccess = false;
            bool FileExists = true;
            StringBuilder obj = new StringBuilder();
            StringBuilder LblMessage = new StringBuilder();

            try
            {
                // An empty array appends nothing, so LsXMLReversal becomes an empty string.
                if (ArrObj.Length != 0)
                {
                    obj.Append("<main><Renewal>");
                    for (int a = 0; a < ArrObj.Length; a++)
                    {
                        // Skipped rows still use up an index. With three entries where the second
                        // has PKGID "", the emitted row_id values are 1 and 3.
                        if (ArrObj[a].PKGID != "")
                        {
                            obj.Append("<row>");
                            obj.Append("<pkg_id>" + Convert.ToString(ArrObj[a].PKGID) + "</pkg_id>");
                            obj.Append("<mem_id>" + Convert.ToString(ArrObj[a].MEMBER_ID) + "</mem_id>");
                            obj.Append("<rec_no>" + Convert.ToString(ArrObj[a].REC_NO) + "</rec_no>");
                            // row_id is the 1-based position in the passed array, not a count of
                            // emitted rows.
                            obj.Append("<row_id>" + Convert.ToString(a + 1) + "</row_id>");
                            obj.Append("</row>");
                        }
                    }
                    obj.Append("</Renewal></main>");
                }

                LsXMLReversal = obj.ToString();
                GenerateXMLSuccess = true;
                if (LblMessage.ToString().Trim() != string.Empty)
                {
                    GenerateXMLSuccess = false;
                    ReturnMessage = LblMessage.ToString().Trim();
                }
                if (FileExists == false)
                {
                    GenerateXMLSuccess = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                GenerateXMLSuccess = false;
            }
            return GenerateXMLSuccess;
        }
        public bool SavePkgReversal(string ConfigPath, string LsPropertyID, PackageReversallList[] ArgsObj, ref string LsSeqno,
            ref string ReturnMessage, ref string CatchMessage)
        {
            bool ReverseRenewal = false;

            if (GenerateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] sqlprm = new SqlParameter[7];
                sqlprm[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                sqlprm[0].Value = LsPropertyID;
                sqlprm[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 5);
                sqlprm[1].Value = LsUserCode;
                sqlprm[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                sqlprm[2].Value = LsTermId;
                sqlprm[3] = new SqlParameter("@xml_Package", SqlDbType.NText);
                // Empty or whitespace XML, which comes from an empty array, is sent as NULL. If
                // every entry is skipped, the array still yields the non-empty wrapper
                // "<main><Renewal></Renewal></main>".
                if (LsXMLReversal.Trim() != "")
                {
                    sqlprm[3].Value = LsXMLReversal;
                }
                else
                {
                    sqlprm[3].Value = DBNull.Value;
                }
                // The next three output parameters are read only after ExecuteNonQuery returns.
                sqlprm[4] = new SqlParameter("@fo_seq_id", SqlDbType.NVarChar, 2000);
                sqlprm[4].Direction = ParameterDirection.Output;
                sqlprm[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                sqlprm[5].Direction = ParameterDirection.Output;
                sqlprm[6] = new SqlParameter("@return_status", SqlDbType.Int);
                sqlprm[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    WebClub.DAL.DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_save_Package_reversal", sqlprm);
                    // If the procedure leaves @return_status NULL, Convert.ToInt32 on DBNull
                    // throws. The catch then returns false, and ReturnMessage stays unset.
                    if (Convert.ToInt32(sqlprm[6].Value) == 1)
                    {
                        LsSeqno = Convert.ToString(sqlprm[4].Value);
                        ReverseRenewal = true;
                    }
                    else
                    {
                        ReverseRenewal = false;
                    }
                    // ReturnMessage gets @error_code whether or not the status was 1. A NULL error
                    // code becomes an empty string through Convert.ToString.
                    ReturnMessage = Convert.ToString(sqlprm[5].Value);
                }
                catch (Exception ex)
                {
                    ReverseRenewal = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                ReverseRenewal = false;
                return ReverseRenewal;
            }
            return ReverseRenewal;
        }

    }
}
