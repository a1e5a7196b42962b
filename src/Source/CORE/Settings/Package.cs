/*
 * Holds one club package's settings and moves them to and from the database through stored
 * procedures run by DataHelper. Callers set the properties first, because every fetch and save
 * reads the private fields behind them as parameters, and LoadRecords writes fields back from the
 * first row it receives. SaveRecord runs a fixed chain: ValidatePackage, then GeneratePriceXML and
 * GenerateTemplateXML, whose XML strings are kept in fields and passed on to the save procedure.
 * Every database method shares the static CoreCommon.CONNECTION_STRING, calling
 * GetConnectionString with ConfigPath only while that string is empty. Each method wraps its
 * database call in a try block that returns false and puts the exception message in CatchMessage.
 */
using System;
using System.Data;
using WebClub.DAL;
using System.Text;
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class Package
    {
        private string LsCode = string.Empty;
        private string LsName = string.Empty;
        /// <summary>
        /// Kept as text, but SaveRecord sends it through an Int parameter. The value must therefore
        /// parse as a whole number when the command runs. Otherwise the conversion error is raised
        /// inside the save's try block, and the method returns false.
        /// </summary>
        private string LsExtensionDays = string.Empty;
        private string LsChargeCode = string.Empty;
        private string LsChargeDesc = string.Empty;
        private string LsDesc = string.Empty;
        private string LsSalesChargeCode = string.Empty;
        private string LsSalesChargeDesc = string.Empty;
        private string LsForPropertyId = string.Empty;
        /// <summary>
        /// Mode flag passed to the save procedures. ValidatePackage skips the business-date check
        /// when it is "U". SavePackageInfo fills created_by for "I" and modified_by for "U".
        /// </summary>
        private string LsMode = string.Empty;
        private string LiMenuId = string.Empty;
        private string LsUserCode = string.Empty;
        private string LsFreeze = "N";
        private string LsTermID = string.Empty;
        /// <summary>
        /// Price XML built by GeneratePriceXML. That method assigns it only for a non-empty price
        /// array, so an earlier value stays in place across calls otherwise.
        /// </summary>
        private string LsXMLPrice = string.Empty;
        /// <summary>
        /// Written by GenerateRevenueXML from the revenue rows, under a &lt;main&gt;&lt;revenue&gt;
        /// root.
        /// </summary>
        private string LsXMLRevenue = string.Empty;
        private string LsXMLTemplate = string.Empty;
        /// <summary>
        /// Set by LoadRecords from the first row of the fourth result set, column
        /// control_value_char.
        /// </summary>
        private string LsDefCurr = string.Empty;
        /// <summary>
        /// Written by GenerateCalXML from the rows it is given, under a &lt;main&gt;&lt;cal&gt;
        /// root.
        /// </summary>
        private string LsXMLCal = string.Empty;
        private string LsInclusive = string.Empty;
        private string LsTaxtype = string.Empty;
        /// <summary>
        /// When this trims to "O", ValidatePackage also requires a season id on every live price
        /// row.
        /// </summary>
        private string LsRecurring = string.Empty;
        private string LsPeriodicity = string.Empty;

        /// <summary>
        /// Both validity dates start at DateTime.MinValue. LoadRecords sets them to 1 Jan 1900 when
        /// no package row is found, and ValidatePackage reports that value as missing.
        /// </summary>
        private DateTime Ldtvalidfrom;
        private DateTime Ldtvalidto;
        /// <summary>
        /// Compared with the start date during validation of any save whose mode is not "U".
        /// </summary>
        private DateTime LdtDateBusiness;
        /// <summary>
        /// Set by CalculateBaseAmount from the procedure's money output when the returned status is
        /// 1.
        /// </summary>
        private double ldblBaseAmnt;
        private double ldbltotAmnt;
        private double ldbltaxAmnt;
        private double LdbPrice;

        public Package()
        {

        }
        /// <summary>
        /// These three auto-properties are read only by SavePackageInfo. It converts PKG_INFO_SEQNO
        /// with Convert.ToInt32 before its try block: a null value becomes 0, and non-numeric text
        /// throws to the caller. The two date strings are passed as text of up to 20 characters.
        /// </summary>
        public string PKG_INFO_SEQNO { get; set; }
        public string PKG_INFO_FROMDT { get; set; }
        public string PKG_INFO_TODt { get; set; }
        public string CODE
        {
            set { LsCode = value; }
            get { return LsCode; }
        }

        public string MODE
        {
            set { LsMode = value; }
            get { return LsMode; }
        }

        public string NAME
        {
            set { LsName = value; }
            get { return LsName; }
        }
        public string EXTENSIONPERIODINDAYS
        {
            set { LsExtensionDays = value; }
            get { return LsExtensionDays; }
        }
        public string CHARGE_CODE
        {
            set { LsChargeCode = value; }
            get { return LsChargeCode; }
        }
        public string RECURRING
        {
            set { LsRecurring = value; }
            get { return LsRecurring; }
        }
        public string PERIODICITY
        {
            set { LsPeriodicity = value; }
            get { return LsPeriodicity; }
        }

        public string CHARGE_DESC
        {
            set { LsChargeDesc = value; }
            get { return LsChargeDesc; }
        }

        public string LONG_DESCRIPTION
        {
            set { LsDesc = value; }
            get { return LsDesc; }
        }

        public string SALES_CHARGE_CODE
        {
            set { LsSalesChargeCode = value; }
            get { return LsSalesChargeCode; }
        }
        public string SALES_CHARGE_DESCRIPTION
        {
            set { LsSalesChargeDesc = value; }
            get { return LsSalesChargeDesc; }
        }
        public string FOR_PROPERTY_ID
        {
            set { LsForPropertyId = value; }
            get { return LsForPropertyId; }
        }

        public string MENU_ID
        {
            set { LiMenuId = value; }
            get { return LiMenuId; }
        }

        public string USER_CODE
        {
            set { LsUserCode = value; }
            get { return LsUserCode; }
        }
        public string TERM_ID
        {
            set { LsTermID = value; }
            get { return LsTermID; }
        }

        public string DEFAULT_CURRENCY
        {
            set { LsDefCurr = value; }
            get { return LsDefCurr; }
        }
        public string FREEZE
        {
            set { LsFreeze = value; }
            get { return LsFreeze; }
        }
        public DateTime VALID_FROM
        {
            set { Ldtvalidfrom = value; }
            get { return Ldtvalidfrom; }
        }
        public DateTime VALID_TO
        {
            set { Ldtvalidto = value; }
            get { return Ldtvalidto; }
        }
        public double BASE_AMOUNT
        {
            set { ldblBaseAmnt = value; }
            get { return ldblBaseAmnt; }
        }
        public double TOT_AMOUNT
        {
            set { ldbltotAmnt = value; }
            get { return ldbltotAmnt; }
        }
        public double TAX_AMOUNT
        {
            set { ldbltaxAmnt = value; }
            get { return ldbltaxAmnt; }
        }

        public string TAX_INCLUSIVE
        {
            set { LsInclusive = value; }
            get { return LsInclusive; }
        }

        public double PRICE
        {
            set { LdbPrice = value; }
            get { return LdbPrice; }
        }

        public string TAX_TYPE
        {
            set { LsTaxtype = value; }
            get { return LsTaxtype; }
        }


        /// <summary>
        /// Must be set before SaveRecord for a new package. ValidatePackage refuses the save when
        /// this date is later than VALID_FROM. Left at its default DateTime.MinValue, it never
        /// causes that refusal.
        /// </summary>
        public DateTime DateBusiness
        {
            set { LdtDateBusiness = value; }
            get { return LdtDateBusiness; }
        }

        /// <summary>
        /// To Fetch the Pacakges that are avaiable in the Settings
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool FetchBrowserList(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            // Returns true whenever the procedure runs without throwing, even if no table comes
            // back. CODE and NAME act as the search filters. The declared sizes cut the code to 10
            // characters and the name to 30 before they are sent.
            bool LbRes = false;

            SqlParameter[] LObjParams = new SqlParameter[4];

            LObjParams[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 10); LObjParams[0].Value = LsCode;
            LObjParams[1] = new SqlParameter("@search_desc", SqlDbType.NVarChar, 30); LObjParams[1].Value = LsName;
            LObjParams[2] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); LObjParams[2].Value = LsPropertyID;
            LObjParams[3] = new SqlParameter("@for_property_id", SqlDbType.NChar, 5); LObjParams[3].Value = LsForPropertyId;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchpackageBrw", LObjParams);

                // Only the first result set is renamed, so callers look it up as "BrowserList".
                // With no result set, the DataSet is returned with no tables to name.
                if (ds.Tables.Count > 0)
                    ds.Tables[0].TableName = "BrowserList";

                LbRes = true;
            }
            catch (Exception Excep)
            {
                LbRes = false;
                CatchMessage = Excep.Message;
            }

            return LbRes;
        }

        /// <summary>
        /// To Fetch the Pacakges that are avaiable in the Settings
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool LoadRecords(string ConfigPath, string LsPropertyID, string LsUserID, ref DataSet ds, ref string CatchMessage)
        {
            // Loads one package by CODE and copies the first row's columns into the fields, so
            // after a true return the properties describe that package. The result sets are also
            // renamed for the caller.
            bool LbRes = false;
            string LsSql = string.Empty;

            SqlParameter[] LObjParams = new SqlParameter[3];

            // @package_code is declared four characters long, so a longer CODE is cut to its first
            // four before the lookup.
            LObjParams[0] = new SqlParameter("@package_code", SqlDbType.NVarChar, 4); LObjParams[0].Value = LsCode;
            LObjParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); LObjParams[1].Value = LsPropertyID;
            LObjParams[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 10); LObjParams[2].Value = LsUserID;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchpackagedtls", LObjParams);

                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only code, name and long description are trimmed. The other string
                        // columns are stored as the database returns them.
                        LsCode = Convert.ToString(ds.Tables[0].Rows[0]["package_id"]).Trim();
                        LsName = Convert.ToString(ds.Tables[0].Rows[0]["package_name"]).Trim();
                        LsDesc = Convert.ToString(ds.Tables[0].Rows[0]["package_long_desc"]).Trim();
                        // Convert.ToDateTime throws on a DBNull start or end date. The catch turns
                        // that into a false return, with the fields assigned above this line
                        // already updated.
                        Ldtvalidfrom = Convert.ToDateTime(ds.Tables[0].Rows[0]["start_date"]);
                        Ldtvalidto = Convert.ToDateTime(ds.Tables[0].Rows[0]["end_date"]);
                        LsFreeze = Convert.ToString(ds.Tables[0].Rows[0]["frozen_by"]);
                        LsInclusive = Convert.ToString(ds.Tables[0].Rows[0]["taxes"]);
                        LsExtensionDays = Convert.ToString(ds.Tables[0].Rows[0]["extension_period_in_days"]);
                        LsChargeCode = Convert.ToString(ds.Tables[0].Rows[0]["charge_code"]);
                        LsChargeDesc = Convert.ToString(ds.Tables[0].Rows[0]["description"]);
                        LsRecurring = Convert.ToString(ds.Tables[0].Rows[0]["recurring_flag"]);
                        LsPeriodicity = Convert.ToString(ds.Tables[0].Rows[0]["pkg_periodicity"]);
                    }
                    else
                    {
                        // An empty result leaves both dates at the value ValidatePackage treats as
                        // unset. A new package started from an empty load therefore fails
                        // validation until both dates are entered.
                        Ldtvalidfrom = Convert.ToDateTime("01Jan1900");
                        Ldtvalidto = Convert.ToDateTime("01Jan1900");
                    }
                    // Tables are named by position, so the procedure must return at least six
                    // result sets in this order. If it returns fewer, the collection indexer
                    // throws, and the catch turns that into a false return. The fourth set keeps
                    // its name and is read only for the default currency.
                    ds.Tables[0].TableName = "Pricing";
                    ds.Tables[1].TableName = "Revenue";
                    ds.Tables[2].TableName = "FacilityTemplates";
                    ds.Tables[4].TableName = "ChargeCode";
                    ds.Tables[5].TableName = "LockInfo";

                    // With no rows in the fourth set, the default currency keeps whatever value it
                    // held before.
                    if (ds.Tables[3].Rows.Count > 0)
                        LsDefCurr = Convert.ToString(ds.Tables[3].Rows[0]["control_value_char"]);
                }
                LbRes = true;
            }
            catch (Exception Excep)
            {
                LbRes = false;
                CatchMessage = Excep.Message;
            }
            finally
            {
                if (ds != null)
                    ds.Dispose();
            }
            return LbRes;
        }

        /// <summary>
        /// To Fetch the Pacakges that are avaiable in the Settings without Xml DAta.
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool FetchPackageDetails(string ConfigPath, ref DataSet ds, string LsPropertyID, ref string CatchMessage)
        {
            // Runs the same details procedure as LoadRecords but leaves every field untouched and
            // names only the first two tables. The user sent is USER_CODE, declared with room for
            // 50 characters rather than the 10 that LoadRecords uses.
            bool LbRes = false;
            string LsSql = string.Empty;

            SqlParameter[] LObjParams = new SqlParameter[3];

            LObjParams[0] = new SqlParameter("@package_code", SqlDbType.NVarChar, 4); LObjParams[0].Value = LsCode;
            LObjParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); LObjParams[1].Value = LsPropertyID;
            LObjParams[2] = new SqlParameter("@user_id", SqlDbType.NVarChar, 50); LObjParams[2].Value = USER_CODE;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchpackagedtls", LObjParams);

                // Naming the second table requires at least two result sets whenever any come
                // back. Otherwise the indexer throws, and the catch returns false.
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Pricing";
                    ds.Tables[1].TableName = "Revenue";
                }
                LbRes = true;
            }
            catch (Exception Excep)
            {
                LbRes = false;
                CatchMessage = Excep.Message;
            }

            return LbRes;
        }

        /// <summary>
        /// To Save the details of the Pacakges that are made in the Settings
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool SaveRecord(string ConfigPath, string LsPropertyID, PackagePricing[] ArgsObjPrice, PackageFacilityTemplates[] ArgsObjTempl, ref string ReturnMessage, ref string CatchMessage)
        {
            // Each stage must succeed before the next one runs. Validation comes first, then the
            // price XML and template XML are built into fields, and only then is the save
            // procedure called. A failing stage leaves its message in ReturnMessage or
            // CatchMessage, and the method returns false without reaching the database.
            bool LbRes = false;

            if (ValidatePackage(ArgsObjPrice, ArgsObjTempl, LsRecurring, ref ReturnMessage, ref CatchMessage))
            {
                if (GeneratePriceXML(ArgsObjPrice, ref CatchMessage, ref ReturnMessage))
                {
                    if (GenerateTemplateXML(ArgsObjTempl, ref CatchMessage, ref ReturnMessage))
                    {
                        // Twenty-one parameters in all. The last four carry the extension period,
                        // charge code, recurring flag and periodicity, which LoadRecords reads
                        // back from the same-named columns.
                        SqlParameter[] LObjParams = new SqlParameter[21];

                        LObjParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); LObjParams[0].Value = LsPropertyID;
                        LObjParams[1] = new SqlParameter("@mode", SqlDbType.NVarChar, 2); LObjParams[1].Value = LsMode;
                        LObjParams[2] = new SqlParameter("@package_id", SqlDbType.NChar, 8); LObjParams[2].Value = LsCode.Trim();
                        LObjParams[3] = new SqlParameter("@package_name", SqlDbType.VarChar, 60); LObjParams[3].Value = LsName.Trim();
                        // LsDesc feeds both @package_desc and @pricing_desc. Each is sized 60, so
                        // only the first 60 characters of the description reach the procedure.
                        LObjParams[4] = new SqlParameter("@package_desc", SqlDbType.VarChar, 60); LObjParams[4].Value = LsDesc.Trim();
                        LObjParams[5] = new SqlParameter("@pricing_desc", SqlDbType.VarChar, 60); LObjParams[5].Value = LsDesc.Trim();
                        LObjParams[6] = new SqlParameter("@taxtype", SqlDbType.NChar, 1); LObjParams[6].Value = LsInclusive.Trim();
                        LObjParams[7] = new SqlParameter("@start_date", SqlDbType.DateTime); LObjParams[7].Value = Ldtvalidfrom;
                        LObjParams[8] = new SqlParameter("@end_date", SqlDbType.DateTime); LObjParams[8].Value = Ldtvalidto;
                        LObjParams[9] = new SqlParameter("@xml_price", SqlDbType.NText);

                        if (LsXMLPrice.Trim() != "")
                            LObjParams[9].Value = LsXMLPrice;
                        else
                            LObjParams[8].Value = DBNull.Value;

                        LObjParams[10] = new SqlParameter("@xml_templates", SqlDbType.NText);

                        if (LsXMLTemplate.Trim() != "")
                            LObjParams[10].Value = LsXMLTemplate;
                        else
                            LObjParams[9].Value = DBNull.Value;

                        LObjParams[11] = new SqlParameter("@freeze", SqlDbType.NVarChar, 1); LObjParams[11].Value = LsFreeze;
                        LObjParams[12] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4); LObjParams[12].Value = LsUserCode;
                        LObjParams[13] = new SqlParameter("@menu_id", SqlDbType.NChar, 10); LObjParams[13].Value = LiMenuId;
                        LObjParams[14] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50); LObjParams[14].Value = LsTermID;
                        // @error_code and @return_status are outputs read after the call. A status
                        // of 1 means success, and the error text is copied to ReturnMessage either
                        // way.
                        LObjParams[15] = new SqlParameter("@error_code", SqlDbType.VarChar, 255); LObjParams[15].Direction = ParameterDirection.Output;
                        LObjParams[16] = new SqlParameter("@return_status", SqlDbType.Int); LObjParams[16].Direction = ParameterDirection.Output;

                        //For extension
                        LObjParams[17] = new SqlParameter("@extension_period_in_days", SqlDbType.Int); LObjParams[17].Value = LsExtensionDays;
                        // Charge code, recurring flag and periodicity are fixed-length Char values
                        // of 4, 1 and 10 characters.
                        LObjParams[18] = new SqlParameter("@charge_code", SqlDbType.Char, 4); LObjParams[18].Value = LsChargeCode;
                        LObjParams[19] = new SqlParameter("@recurring_flag", SqlDbType.Char, 1); LObjParams[19].Value = LsRecurring;
                        LObjParams[20] = new SqlParameter("@pkg_periodicity", SqlDbType.Char, 10); LObjParams[20].Value = LsPeriodicity;

                        try
                        {
                            if (CoreCommon.CONNECTION_STRING == string.Empty)
                            {
                                CoreCommon.GetConnectionString(ConfigPath);
                            }
                            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_savepackagedtls", LObjParams);

                            // If the procedure leaves the status unset, it comes back as DBNull.
                            // Convert.ToInt32 throws on DBNull, and the catch reports that as
                            // failure.
                            if (Convert.ToInt32(LObjParams[16].Value) == 1)
                                LbRes = true;
                            else
                                LbRes = false;

                            ReturnMessage = Convert.ToString(LObjParams[15].Value);
                        }
                        catch (Exception Excep)
                        {
                            LbRes = false;
                            CatchMessage = Excep.Message;
                        }
                    }
                    else
                    {
                        LbRes = false;
                    }
                }
                else
                {
                    LbRes = false;
                }
            }
            else
            {
                LbRes = false;
            }
            return LbRes;
        }

        /// <summary>
        /// To Validate Pacakge
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        private bool ValidatePackage(PackagePricing[] ArgsObjPrice, PackageFacilityTemplates[] ArgsObjTempl, string LsRecurring, ref string ReturnMessage, ref string CatchMessage)
        {
            // Collects each header failure as a code string in LsSb, joined by
            // CoreCommon.STRING_DIVIDER, and returns the joined codes in ReturnMessage. LbSta only
            // ever moves from true to false. Example: a blank code and a blank name give "011",
            // then the divider, then "012". All header checks always run, while the price grid
            // stops at its first failing row.
            bool LbSta = true;
            System.Text.StringBuilder LsSb = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb1 = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb2 = new System.Text.StringBuilder();
            int FlgCnt = 0;
            try
            {

                #region Header

                if (LsCode.Trim() == string.Empty)
                {
                    LbSta = false;
                    LsSb.Append("011");
                }

                if (LsName.Trim() == string.Empty)
                {
                    // The divider is added only when codes are already present, so the joined list
                    // never starts with a divider.
                    LbSta = false; if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER);
                    LsSb.Append("012");
                }

                // A description is rejected only when it is longer than 1000 characters after
                // trimming. An empty description passes.
                if (LsDesc.Trim() != string.Empty && LsDesc.Trim().Length > 1000)
                {
                    LbSta = false; if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER);
                    LsSb.Append("122");
                }


                // 1 Jan 1900 stands for an unset date here, matching what LoadRecords writes when
                // no package is found. The field default, DateTime.MinValue, does not match it.
                if (Ldtvalidfrom == Convert.ToDateTime("01Jan1900"))
                {
                    LbSta = false; if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER);
                    LsSb.Append("358");
                }

                if (Ldtvalidto == Convert.ToDateTime("01Jan1900"))
                {
                    LbSta = false; if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER);
                    LsSb.Append("359");
                }

                // A new package (any mode but "U") must start on or after the business date. With
                // DateBusiness one day after VALID_FROM, Compare returns a positive value and the
                // save is refused. An update may keep a start date that is already past.
                if (Ldtvalidfrom != Convert.ToDateTime("01Jan1900") && LsMode != "U")
                {
                    if (DateTime.Compare(LdtDateBusiness, Ldtvalidfrom) > 0)
                    {
                        LbSta = false; if (LsSb.ToString().Trim() != string.Empty) LsSb.Append("|"); LsSb.Append("689");
                    }
                }

                // An end date before the start date fails. Equal dates pass, because Compare
                // returns zero.
                if (DateTime.Compare(Ldtvalidto, Ldtvalidfrom) < 0)
                {
                    LbSta = false; if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER);
                    LsSb.Append("357");
                }

                // At least one facility template is required. A null array throws here, and the
                // catch turns that into a false return.
                if (ArgsObjTempl.Length == 0)
                {
                    LbSta = false; if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER);
                    LsSb.Append("614");
                }
                #endregion

                #region PriceGrid

                if (ArgsObjPrice.Length != 0)
                {
                    // Rows flagged DELETE_FLAG "Y" are skipped and counted in FlgCnt. Each live
                    // row is checked for a description, a season when recurring is "O", a
                    // periodicity and a positive price, and is then compared with every row after
                    // it.
                    for (int Priceance = 0; Priceance < ArgsObjPrice.Length; Priceance++)
                    {
                        if (ArgsObjPrice[Priceance].DELETE_FLAG != "Y")
                        {
                            if (ArgsObjPrice[Priceance].DESCRIPTION.Trim() == string.Empty)
                            {
                                if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER); LsSb.Append("691");
                                LbSta = false;
                            }

                            if (LsRecurring.Trim() == "O")
                            {
                                if (ArgsObjPrice[Priceance].SEASON_ID.Trim() == string.Empty)
                                {
                                    if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER); LsSb.Append("615");
                                    LbSta = false;
                                }
                            }

                            if (ArgsObjPrice[Priceance].PERIODICITY_ID.Trim() == string.Empty)
                            {
                                if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER); LsSb.Append("334");
                                LbSta = false;
                            }

                            // Zero counts as invalid, so a price must be strictly above 0.
                            if (ArgsObjPrice[Priceance].PRICE <= 0)
                            {
                                if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER); LsSb.Append("609");
                                LbSta = false;
                            }

                            // The row's key is its season, periodicity, membership type and
                            // description, each trimmed and joined with no separator. For example,
                            // S1, M, A and Gold give "S1MAGold".
                            LsSb1.Append(ArgsObjPrice[Priceance].SEASON_ID.Trim()); LsSb1.Append(ArgsObjPrice[Priceance].PERIODICITY_ID.Trim());
                            LsSb1.Append(ArgsObjPrice[Priceance].MEMBERSHIP_TYPE.Trim());
                            LsSb1.Append(ArgsObjPrice[Priceance].DESCRIPTION.Trim());

                            for (int Priceance1 = Priceance + 1; Priceance1 < ArgsObjPrice.Length; Priceance1++)
                            {
                                // LsSb2 is cleared before every comparison. A deleted later row
                                // therefore leaves it empty instead of carrying over the previous
                                // row's key.
                                LsSb2.Remove(0, LsSb2.Length);
                                if (ArgsObjPrice[Priceance1].DELETE_FLAG != "Y")
                                {
                                    LsSb2.Append(ArgsObjPrice[Priceance1].SEASON_ID.Trim()); LsSb2.Append(ArgsObjPrice[Priceance1].PERIODICITY_ID.Trim());
                                    LsSb2.Append(ArgsObjPrice[Priceance1].MEMBERSHIP_TYPE.Trim());
                                    LsSb2.Append(ArgsObjPrice[Priceance1].DESCRIPTION.Trim());
                                }

                                // A match adds one duplicate code and ends the inner scan, so a
                                // key repeated three times is reported only once.
                                if (LsSb1.ToString().Trim() == LsSb2.ToString().Trim())
                                {
                                    if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER); LsSb.Append("610");
                                    LbSta = false; break;
                                }
                            }

                            // Any failure so far ends the grid scan, header failures included. In
                            // that case only the first live row is checked, and later rows are
                            // never examined.
                            if (LbSta == false)
                                break;

                            // Both key builders are emptied so the next outer row starts its key
                            // from nothing.
                            LsSb1.Remove(0, LsSb1.Length); LsSb2.Remove(0, LsSb2.Length);
                        }
                        else
                        {
                            FlgCnt = FlgCnt + 1;
                        }
                    }
                    // When every row is flagged deleted, for example three rows all "Y", FlgCnt
                    // reaches 3 and the grid is reported as having no live price. A break above
                    // leaves FlgCnt below the array length, so this code is added only when the
                    // scan ran to the end.
                    if (FlgCnt == ArgsObjPrice.Length)
                    {
                        if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER); LsSb.Append("641");
                        LbSta = false;
                    }
                }
                else
                {
                    // An empty price array gets a code of its own, separate from the all-deleted
                    // case.
                    if (LsSb.ToString().Trim() != string.Empty) LsSb.Append(CoreCommon.STRING_DIVIDER);
                    LsSb.Append("640"); LbSta = false;
                }
                #endregion

                // ReturnMessage is assigned even on success, when it holds an empty string.
                ReturnMessage = LsSb.ToString().Trim();
            }
            catch (Exception Excep)
            {
                LbSta = false;
                CatchMessage = Excep.Message.Trim();
            }
            return LbSta;
        }

        /// <summary>
        /// To Generate the Pricing XML of the Pacakge
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        private bool GeneratePriceXML(PackagePricing[] ArgsObjPrice, ref string CatchMessage, ref string ReturnMessage)
        {
            // Builds one <row> inside <main><price> for each entry whose PRICING_ID is not empty.
            // Free-text values are wrapped in CDATA sections, so characters such as & or < need no
            // escaping. Deleted rows are written too, carrying their delete_flag. An empty array
            // returns true and leaves LsXMLPrice as it was.
            bool LbSta = true;
            System.Text.StringBuilder LsSb = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb1 = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb2 = new System.Text.StringBuilder();

            try
            {

                if (ArgsObjPrice.Length != 0)
                {
                    LsSb.Append("<main><price>");

                    for (int Priceance = 0; Priceance < ArgsObjPrice.Length; Priceance++)
                    {
                        // Entries whose PRICING_ID converts to an empty string are left out of the
                        // XML entirely.
                        if (Convert.ToString(ArgsObjPrice[Priceance].PRICING_ID) != "")
                        {
                            LsSb.Append("<row>");
                            LsSb.Append("<pricing_id>" + Convert.ToString(ArgsObjPrice[Priceance].PRICING_ID) + "</pricing_id>");
                            LsSb.Append("<pricing_desc><![CDATA[" + Convert.ToString(ArgsObjPrice[Priceance].DESCRIPTION) + "]]></pricing_desc>");
                            LsSb.Append("<season_id><![CDATA[" + ArgsObjPrice[Priceance].SEASON_ID + "]]></season_id>");
                            LsSb.Append("<periodicity_id><![CDATA[" + ArgsObjPrice[Priceance].PERIODICITY_ID + "]]></periodicity_id>");
                            LsSb.Append("<membership_type><![CDATA[" + ArgsObjPrice[Priceance].MEMBERSHIP_TYPE + "]]></membership_type>");
                            LsSb.Append("<dependent_allowed><![CDATA[" + ArgsObjPrice[Priceance].DEPENDENT_ALLOWED + "]]></dependent_allowed>");
                            // Convert.ToString formats PRICE with the current culture's number
                            // format.
                            LsSb.Append("<price><![CDATA[" + Convert.ToString(ArgsObjPrice[Priceance].PRICE) + "]]></price>");
                            LsSb.Append("<delete_flag><![CDATA[" + Convert.ToString(ArgsObjPrice[Priceance].DELETE_FLAG) + "]]></delete_flag>");
                            LsSb.Append("<mode><![CDATA[" + Convert.ToString(ArgsObjPrice[Priceance].MODE) + "]]></mode>");
                            LsSb.Append("<changed><![CDATA[" + Convert.ToString(ArgsObjPrice[Priceance].CHANGED) + "]]></changed>");
                            LsSb.Append("<admin_charge><![CDATA[" + Convert.ToString(ArgsObjPrice[Priceance].ADMIN_CHARGE) + "]]></admin_charge>");
                            LsSb.Append("<extension_charge><![CDATA[" + Convert.ToString(ArgsObjPrice[Priceance].EXTENSION_CHARGE) + "]]></extension_charge>");
                            // row_id is the array position plus one, not a count of written rows.
                            // If the second of three entries is skipped, the written rows carry
                            // ids 1 and 3.
                            LsSb.Append("<row_id>" + Convert.ToString(Priceance + 1) + "</row_id>");
                            LsSb.Append("</row>");
                        }
                    }
                    LsSb.Append("</price>");
                    LsSb.Append("</main>");
                    LsXMLPrice = LsSb.ToString();
                    LbSta = true;
                }
            }
            catch (Exception Excep)
            {
                CatchMessage = Excep.Message;
                LbSta = false;
            }
            return LbSta;
        }

        /// <summary>
        /// To Generate the Revenue XML of the Pacakge
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        private bool GenerateRevenueXML(PackageRevenue[] ArgsObjRev, ref string CatchMessage, ref string ReturnMessage)
        {
            // Follows the same pattern as the price XML but under <main><revenue>. Rows are kept
            // by a non-empty REVENUE_ID, and each carries PRICING_ID alongside its own id. The
            // result is kept in LsXMLRevenue, and an empty array leaves that field unchanged.
            bool LbSta = true;
            System.Text.StringBuilder LsSb = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb1 = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb2 = new System.Text.StringBuilder();

            try
            {
                if (ArgsObjRev.Length != 0)
                {
                    LsSb.Append("<main><revenue>");

                    for (int Revenue = 0; Revenue < ArgsObjRev.Length; Revenue++)
                    {
                        if (Convert.ToString(ArgsObjRev[Revenue].REVENUE_ID) != "")
                        {
                            LsSb.Append("<row>");
                            LsSb.Append("<pricing_id>" + Convert.ToString(ArgsObjRev[Revenue].PRICING_ID) + "</pricing_id>");
                            LsSb.Append("<revenue_id>" + Convert.ToString(ArgsObjRev[Revenue].REVENUE_ID) + "</revenue_id>");
                            LsSb.Append("<revenue_property_id><![CDATA[" + ArgsObjRev[Revenue].REVENUE_PROPERTY_ID + "]]></revenue_property_id>");
                            LsSb.Append("<revenue_charge_code><![CDATA[" + ArgsObjRev[Revenue].REVENUE_CHARGE_CODE + "]]></revenue_charge_code>");
                            LsSb.Append("<revenue_amount><![CDATA[" + Convert.ToString(ArgsObjRev[Revenue].REVENUE_AMOUNT) + "]]></revenue_amount>");
                            LsSb.Append("<base_amount><![CDATA[" + Convert.ToString(ArgsObjRev[Revenue].BASE_AMOUNT) + "]]></base_amount>");
                            LsSb.Append("<tax_amount><![CDATA[" + Convert.ToString(ArgsObjRev[Revenue].TAX_AMOUNT) + "]]></tax_amount>");
                            LsSb.Append("<delete_flag><![CDATA[" + Convert.ToString(ArgsObjRev[Revenue].DELETE_FLAG) + "]]></delete_flag>");
                            LsSb.Append("<mode><![CDATA[" + Convert.ToString(ArgsObjRev[Revenue].MODE) + "]]></mode>");
                            LsSb.Append("<changed><![CDATA[" + Convert.ToString(ArgsObjRev[Revenue].CHANGED) + "]]></changed>");
                            LsSb.Append("<row_id>" + Convert.ToString(Revenue + 1) + "</row_id>");
                            LsSb.Append("</row>");
                        }
                    }
                    LsSb.Append("</revenue>");
                    LsSb.Append("</main>");
                    LsXMLRevenue = LsSb.ToString();
                    LbSta = true;
                }
            }
            catch (Exception Excep)
            {
                CatchMessage = Excep.Message;
                LbSta = false;
            }
            return LbSta;
        }

        /// <summary>
        /// To Generate the Facility Template XML of the Pacakge
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        private bool GenerateTemplateXML(PackageFacilityTemplates[] ArgsObjTempl, ref string CatchMessage, ref string ReturnMessage)
        {
            // Writes only the template ids, each with its 1-based array position, under
            // <main><template>. An empty array returns true and leaves LsXMLTemplate unchanged,
            // though validation already rejects an empty template list before SaveRecord gets
            // here.
            bool LbSta = true;
            System.Text.StringBuilder LsSb = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb1 = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb2 = new System.Text.StringBuilder();

            try
            {
                if (ArgsObjTempl.Length != 0)
                {
                    LsSb.Append("<main><template>");
                    for (int Template = 0; Template < ArgsObjTempl.Length; Template++)
                    {
                        // Entries with an empty TEMPLATE_ID are skipped, which leaves gaps in the
                        // row_id sequence.
                        if (Convert.ToString(ArgsObjTempl[Template].TEMPLATE_ID) != "")
                        {
                            LsSb.Append("<row>");
                            LsSb.Append("<facility_template_id>" + Convert.ToString(ArgsObjTempl[Template].TEMPLATE_ID) + "</facility_template_id>");
                            LsSb.Append("<row_id>" + Convert.ToString(Template + 1) + "</row_id>");
                            LsSb.Append("</row>");
                        }
                    }
                    LsSb.Append("</template>");
                    LsSb.Append("</main>");
                    LsXMLTemplate = LsSb.ToString();
                    LbSta = true;
                }
            }
            catch (Exception Excep)
            {
                CatchMessage = Excep.Message;
                LbSta = false;
            }
            return LbSta;
        }

        /// <summary>
        /// To Calculate Base Amount for Sub Total Amount
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool CalculateBaseAmount(string ConfigPath, CalculateBaseAmount[] ArgsObjCal, ref string ReturnMessage, ref string CatchMessage)
        {
            // Sends FOR_PROPERTY_ID, TAX_INCLUSIVE and PRICE to the procedure. When the returned
            // status is 1, the @baseortax_amount output is stored in BASE_AMOUNT. TAX_AMOUNT and
            // TOT_AMOUNT are not set here.
            bool LbRes = false;

            SqlParameter[] LObjParams = new SqlParameter[6];

            LObjParams[0] = new SqlParameter("@property_id", SqlDbType.NText); LObjParams[0].Value = LsForPropertyId;
            LObjParams[1] = new SqlParameter("@inclusive", SqlDbType.Char, 1); LObjParams[1].Value = LsInclusive;
            LObjParams[2] = new SqlParameter("@amount", SqlDbType.Money); LObjParams[2].Value = LdbPrice;
            LObjParams[3] = new SqlParameter("@baseortax_amount", SqlDbType.Money); LObjParams[3].Direction = ParameterDirection.Output;

            LObjParams[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255); LObjParams[4].Direction = ParameterDirection.Output;
            LObjParams[5] = new SqlParameter("@return_status", SqlDbType.Int); LObjParams[5].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_CalculateBaseAmount", LObjParams);

                // On any other status, BASE_AMOUNT keeps its previous value, while the error text
                // is still copied to ReturnMessage.
                if (Convert.ToInt32(LObjParams[5].Value) == 1)
                {
                    ldblBaseAmnt = Convert.ToDouble(LObjParams[3].Value);
                    LbRes = true;
                }
                else
                    LbRes = false;

                ReturnMessage = Convert.ToString(LObjParams[4].Value);
            }
            catch (Exception Excep)
            {
                LbRes = false;
                CatchMessage = Excep.Message;
            }
            return LbRes;
        }

        /// <summary>
        /// To Calculate Base and Tax info from Revenue Grid
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        private bool GenerateCalXML(CalculateBaseAmount[] ArgsObjCal, ref string CatchMessage, ref string ReturnMessage)
        {
            // Writes each entry with a non-empty REVENUE_PROPERTY_ID as a row of property, charge
            // code, amount and 1-based position under <main><cal>. The result is stored in
            // LsXMLCal.
            bool LbSta = true;
            System.Text.StringBuilder LsSb = new System.Text.StringBuilder();
            System.Text.StringBuilder LsSb1 = new System.Text.StringBuilder();

            try
            {
                if (ArgsObjCal.Length != 0)
                {
                    LsSb.Append("<main><cal>");

                    for (int Revenue = 0; Revenue < ArgsObjCal.Length; Revenue++)
                    {
                        if (Convert.ToString(ArgsObjCal[Revenue].REVENUE_PROPERTY_ID) != "")
                        {
                            LsSb.Append("<row>");
                            LsSb.Append("<revenue_property_id><![CDATA[" + ArgsObjCal[Revenue].REVENUE_PROPERTY_ID + "]]></revenue_property_id>");
                            LsSb.Append("<revenue_charge_code><![CDATA[" + ArgsObjCal[Revenue].REVENUE_CHARGE_CODE + "]]></revenue_charge_code>");
                            LsSb.Append("<revenue_amount><![CDATA[" + Convert.ToString(ArgsObjCal[Revenue].REVENUE_AMOUNT) + "]]></revenue_amount>");
                            LsSb.Append("<row_id>" + Convert.ToString(Revenue + 1) + "</row_id>");
                            LsSb.Append("</row>");
                        }
                    }
                    LsSb.Append("</cal>");
                    LsSb.Append("</main>");
                    LsXMLCal = LsSb.ToString();
                    LbSta = true;
                }
            }
            catch (Exception Excep)
            {
                CatchMessage = Excep.Message;
                LbSta = false;
            }
            return LbSta;
        }

        /// <summary>
        /// To Fetch the Pacakges Info Details that will be made in the Settings
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool FetchPackageInfoDetl(string ConfigPath, string LsPropertyID, string LsUserID, int LsSeqNo, string LsSearchOn, ref DataSet ds, ref string CatchMessage)
        {
            // Unlike the other fetches, this one returns true only when at least one result set
            // comes back. An empty DataSet gives false with no message. Three result sets are
            // expected and named in order; with fewer, the indexer throws and the catch returns
            // false.
            bool LbRes = false;

            SqlParameter[] LObjParams = new SqlParameter[4];

            LObjParams[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); LObjParams[0].Value = LsPropertyID;
            LObjParams[1] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6); LObjParams[1].Value = LsUserID;
            LObjParams[2] = new SqlParameter("@seq_no", SqlDbType.Int); LObjParams[2].Value = LsSeqNo;
            // @search_on is a single character, so only the first character of LsSearchOn is sent.
            LObjParams[3] = new SqlParameter("@search_on", SqlDbType.NChar, 1); LObjParams[3].Value = LsSearchOn;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_fetch_package_info", LObjParams);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "HeaderInfo";
                    ds.Tables[1].TableName = "CanFreeze";
                    ds.Tables[2].TableName = "LockInfo";
                    LbRes = true;
                }
            }
            catch (Exception Excep)
            {
                LbRes = false;
                CatchMessage = Excep.Message;
            }
            return LbRes;
        }

        /// <summary>
        /// To Save the Pacakges Info Details that will be made in the Settings
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool SavePackageInfo(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage, ref string newSeq)
        {
            // Saves the package info header. User fields are filled according to the flags: with
            // MODE "U", FREEZE "N" and USER_CODE "AB", created_by and frozen_by are sent empty and
            // modified_by is "AB". newSeq is written only when the status is 1.
            bool LbRes = false;

            SqlParameter[] LObjParams = new SqlParameter[16];

            // This conversion runs outside the try block, so a non-numeric PKG_INFO_SEQNO throws
            // straight to the caller.
            LObjParams[0] = new SqlParameter("@seq_no", SqlDbType.Int); LObjParams[0].Value = Convert.ToInt32(PKG_INFO_SEQNO);
            LObjParams[1] = new SqlParameter("@pkg_id", SqlDbType.NChar, 4); LObjParams[1].Value = CODE;
            LObjParams[2] = new SqlParameter("@pkg_desc", SqlDbType.NVarChar); LObjParams[2].Value = LONG_DESCRIPTION;
            // USER_CODE becomes the freezer only when FREEZE is exactly "Y"; any other value sends
            // an empty string.
            LObjParams[3] = new SqlParameter("@frozen_by", SqlDbType.NVarChar, 100); LObjParams[3].Value = (FREEZE == "Y" ? USER_CODE : "");
            LObjParams[4] = new SqlParameter("@created_by", SqlDbType.NVarChar, 100); LObjParams[4].Value = (MODE == "I" ? USER_CODE : "");
            LObjParams[5] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5); LObjParams[5].Value = LsPropertyID;
            LObjParams[6] = new SqlParameter("@user_id", SqlDbType.NVarChar, 6); LObjParams[6].Value = USER_CODE;
            LObjParams[7] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10); LObjParams[7].Value = MENU_ID;
            LObjParams[8] = new SqlParameter("@modified_by", SqlDbType.NVarChar, 100); LObjParams[8].Value = (MODE == "U" ? USER_CODE : "");
            LObjParams[9] = new SqlParameter("@mode", SqlDbType.VarChar, 1); LObjParams[9].Value = MODE;
            LObjParams[10] = new SqlParameter("@freeze_status", SqlDbType.VarChar, 1); LObjParams[10].Value = FREEZE;
            LObjParams[11] = new SqlParameter("@from_dt", SqlDbType.NVarChar, 20); LObjParams[11].Value = PKG_INFO_FROMDT;
            LObjParams[12] = new SqlParameter("@to_dt", SqlDbType.NVarChar, 20); LObjParams[12].Value = PKG_INFO_TODt;

            LObjParams[13] = new SqlParameter("@error_code", SqlDbType.NVarChar, 255); LObjParams[13].Direction = ParameterDirection.Output;
            LObjParams[14] = new SqlParameter("@return_status", SqlDbType.Int); LObjParams[14].Direction = ParameterDirection.Output;

            LObjParams[15] = new SqlParameter("@new_seq_no", SqlDbType.Int); LObjParams[15].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_savePackageInfo_details", LObjParams);

                // On success, the @new_seq_no output is copied as text into newSeq. On failure,
                // newSeq keeps the caller's value.
                if (Convert.ToInt32(LObjParams[14].Value) == 1)
                {
                    LbRes = true;
                    newSeq = Convert.ToString(LObjParams[15].Value);
                }
                else
                    LbRes = false;

                ReturnMessage = Convert.ToString(LObjParams[13].Value);
            }
            catch (Exception Excep)
            {
                LbRes = false;
                CatchMessage = Excep.Message;
            }
            return LbRes;
        }

        /// <summary>
        /// To a sell a package to the Members
        /// </summary>
        /// <returns> Returns a Boolean</returns>
        public bool SellPackageToMembers(string ConfigPath, string LsPropertyID, string LsUserId, string LsMenu_id, string Lsterm_id, string xml, ref string ReturnMessage, ref string CatchMessage, ref System.Collections.Generic.List<object> ErrList, ref DataSet ds)
        {
            // Runs the bulk sale only after CommonFunctions.Get_LIC_BASE_VALUE returns true. The
            // caller's XML is passed unchanged as @xml_text, and the procedure's result sets come
            // back through ds. Success again means a @return_status of 1.
            bool LbRes = false;

            // ===============================================================
            // Variable Initialisation
            // ===============================================================
            string LBCHVALUE = String.Empty;
            // Filled by the licence check through ref arguments. Only LBCHVALUE and Message are
            // read afterwards.
            int LBNUMVALUE = -1;
            string Message = String.Empty;
            // ===============================================================
            CommonFunctions BtCom = new CommonFunctions();

            if (BtCom.Get_LIC_BASE_VALUE(ConfigPath, LsPropertyID, LsUserId, ref LBCHVALUE, ref LBNUMVALUE, ref CatchMessage, ref Message))
            {
                #region Sell package to members
                try
                {
                    SqlParameter[] LObjParams = new SqlParameter[7];

                    LObjParams[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5); LObjParams[0].Value = LsPropertyID;
                    LObjParams[1] = new SqlParameter("@xml_text", SqlDbType.Text); LObjParams[1].Value = xml;
                    LObjParams[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50); LObjParams[2].Value = Lsterm_id;
                    LObjParams[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10); LObjParams[3].Value = LsUserId;
                    LObjParams[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10); LObjParams[4].Value = LsMenu_id;
                    LObjParams[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255); LObjParams[5].Direction = ParameterDirection.Output;
                    LObjParams[6] = new SqlParameter("@return_status", SqlDbType.Int); LObjParams[6].Direction = ParameterDirection.Output;
                    // The inner catch handles errors from the database call. The outer catch
                    // surrounds only the parameter building.
                    try
                    {
                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }
                        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_bulk_member_package_sel", LObjParams);

                        // The status is read after ExecuteDataset returns, so ds is already
                        // replaced even when the status reports failure.
                        if (Convert.ToInt32(LObjParams[6].Value) == 1)
                            LbRes = true;
                        else
                            LbRes = false;

                        ReturnMessage = Convert.ToString(LObjParams[5].Value);
                    }
                    catch (Exception Excep)
                    {
                        LbRes = false;
                        CatchMessage = Excep.Message;
                    }
                }
                catch (Exception Excep)
                {
                    LbRes = false;
                    CatchMessage = Excep.Message;
                }
                #endregion
            }
            else
            {
                LbRes = false;
                // When the licence check fails, ReturnMessage is set only if LBCHVALUE came back
                // non-empty, preferring Message and falling back to CatchMessage. Otherwise the
                // caller gets false with ReturnMessage unchanged.
                if (LBCHVALUE != "")
                {
                    if (Message != "")
                        ReturnMessage = Message;
                    else
                        ReturnMessage = CatchMessage;
                }
            }
            return LbRes;
        }
    }
}
