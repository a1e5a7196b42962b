/*
 * Wraps a set of club-member stored procedures, each behind a public method that returns true or
 * false and puts any exception message into the CatchMessage reference. Every method builds its
 * SqlParameter array from instance fields of the partial class (LiProfileID, LsMemID, LsUserCode
 * and others) plus the property id passed in. It loads the shared static
 * CoreCommon.CONNECTION_STRING from ConfigPath only while that string is empty, then calls
 * DataHelper. Results come back either as a DataSet with renamed tables or are copied into the
 * same instance fields, so call order matters: LoadRecords and FetchMemDiscountOnLoad overwrite
 * LsMemID, which the later Load methods send as their member parameter. FreezeRecord depends on
 * GenerateXML having filled LsXMLPack first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using WebClub.DAL;

namespace WebClub.CORE.Members
{
    /// <summary>
    ///  Description :  This  class holds  the  Member Masters Details Different Methods
    /// </summary>
    public partial class MemberCommon
    {
        /// <summary>
        /// Runs clb_profile_fetchMemberPackages for the profile in LiProfileID and the given
        /// property and hands the DataSet back through ds. Returns true whenever the call
        /// completes, even when no tables come back. If the call throws, ds keeps whatever the
        /// caller passed in and the method returns false.
        /// </summary>
        public bool FetchMempackages(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[2];
            Arguments[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            Arguments[0].Value = LiProfileID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;
            try
            {
                // The connection string is a shared static, loaded from ConfigPath only on the
                // first call that finds it empty. After that ConfigPath has no effect in any
                // method here, because the same check guards every one of them.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchMemberPackages", Arguments);

                // A result with zero tables is not treated as an error here; the method still
                // returns true with an empty DataSet.
                if (ds.Tables.Count > 0)
                {
                    // The first table is renamed so callers can reach it by the name "PackageList"
                    // as well as by index 0.
                    ds.Tables[0].TableName = "PackageList";
                }

                blnresult = true;

            }
            catch (Exception ex)
            {
                blnresult = false;
                // Only the exception text is kept, so callers see the message without its type or
                // stack.
                CatchMessage = ex.Message;

            }
            return blnresult;
        }
        public bool FreezeRecord(string ConfigPath,string LsPropertyID, PackageList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnresult = false;
            // GenerateXML must run before the parameters are built, because it is the step that
            // writes LsXMLPack, which is read a few lines below.
            if (GenerateXML(ArgsObj,ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] Arguments = new SqlParameter[9];
                Arguments[0] = new SqlParameter("@profile_id", SqlDbType.Int);
                Arguments[0].Value = LiProfileID;
                Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar,5);
                Arguments[1].Value = LsPropertyID;
                Arguments[2] = new SqlParameter("@xml_pack", SqlDbType.NText);
                // LsXMLPack is empty only when ArgsObj had no elements, and then the procedure
                // receives NULL. An array whose entries all have an empty PACKID still produces
                // "<main><pack></pack></main>", so it is sent as text, not NULL.
                if (LsXMLPack.Trim() != "")
                {
                    Arguments[2].Value = LsXMLPack;
                }
                else
                {
                    Arguments[2].Value = DBNull.Value;
                }
                Arguments[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                Arguments[3].Value = LsUserCode;
                Arguments[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                Arguments[4].Value = LsMenuId;
                Arguments[5] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                Arguments[5].Value = LsTermID;
                Arguments[6] = new SqlParameter("@caller", SqlDbType.NVarChar, 50);
                Arguments[6].Value = LsCaller;
                // @error_code and @return_status are outputs the procedure fills in. They are read
                // back from Arguments[7] and Arguments[8] after the call, so their positions in
                // the array must not change.
                Arguments[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                Arguments[7].Direction = ParameterDirection.Output;
                Arguments[8] = new SqlParameter("@return_status", SqlDbType.Int);
                Arguments[8].Direction = ParameterDirection.Output;

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_deleteMemberPackages", Arguments);
                    // Any status other than 1 counts as failure, including 0 or any other code the
                    // procedure may return.
                    if (Convert.ToInt32(Arguments[8].Value) == 1)
                    {
                        blnresult = true;
                    }
                    else
                    {
                        blnresult = false;
                    }

                    // ReturnMessage is set on both success and failure once the call completes.
                    // Convert.ToString turns a DBNull output into an empty string. When the call
                    // throws, ReturnMessage is left untouched.
                    ReturnMessage = Convert.ToString(Arguments[7].Value);

                }
                catch (Exception ex)
                {
                    blnresult = false;
                    CatchMessage = ex.Message;
                }
            }
            else
            {
                blnresult = false;
            }
            return blnresult;
        }
        /// <summary>
        /// Builds "&lt;main&gt;&lt;pack&gt;" followed by one "&lt;row&gt;" per entry and closing
        /// tags, then stores the text in LsXMLPack. Each row holds pack_id, member_id and row_id,
        /// where row_id is the 1-based index in the original array. Entries whose PACKID is empty
        /// are skipped, but the index still advances: PACKIDs {"P1", "", "P3"} give two rows with
        /// row_ids 1 and 3.
        /// </summary>
        private bool GenerateXML(PackageList[] ArrObj,ref string CatchMessage, ref string ReturnMessage)
        {
            bool blnRetValue = false;
            bool blnresult = true;
            StringBuilder XMLString = new StringBuilder();
            StringBuilder ErrorString = new StringBuilder();
            try
            {
               
                // With a zero-length array no tags are written at all, so LsXMLPack becomes an
                // empty string, which FreezeRecord turns into NULL.
                if (ArrObj.Length != 0)
                {
                    XMLString.Append("<main><pack>");
                    for (int i = 0; i < ArrObj.Length; i++)
                    {
                        // Only the empty string is skipped here. A PACKID holding spaces still
                        // produces a row.
                        if (ArrObj[i].PACKID != "")
                        {
                            XMLString.Append("<row>");
                            // Values are concatenated into the XML exactly as they are held in the
                            // PackageList entries.
                            XMLString.Append("<pack_id>" + Convert.ToString(ArrObj[i].PACKID) + "</pack_id>");
                            XMLString.Append("<member_id>" + Convert.ToString(ArrObj[i].MEMID) + "</member_id>");
                            XMLString.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            XMLString.Append("</row>");
                        }
                    }
                    XMLString.Append("</pack></main>");
                }
                // LsXMLPack is overwritten on every successful pass, so XML from an earlier call
                // never carries into the next FreezeRecord.
                LsXMLPack = XMLString.ToString();

                blnRetValue = true;

                if (ErrorString.ToString().Trim() != String.Empty)
                {
                    blnRetValue = false;
                    ReturnMessage = ErrorString.ToString().Trim();
                }
                if (!blnresult)
                {
                    blnRetValue = false;
                }
            }
            catch (Exception ex)
            {
                CatchMessage = ex.Message;
                blnRetValue = false;
            }
            return blnRetValue;
        }
        /// <summary>
        /// Runs clb_profile_fetchMemberShipDiscountOnLoad and copies its results into fields
        /// instead of returning a DataSet. The member name and id come from the first table. The
        /// member and dependent discount template codes come from the second table into
        /// LsMemDiscTemplCode and LsDpdtDiscTemplCode.
        /// </summary>
        public bool FetchMemDiscountOnLoad(string ConfigPath, string LsPropertyID,ref string CatchMessage)
        {
            bool blnresult = false;
            DataSet dsDS = new DataSet();
            SqlParameter[] Arguments = new SqlParameter[2];
            Arguments[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            Arguments[0].Value = LiProfileID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                dsDS = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchMemberShipDiscountOnLoad", Arguments);

                if (dsDS.Tables.Count > 0)
                {

                    // Every row overwrites the same fields, so the last row's values are the ones
                    // kept. A table with zero rows leaves the fields as they were before the call.
                    foreach (DataRow row in dsDS.Tables[0].Rows)
                    {

                        LsMemName = Convert.ToString(row["mem_name"]).Trim();
                        if (Convert.ToString(row["member_id"]).Trim() != string.Empty)
                        {
                            // LsMemID is stored with a leading space and parentheses; for example,
                            // member_id "M001" becomes " (M001)". An empty member_id leaves
                            // LsMemID unchanged, while LsMemName is still overwritten.
                            LsMemID = " (" + Convert.ToString(row["member_id"]).Trim() + ")";
                        }
                    }
                    // The second result set supplies both template codes, and the last-row-wins
                    // rule from the first loop applies here too.
                    foreach (DataRow row in dsDS.Tables[1].Rows)
                    {
                        LsMemDiscTemplCode = Convert.ToString(row["discount_template_member"]).Trim();
                        LsDpdtDiscTemplCode = Convert.ToString(row["discount_template_dependent"]).Trim();
                    }
                }

                blnresult = true;
            }

            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }

            finally
            {
                // The finally block runs on success and on failure. The empty DataSet created at
                // the start has been replaced by the result at that point, unless the call threw
                // first.
                dsDS.Dispose();
            }
            return blnresult;
        }
        /// <summary>
        /// Sends the search filters held in the fields to clb_profile_fetchMemEnqueryBrw and
        /// returns the result through ds. The filters are member id, old member id, name, email,
        /// phone, org, LsMulti, menu, user, age, gender, status and LsMulti_item_value.
        /// ReturnMessage is accepted as a parameter but is not assigned on any path of this method.
        /// </summary>
        public bool FetchBrowserList(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[14];
            Arguments[0] = new SqlParameter("@memberid", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@member_old_id", SqlDbType.NVarChar, 20);
            Arguments[1].Value = LsOldMemID;
            Arguments[2] = new SqlParameter("@name", SqlDbType.NVarChar, 50);
            Arguments[2].Value = LsMemName;
            Arguments[3] = new SqlParameter("@email", SqlDbType.NVarChar, 255);
            Arguments[3].Value = LsEmailId;
            Arguments[4] = new SqlParameter("@phone", SqlDbType.NVarChar, 30);
            Arguments[4].Value = LsContactNo;
            Arguments[5] = new SqlParameter("@org", SqlDbType.NChar, 50);
            Arguments[5].Value = LsOrg;
            Arguments[6] = new SqlParameter("@propertyid", SqlDbType.NVarChar, 5);
            Arguments[6].Value = LsPropertyId;
            // LsMulti and LsMulti_item_value travel as @field_value (up to 4000 characters) and
            // @field_code (up to 255 characters).
            Arguments[7] = new SqlParameter("@field_value", SqlDbType.NVarChar, 4000);
            Arguments[7].Value = LsMulti;
            Arguments[8] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            Arguments[8].Value = LsMenuId;
            Arguments[9] = new SqlParameter("@userid", SqlDbType.NVarChar, 4);
            Arguments[9].Value = LsUserID;
            Arguments[10] = new SqlParameter("@age", SqlDbType.Int);
            Arguments[10].Value = LsAge;
            Arguments[11] = new SqlParameter("@gender", SqlDbType.NVarChar, 50);
            Arguments[11].Value = LsGender;
            Arguments[12] = new SqlParameter("@member_status_id", SqlDbType.NVarChar, 8);
            Arguments[12].Value = LsStatusId;
            Arguments[13] = new SqlParameter("@field_code", SqlDbType.NVarChar,255);
            Arguments[13].Value = LsMulti_item_value;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchMemEnqueryBrw", Arguments);

                // Once any table exists, all three are renamed by index, so the procedure must
                // return at least three result sets. With only one or two, the indexing throws and
                // the catch reports false, but ds has already been assigned.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                    ds.Tables[1].TableName = "BlackListId";
                    ds.Tables[2].TableName = "BlacklistPermission";
                    }
                blnresult = true;
                return blnresult;

            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
                return blnresult;
            }
        }
        /// <summary>
        /// Runs clb_memberenquery_brwonload for the property alone and returns its DataSet through
        /// ds. The has_code value from the first row of the first table is kept in LsHas_Code.
        /// </summary>
        public bool FetchBrowserRecordsOnLoad(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[1];
            Arguments[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[0].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                // This call passes CommandType.StoredProcedure explicitly, like FreezeRecord and
                // Register, while most fetch methods here use the overload without it.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_memberenquery_brwonload", Arguments);
                if (ds.Tables.Count > 0)
                {
                    // Requires at least one row in the first table and at least three tables. If
                    // either is missing, the exception is caught and false is returned, although
                    // ds is already filled for the caller.
                    LsHas_Code = Convert.ToString(ds.Tables[0].Rows[0]["has_code"]);
                    // The third table becomes "Status" and the second becomes "Multi". The first
                    // table, which holds has_code, keeps its default name.
                    ds.Tables[2].TableName = "Status";
                    ds.Tables[1].TableName = "Multi";
                }
                blnresult = true;

            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        /// <summary>
        /// Loads the full member view from clb_profile_memberviewdtls into many instance fields and
        /// returns two values through references. The first table's first row fills the profile
        /// fields, the eighth table fills the label and value pairs, and the second table's rows
        /// set the facility flag. The ninth table supplies the GST and charge flags, and an
        /// optional tenth table sets clubMainEntity and osAmount. Tables are read by position, so
        /// the procedure's result-set order is fixed by this method.
        /// </summary>
        public bool LoadRecords(string ConfigPath, string LsPropertyID,ref string CatchMessage, ref bool clubMainEntity, ref string osAmount)
        {
            DataSet dtDS = new DataSet();
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[8];
            Arguments[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;
            Arguments[2] = new SqlParameter("@mobile_no", SqlDbType.NVarChar, 20);//mobile no(Enquery)
            Arguments[2].Value = LsContactNo;
            Arguments[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 20);
            Arguments[3].Value = LsUserCode;
            Arguments[4] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 20);
            Arguments[4].Value = LsFacilityID;
            Arguments[5] = new SqlParameter("@dept_code", SqlDbType.NVarChar, 2);
            Arguments[5].Value = LsDeptcode;
            Arguments[6] = new SqlParameter("@source", SqlDbType.Char, 2);//added source(Enquery)
            Arguments[6].Value = LsSourceID;
            Arguments[7] = new SqlParameter("@calling_screen", SqlDbType.NVarChar, 10);
            // @calling_screen is always the literal "MNQ" here, the same value LoadDependent
            // sends.
            Arguments[7].Value ="MNQ";

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                dtDS = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_memberviewdtls", Arguments);

                if (dtDS.Tables.Count>0)
                {
                    // When the first table has no rows, every profile field keeps its value from
                    // an earlier load on this instance.
                    if (dtDS.Tables[0].Rows.Count > 0)
                    {

                        // LsMemID is replaced with the database value. LoadDiscount, LoadMemRate,
                        // LoadDependent, LoadFacility, LoadMemVisit, AmountChargeDetails and
                        // Register all send this field afterwards.
                        LsMemID = Convert.ToString(dtDS.Tables[0].Rows[0]["member_id"]);
                        LsMemName = Convert.ToString(dtDS.Tables[0].Rows[0]["name"]);
                        Lsaddress_1 = Convert.ToString(dtDS.Tables[0].Rows[0]["address_1"]);
                        Lsaddress_2 = Convert.ToString(dtDS.Tables[0].Rows[0]["address_2"]);
                        Lsaddress_3 = Convert.ToString(dtDS.Tables[0].Rows[0]["address_3"]);
                        LsContactNo = Convert.ToString(dtDS.Tables[0].Rows[0]["mobile_number"]);
                        LsEmailId = Convert.ToString(dtDS.Tables[0].Rows[0]["preferred_email_id"]);
                        LsCountry = Convert.ToString(dtDS.Tables[0].Rows[0]["DESCRIPTION"]);
                        // birthday, anniversary, member_start, member_end and position_upto must
                        // not be NULL. Convert.ToDateTime throws on DBNull, the catch returns
                        // false, and every field after the failing column keeps its earlier value.
                        LdtDob = Convert.ToDateTime(dtDS.Tables[0].Rows[0]["birthday"]);
                        // The string forms of the birthday and anniversary are optional columns.
                        // When a column is absent, the field becomes "" instead of the method
                        // throwing.
                        if (dtDS.Tables[0].Columns.Contains("birthday_str"))
                            LdtDobStr = Convert.ToString(dtDS.Tables[0].Rows[0]["birthday_str"]);
                        else
                            LdtDobStr = "";
                        LdtDOA = Convert.ToDateTime(dtDS.Tables[0].Rows[0]["anniversary"]);
                        if (dtDS.Tables[0].Columns.Contains("anniversary_str"))
                            LdtDOAStr = Convert.ToString(dtDS.Tables[0].Rows[0]["anniversary_str"]);
                        else
                            LdtDOAStr = "";
                        LsMemType = Convert.ToString(dtDS.Tables[0].Rows[0]["membership_type_desc"]);
                        LsMemStatus = Convert.ToString(dtDS.Tables[0].Rows[0]["membership_status_desc"]);
                        LsMemStatusCode = Convert.ToString(dtDS.Tables[0].Rows[0]["membership_status_id"]);
                        LdtMemSince = Convert.ToDateTime(dtDS.Tables[0].Rows[0]["member_start"]);
                        LdtMemUpto = Convert.ToDateTime(dtDS.Tables[0].Rows[0]["member_end"]);
                        LsCreditLimit = Convert.ToString(dtDS.Tables[0].Rows[0]["credit_limit"]);
                        LsCreditStatus = Convert.ToString(dtDS.Tables[0].Rows[0]["credit_status_desc"]);
                        LsPostnInClub = Convert.ToString(dtDS.Tables[0].Rows[0]["position_in_club"]);
                        LdtPositionUpto = Convert.ToDateTime(dtDS.Tables[0].Rows[0]["position_upto"]);
                        LsModeOfComm = Convert.ToString(dtDS.Tables[0].Rows[0]["preferred_comm_mode"]);
                        LsImagePhoto = Convert.ToString(dtDS.Tables[0].Rows[0]["imgurl"]);
                        LsImageSign = Convert.ToString(dtDS.Tables[0].Rows[0]["signurl"]);
                        LsChainID = Convert.ToString(dtDS.Tables[0].Rows[0]["chain_id"]);
                        LsCreditlimitenabled=Convert.ToString(dtDS.Tables[0].Rows[0]["credit_enabled"]);
                        LsCreditlimitzero=Convert.ToString(dtDS.Tables[0].Rows[0]["credit_allowed"]);
                        LsCreditsuspended=Convert.ToString(dtDS.Tables[0].Rows[0]["credit_status"]);
                        LsMemberRegistered = Convert.ToString(dtDS.Tables[0].Rows[0]["member_registered"]);
                        LsBday_Flag =Convert.ToString(dtDS.Tables[0].Rows[0]["birthday_flag"]);
                        LsAday_Flag =Convert.ToString(dtDS.Tables[0].Rows[0]["annivrsry_flag"]);
                        Lscreditar_id = Convert.ToString(dtDS.Tables[0].Rows[0]["creditar_id"]);
                        LsShowRegisterbtn = Convert.ToString(dtDS.Tables[0].Rows[0]["showregisterbutton"]);
                        LsIsFacility = Convert.ToString(dtDS.Tables[0].Rows[0]["is_facility"]);
                        Lscredit_status_reason= Convert.ToString(dtDS.Tables[0].Rows[0]["credit_status_reason"]);
                        Lscredit_reason_capability = Convert.ToString(dtDS.Tables[0].Rows[0]["credit_reason_capability"]);
                        LsNationality = Convert.ToString(dtDS.Tables[0].Rows[0]["NATIONALITY"]);
                        LsProfileType = Convert.ToString(dtDS.Tables[0].Rows[0]["profile_type"]);
                        LsGstNo = Convert.ToString(dtDS.Tables[0].Rows[0]["doc_number"]);
                        LsSTATE = Convert.ToString(dtDS.Tables[0].Rows[0]["issued_at"]);
                        LsArid =Convert.ToString(dtDS.Tables[0].Rows[0]["ar_id"]);
                        LsPanNo = Convert.ToString(dtDS.Tables[0].Rows[0]["pan_no"]);
                        Lsnotes = Convert.ToString(dtDS.Tables[0].Rows[0]["notes"]);
                        Lswebprolificinstalled = Convert.ToString(dtDS.Tables[0].Rows[0]["webprolificinstalled"]);
                        Lsinamge = Convert.ToString(dtDS.Tables[0].Rows[0]["inamge"]);
                        Lsinamge_int = Convert.ToString(dtDS.Tables[0].Rows[0]["inamge_int"]);
                    }
                    // The eighth table carries label and value column pairs, such as Flatlbl with
                    // Fltno and Relgnlbl with Relgn. Each pair is copied into a description field
                    // and a value field. Every named column must exist, or the read throws and the
                    // load ends in the catch.
                    if (dtDS.Tables[7].Rows.Count > 0)
                    {
                        if (dtDS.Tables[7].Rows[0]["Fltno"] != null)
                        {
                            LsField_Code= Convert.ToString(dtDS.Tables[7].Rows[0]["Flatlbl"]);
                            LsFlat_No = Convert.ToString(dtDS.Tables[7].Rows[0]["Fltno"]);
                        }

                        if (dtDS.Tables[7].Rows[0]["Relgn"] != null)
                        { 
                            LsReligion_desc = Convert.ToString(dtDS.Tables[7].Rows[0]["Relgnlbl"]);
                            LsReligion_Value = Convert.ToString(dtDS.Tables[7].Rows[0]["Relgn"]); 
                        }
                        if (dtDS.Tables[7].Rows[0]["Carno"] != null)
                        {
                            LsCarNoDesc = Convert.ToString(dtDS.Tables[7].Rows[0]["Carnolbl"]);
                            LsCarNo = Convert.ToString(dtDS.Tables[7].Rows[0]["Carno"]);
                        }
                        if (dtDS.Tables[7].Rows[0]["Strtno"] != null)
                        {
                            LsStreetNoDesc = Convert.ToString(dtDS.Tables[7].Rows[0]["Strtnolbl"]);
                            LsStreenNo = Convert.ToString(dtDS.Tables[7].Rows[0]["Strtno"]);
                        }

                        if (dtDS.Tables[7].Rows[0]["Hbsts"] != null)
                        {
                            LsHBStatusDesc = Convert.ToString(dtDS.Tables[7].Rows[0]["Hbstslbl"]);
                            LsHBStatus = Convert.ToString(dtDS.Tables[7].Rows[0]["Hbsts"]);
                        }



                    }
                    // The facility flag is only ever set to true here and is never reset to false,
                    // so a true value from an earlier load stays true.
                    if (dtDS.Tables.Count > 1)
                    {
                        if (dtDS.Tables[1].Rows.Count > 0)
                        {
                            LbFacility_AvailFortheDay = true;
                        }
                    }
                    // The ninth table must have at least one row, because its first row is read
                    // without a row-count check.
                    LsGst_Installed = Convert.ToString(dtDS.Tables[8].Rows[0]["GST_installed"]);
                    LsCharge_details = Convert.ToString(dtDS.Tables[8].Rows[0]["charge_dtls_flag"]);

                    // Defaults are assigned before the optional tenth table is checked. With
                    // exactly nine tables the caller gets false and "0.00", and with ten or more
                    // the values come from that table. If an earlier step throws, the caller's own
                    // values for these references stay unchanged.
                    clubMainEntity = false;
                    osAmount = "0.00";
                    if (dtDS.Tables.Count > 9)
                    {
                        // Only the exact string "Y" gives true. "y", "N" or a DBNull (converted to
                        // "") all give false.
                        clubMainEntity = Convert.ToString(dtDS.Tables[9].Rows[0]["clubmain"]) == "Y" ? true : false;
                        osAmount = Convert.ToString(dtDS.Tables[9].Rows[0]["closing"]);
                    }
                }
                blnresult = true;

            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        public bool LoadDiscount(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[2];
            Arguments[0] = new SqlParameter("@code", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_memberviewDiscountdtls", Arguments);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Discount";
                    blnresult = true;
                }
                else
                {
                    blnresult = false;
                }

            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        /// <summary>
        /// Same pattern as LoadDiscount against clb_profile_memberviewRoomRatedtls. The first table
        /// is named "MemRate" and the method returns false on an empty result.
        /// </summary>
        public bool LoadMemRate(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[2];
            Arguments[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_memberviewRoomRatedtls", Arguments);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemRate";
                    blnresult = true;
                }
                else
                {
                    blnresult = false;
                }


            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        /// <summary>
        /// Same pattern as LoadDiscount, plus the fixed calling screen "MNQ" that LoadRecords also
        /// sends. The first table is named "Dependent".
        /// </summary>
        public bool LoadDependent(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[3];
            Arguments[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;
            Arguments[2] = new SqlParameter("@calling_screen", SqlDbType.NVarChar, 10);
            Arguments[2].Value = "MNQ";

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,  "clb_profile_memberviewDependentdtls", Arguments);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Dependent";
                    blnresult = true;
                }
                else
                {
                    blnresult = false;
                }

            }
            catch (Exception ex)
            {

                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        /// <summary>
        /// Sends member, property, department and business date to
        /// clb_profile_memberviewFacilitydtls. Only the second table is renamed to "Facility", and
        /// the first keeps its default name. The procedure must therefore return at least two
        /// tables, or the rename throws and false is returned.
        /// </summary>
        public bool LoadFacility(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[4];
            Arguments[0] = new SqlParameter("@code", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;
            Arguments[2] = new SqlParameter("@dept_code", SqlDbType.NVarChar, 2);
            Arguments[2].Value = LsDeptcode;
            Arguments[3] = new SqlParameter("@business_date", SqlDbType.DateTime);
            // Any LdtBusinessDate in year 1900 is sent as NULL instead of as a date, so that year
            // acts as the "no date" marker for this parameter.
            if (LdtBusinessDate.Year == 1900)
            {
                Arguments[3].Value = DBNull.Value;
            }
            else
            {
                Arguments[3].Value = LdtBusinessDate;
            }

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_memberviewFacilitydtls", Arguments);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[1].TableName = "Facility";
                    blnresult = true;
                }
                else
                {
                    blnresult = false;
                }

            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        /// <summary>
        /// Runs clb_profile_memberviewVisit and names the first two tables "VisitDates" and
        /// "Visits". Both must be present, or the second rename throws and the catch returns false
        /// with ds already assigned.
        /// </summary>
        public bool LoadMemVisit(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[2];
            Arguments[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;
         
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_memberviewVisit", Arguments);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "VisitDates";
                    blnresult = true;
                    ds.Tables[1].TableName = "Visits";
                    blnresult = true;
                }
                else
                {
                    blnresult = false;
                }

            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        public bool AmountChargeDetails(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[3];
            Arguments[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Arguments[0].Value = LsMemID;
            Arguments[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[1].Value = LsPropertyID;
            Arguments[2] = new SqlParameter("@mis_date", SqlDbType.DateTime);
            Arguments[2].Value = LsmisDate;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING,  "clb_fetch_memberchargedetails", Arguments);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "amountChargeDetails";
                    blnresult = true;
                }
                else
                {
                    blnresult = false;
                }
            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }
        /// <summary>
        /// Runs clb_settings_saveMemberViewRegister for LsMemID at the given property and reads the
        /// procedure's outputs afterwards. Here the menu id is sent as an Int from LiMenuId and the
        /// user code allows ten characters. FreezeRecord, by contrast, sends LsMenuId as text and
        /// allows four characters for the user code.
        /// </summary>
        public bool Register(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnresult = false;
            SqlParameter[] Arguments = new SqlParameter[6];

            Arguments[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            Arguments[0].Value = LsPropertyID;
            Arguments[1] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            Arguments[1].Value = LsMemID;
            Arguments[2] = new SqlParameter("@menu_id", SqlDbType.Int);
            Arguments[2].Value = LiMenuId;
            Arguments[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
            Arguments[3].Value = LsUserCode;
            Arguments[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            Arguments[4].Direction = ParameterDirection.Output;
            Arguments[5] = new SqlParameter("@return_status", SqlDbType.Int);
            Arguments[5].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING,  CommandType.StoredProcedure, "clb_settings_saveMemberViewRegister", Arguments);
                // As in FreezeRecord, success means an @return_status of exactly 1, and any other
                // value is reported as false.
                if (Convert.ToInt32(Arguments[5].Value) == 1)
                {
                    blnresult = true;
                }
                else
                {
                    blnresult = false;
                }
                // The @error_code text is passed back on both outcomes once the call completes. A
                // DBNull output becomes an empty string.
                ReturnMessage = Convert.ToString(Arguments[4].Value);

            }
            catch (Exception ex)
            {
                blnresult = false;
                CatchMessage = ex.Message;
            }
            return blnresult;
        }

    }
}
