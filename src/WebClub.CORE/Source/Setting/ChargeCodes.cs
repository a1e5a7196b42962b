/*
 * Reads and writes charge-code settings through SQL Server stored procedures and builds the XML
 * that the save procedures take. Fetch methods fill the caller's DataSet by ref and mostly rename
 * its tables. Save methods build or receive an XML string and send it as NText, or as DBNull when
 * it is blank, together with the user, menu and terminal values held in the instance; they then
 * read @return_status and @error_code back. Every public method loads the shared connection string
 * from ConfigPath only while it is empty, and turns exceptions inside its try block into false
 * with the message in CatchMessage. Private generators leave XML in fields that the calling save
 * then reads, and FetchRecordsOnLoad fills the value later sent as @fomode.
 */
using System;
using System.Linq;
using System.Text;
using WebClub.DAL;
using System.Data;
using System.Data.SqlClient;

namespace WebClub.CORE.Settings
{
    public class ChargeCodes
    {
        string LsCode = string.Empty;
        string LsDesc = string.Empty;
        string LsDateUpdated = string.Empty;
        string LsMenuID = string.Empty;
        string LsUserCode = string.Empty;
        string LsFreeze = string.Empty;
        string LsGLCode = string.Empty;
        string LsGLDesc = string.Empty;
        string LsDrCr = string.Empty;
        string LsRevCode = string.Empty;
        string LsRevDesc = string.Empty;
        string LsChargeType = string.Empty;
        /// <summary>
        /// Filled by GenerateTaxXML and read by SaveRecord right after it. It stays an empty string
        /// for an empty input array, which SaveRecord then sends as DBNull.
        /// </summary>
        string LsXMLTax = string.Empty;
        /// <summary>
        /// Revenue XML built by GenerateRevenueXML for SaveRecordRevenue; a blank value is likewise
        /// sent as DBNull.
        /// </summary>
        string LsXMLRev = string.Empty;
        /// <summary>
        /// Settlement XML built by GenerateSettleXML and read by SaveRecordSettle.
        /// </summary>
        string LsXMLSett = string.Empty;
        string LsTermId = string.Empty;
        string Lsfoinstall = string.Empty;
        string LsXMLchrgcode = string.Empty;
        /// <summary>
        /// Tax-link import XML. ImportData clears it when the second table has no rows, but leaves
        /// it untouched when the dataset has a single table, so it then keeps whatever this
        /// instance last held.
        /// </summary>
        string LsXMLtaxlink = string.Empty;

        /// <summary>
        /// GST flag taken from the second result set in FetchRecordsOnLoad. It is exposed through
        /// GST_INSTALLED and is not sent by any save in this class.
        /// </summary>
        string LsGst_Installed = string.Empty;


        #region Constructor
        /// <summary>
        /// Every field starts as an empty string, so properties left unset reach the procedures as
        /// empty strings rather than as NULL.
        /// </summary>
        public ChargeCodes()
        {

        }
        #endregion

        #region Declarations

        public string FOINSTALL
        {
            get { return this.Lsfoinstall; }
            set { this.Lsfoinstall = value; }
        }
        public string CODE
        {
            get { return this.LsCode; }
            set { this.LsCode = value; }
        }

        public string NAME
        {
            get { return this.LsDesc; }
            set { this.LsDesc = value; }
        }

        public string MENU_ID
        {
            get { return this.LsMenuID; }
            set { this.LsMenuID = value; }
        }

        public string USER_CODE
        {
            get { return this.LsUserCode; }
            set { this.LsUserCode = value; }
        }

        public string FREEZE
        {
            get { return this.LsFreeze; }
            set { this.LsFreeze = value; }
        }

        public string GLCODE
        {
            get { return this.LsGLCode; }
            set { this.LsGLCode = value; }
        }

        public string GLDESCRIPTION
        {
            get { return this.LsGLDesc; }
            set { this.LsGLDesc = value; }
        }

        public string DR_CR
        {
            get { return this.LsDrCr; }
            set { this.LsDrCr = value; }
        }

        public string REV_CODE
        {
            get { return this.LsRevCode; }
            set { this.LsRevCode = value; }
        }

        public string REV_DESC
        {
            get { return this.LsRevDesc; }
            set { this.LsRevDesc = value; }
        }

        public string CHARGE_TYPE
        {
            get { return this.LsChargeType; }
            set { this.LsChargeType = value; }
        }

        /// <summary>
        /// Must be set before the grid loads and most saves, since they read the field directly.
        /// </summary>
        public string TERM_ID
        {
            get { return this.LsTermId; }
            set { this.LsTermId = value; }
        }

        /// <summary>
        /// Empty until FetchRecordsOnLoad has read the second result set.
        /// </summary>
        public string GST_INSTALLED
        {
            get { return this.LsGst_Installed; }
            set { this.LsGst_Installed = value; }
        }

        

        #endregion

        #region METHODS
        /// <summary>
        /// This function is used to fetch control code records on form load
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyId"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool FetchRecordsOnLoad(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRes = false;

            // The property id goes in as NVarChar(5). This fetch sends no terminal or user value.
            SqlParameter[] lsaParam = new SqlParameter[1];
            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyId;

            try
            {
                // The connection string is loaded only while it is empty, so ConfigPath is read on
                // the first call only; later calls ignore it even if it points elsewhere.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // The returned DataSet replaces whatever the caller passed in through ds, even if
                // reading the cells below then fails.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_fetchControlCodeOnLoad", lsaParam);
                if (ds.Tables.Count > 0)
                {
                    // Whenever at least one table came back, this reads the first cell of the
                    // second result set. If that table or its first row is absent, the read throws
                    // and the catch returns false.
                    LsGst_Installed = Convert.ToString(ds.Tables[1].Rows[0][0]);

                    // Convert.ToString turns a DBNull cell into an empty string. A NULL or blank
                    // install value therefore leaves the previous FOINSTALL in place instead of
                    // clearing it.
                    if (Convert.ToString(ds.Tables[0].Rows[0][0]) != "")
                    {
                        Lsfoinstall = Convert.ToString(ds.Tables[0].Rows[0][0]);

                    }
                }
                // This is also reached when the procedure returned no tables, so true alone does
                // not prove that GST_INSTALLED or FOINSTALL were read.
                lbRes = true;
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }
        /// <summary>
        /// This function is used to fetch tax charge codes
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsUserCode"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>	
        public bool LoadTaxChargeCodes(string ConfigPath, string LsPropertyID, string LsUserCode, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRes = false;
            // @term_id comes from the TERM_ID field, while @userid takes the LsUserCode argument,
            // which hides the field of the same name. USER_CODE is therefore not what gets sent
            // here.
            SqlParameter[] lsaParam = new SqlParameter[3];
            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyID;
            lsaParam[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            lsaParam[1].Value = LsTermId;
            lsaParam[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 50);
            lsaParam[2].Value = LsUserCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchTaxChargeCodes", lsaParam);
                // The procedure is expected to return two result sets, the charge codes first and
                // then the install data. With only one, renaming Tables[1] throws and the method
                // returns false through the catch.
                if (ds.Tables.Count > 0)
                {
                    // Naming the tables lets the caller read them by name instead of by index, so
                    // these names are part of what this method returns.
                    ds.Tables[0].TableName = "TaxChargeCodes";
                    ds.Tables[1].TableName = "FoInstall";
                    lbRes = true;
                }
                else
                { lbRes = false; }
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }
        /// <summary>
        /// This function is used to fetch RevenueType
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>	
        public bool LoadRevenueType(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRes = false;
            SqlParameter[] lsaParam = new SqlParameter[1];
            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyID;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Only the property id is sent; the result is not narrowed by user or terminal.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetch_RevenueType", lsaParam);
                if (ds.Tables.Count > 0)
                {
                    // Zero tables yields false without setting CatchMessage, which separates an
                    // empty result from an exception.
                    ds.Tables[0].TableName = "RevenueType";
                    lbRes = true;
                }
                else
                { lbRes = false; }
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }
        /// <summary>
        /// This function is used to fetch revenue charge codes
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsUserCode"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>	
        public bool LoadRevenue(string ConfigPath, string LsPropertyID, string LsUserCode, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRes = false;
            SqlParameter[] lsaParam = new SqlParameter[3];
            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyID;
            lsaParam[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            // Same three parameters as LoadTaxChargeCodes: the property, the terminal from
            // TERM_ID, and the LsUserCode argument.
            lsaParam[1].Value = LsTermId;
            lsaParam[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 50);
            lsaParam[2].Value = LsUserCode;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchRevenueChargeCodes", lsaParam);
                if (ds.Tables.Count > 0)
                {
                    // Only the first table is named; any further result sets keep their default
                    // names.
                    ds.Tables[0].TableName = "RevenueCodes";
                    lbRes = true;
                }
                else
                { lbRes = false; }
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to fetch Settlemwnt charge codes
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsUserCode"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>	
        public bool LoadSettl(string ConfigPath, string LsPropertyID, string LsUserCode, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRes = false;
            SqlParameter[] lsaParam = new SqlParameter[3];
            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyID;
            lsaParam[1] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            lsaParam[1].Value = LsTermId;
            lsaParam[2] = new SqlParameter("@userid", SqlDbType.NVarChar, 50);
            lsaParam[2].Value = LsUserCode;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Mirrors LoadRevenue except for the procedure called and the name given to the
                // first table, SettleCodes.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchSettlementsChargeCodes", lsaParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "SettleCodes";
                    lbRes = true;
                }
                else
                { lbRes = false; }
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to the save tax charge codes with xml
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ArgsObj"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveRecord(string ConfigPath, string LsPropertyID, ChargeCodeList[] ArgsObj,
                               ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRes = false;
            // The XML is built first into LsXMLTax. If generation fails, no procedure runs and
            // CatchMessage holds the generator's exception text.
            if (GenerateTaxXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] lsaParam = new SqlParameter[7];

                lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lsaParam[0].Value = LsPropertyID;

                // NText is declared with no size, so the whole document is passed. Empty or
                // whitespace-only XML, which is what an empty ArgsObj produces, is sent as DBNull
                // instead.
                lsaParam[1] = new SqlParameter("@xml_Tax", SqlDbType.NText);
                if (LsXMLTax.Trim() != "")
                {
                    lsaParam[1].Value = LsXMLTax;
                }
                else
                {
                    lsaParam[1].Value = System.DBNull.Value;
                }

                // The user code comes from the USER_CODE property, not from an argument.
                lsaParam[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                lsaParam[2].Value = LsUserCode;

                lsaParam[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                lsaParam[3].Value = LsMenuID;

                lsaParam[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                lsaParam[4].Value = LsTermId;

                // Two outputs are filled by the procedure: @error_code with message text and
                // @return_status with the outcome code.
                lsaParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lsaParam[5].Direction = ParameterDirection.Output;

                lsaParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                lsaParam[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    // The output parameter values can only be read after this call returns.
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveTaxChargeCodes", lsaParam);
                    // Only a status of exactly 1 counts as success. Convert.ToInt32 on a DBNull
                    // output throws, which lands in the catch and is reported through
                    // CatchMessage.
                    if (Convert.ToInt32(lsaParam[6].Value) == 1)
                    {
                        lbRes = true;
                    }
                    else { lbRes = false; }
                    // ReturnMessage is taken from @error_code on success and on failure alike, so
                    // there is text to show in both cases.
                    ReturnMessage = Convert.ToString(lsaParam[5].Value);
                }
                catch (Exception Ex)
                {
                    lbRes = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                // On this path the procedure was never called and ReturnMessage keeps whatever the
                // generator left in it.
                lbRes = false;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to Generate xml on tax information
        /// </summary>
        /// <param name="ArrObj"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateTaxXML(ChargeCodeList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbRes = false;
            bool lbStat = true;

            StringBuilder lsChargeCode = new StringBuilder();
            StringBuilder lsErrorMsg = new StringBuilder();
            try
            {
                // An empty array skips the wrapper, so LsXMLTax becomes an empty string rather
                // than an empty <main><Tax> document. A null array throws here and is caught
                // below.
                if (ArrObj.Length != 0)
                {
                    lsChargeCode.Append("<main><Tax>");
                    for (int i = 0; i < ArrObj.Length; i++)
                    {
                        // Rows with an empty charge code are skipped, but numbering still follows
                        // the array index. For codes A, blank, C, the XML holds two rows with
                        // row_id 1 and 3.
                        if (ArrObj[i].CHARGECODE != "")
                        {
                            lsChargeCode.Append("<row>");
                            lsChargeCode.Append("<charge_code>" + Convert.ToString(ArrObj[i].CHARGECODE) + "</charge_code>");
                            // Only the description is wrapped in CDATA, so free text with markup
                            // characters is kept as text; the other values are concatenated as
                            // they are.
                            lsChargeCode.Append("<description><![CDATA[" + Convert.ToString(ArrObj[i].DESC) + "]]></description>");
                            lsChargeCode.Append("<revenue_type>" + Convert.ToString(ArrObj[i].REVTYPE) + "</revenue_type>");
                            lsChargeCode.Append("<gl_acct_code>" + Convert.ToString(ArrObj[i].GLCODE) + "</gl_acct_code>");
                            lsChargeCode.Append("<amount>" + Convert.ToString(ArrObj[i].AMOUNT) + "</amount>");
                            lsChargeCode.Append("<percentage>" + Convert.ToString(ArrObj[i].PERCENTAGE) + "</percentage>");
                            lsChargeCode.Append("<mode>" + Convert.ToString(ArrObj[i].MODE) + "</mode>");
                            // The FREEZE value travels in the del_flag element.
                            lsChargeCode.Append("<del_flag>" + Convert.ToString(ArrObj[i].FREEZE) + "</del_flag>");
                            lsChargeCode.Append("<tax_srv_flg>" + Convert.ToString(ArrObj[i].TAX_SRV_FLG) + "</tax_srv_flg>");
                            // row_id is 1-based and tied to the position in ArrObj, not to the
                            // count of rows written.
                            lsChargeCode.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            lsChargeCode.Append("<hsn_code>" + Convert.ToString(ArrObj[i].HSNCODE) + "</hsn_code>");
                            lsChargeCode.Append("<gst_type>" + Convert.ToString(ArrObj[i].GSTTYPE) + "</gst_type>");
                            lsChargeCode.Append("</row>");
                        }
                    }
                    lsChargeCode.Append("</Tax></main>");
                }
                // This replaces any XML left from an earlier call on this instance.
                LsXMLTax = lsChargeCode.ToString();
                lbRes = true;
                if (lsErrorMsg.ToString().Trim() != string.Empty)
                {
                    lbRes = false;
                    ReturnMessage = lsErrorMsg.ToString().Trim();
                }
                if (!lbStat)
                {
                    lbRes = false;
                }
            }
            catch (Exception Ex)
            {
                // Returning false here makes SaveRecord skip the procedure, with the exception
                // text in CatchMessage.
                CatchMessage = Ex.Message;
                lbRes = false;
            }
            return lbRes;
        }


        /// <summary>
        /// This function is used to the save revenue charge codes with xml
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ArgsObj"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveRecordRevenue(string ConfigPath, string LsPropertyID, ChargeCodeList[] ArgsObj,
                               ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRes = false;
            // Same build-then-save flow as SaveRecord, using LsXMLRev plus an extra @fomode
            // parameter, for eight parameters in all.
            if (GenerateRevenueXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] lsaParam = new SqlParameter[8];

                lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lsaParam[0].Value = LsPropertyID;

                lsaParam[1] = new SqlParameter("@xml_Rev", SqlDbType.NText);
                if (LsXMLRev.Trim() != "")
                {
                    lsaParam[1].Value = LsXMLRev;
                }
                else
                {
                    lsaParam[1].Value = System.DBNull.Value;
                }

                // Lsfoinstall is sent as NChar(1). An empty value goes out as an empty string, not
                // NULL, so FOINSTALL or FetchRecordsOnLoad must come first for a real value.
                lsaParam[2] = new SqlParameter("@fomode", SqlDbType.NChar, 1);
                lsaParam[2].Value = Lsfoinstall;

                lsaParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                lsaParam[3].Value = LsUserCode;

                lsaParam[4] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                lsaParam[4].Value = LsMenuID;

                lsaParam[5] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                lsaParam[5].Value = LsTermId;

                lsaParam[6] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lsaParam[6].Direction = ParameterDirection.Output;

                lsaParam[7] = new SqlParameter("@return_status", SqlDbType.Int);
                lsaParam[7].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveRevenueChargeCodes", lsaParam);
                    // The status index shifts to 7 because @fomode takes slot 2. Keep these
                    // indexes in step with the array if parameters are added or moved.
                    if (Convert.ToInt32(lsaParam[7].Value) == 1)
                    {
                        lbRes = true;
                    }
                    else { lbRes = false; }
                    // The message comes from slot 6, the @error_code output.
                    ReturnMessage = Convert.ToString(lsaParam[6].Value);
                }
                catch (Exception Ex)
                {
                    lbRes = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                lbRes = false;
            }
            return lbRes;
        }
        /// <summary>
        /// This function is used to Generate xml on revenue information
        /// </summary>
        /// <param name="ArrObj"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateRevenueXML(ChargeCodeList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbRes = false;
            bool lbStat = true;

            StringBuilder lsChargeCode = new StringBuilder();
            StringBuilder lsErrorMsg = new StringBuilder();
            try
            {
                if (ArrObj.Length != 0)
                {
                    // The document has the form <main><Revenue><row>…</row></Revenue></main>, with
                    // one row element per non-blank charge code.
                    lsChargeCode.Append("<main><Revenue>");
                    for (int i = 0; i < ArrObj.Length; i++)
                    {
                        // Blank charge codes are skipped as in GenerateTaxXML, leaving gaps in
                        // row_id.
                        if (ArrObj[i].CHARGECODE != "")
                        {
                            lsChargeCode.Append("<row>");
                            lsChargeCode.Append("<charge_code>" + Convert.ToString(ArrObj[i].CHARGECODE) + "</charge_code>");
                            lsChargeCode.Append("<description><![CDATA[" + Convert.ToString(ArrObj[i].DESC) + "]]></description>");
                            // Unlike the tax and settlement generators, nearly every value here is
                            // CDATA-wrapped; charge_code, hsn_code and row_id are written bare.
                            lsChargeCode.Append("<revenue_type><![CDATA[" + Convert.ToString(ArrObj[i].REVTYPE) + "]]></revenue_type>");
                            lsChargeCode.Append("<dr_cr><![CDATA[" + Convert.ToString(ArrObj[i].DRCR) + "]]></dr_cr>");
                            lsChargeCode.Append("<gl_acct_code><![CDATA[" + Convert.ToString(ArrObj[i].GLCODE) + "]]></gl_acct_code>");
                            lsChargeCode.Append("<Reverse_charge><![CDATA[" + Convert.ToString(ArrObj[i].REVERSCHARGE) + "]]></Reverse_charge>");
                            lsChargeCode.Append("<mode><![CDATA[" + Convert.ToString(ArrObj[i].MODE) + "]]></mode>");
                            lsChargeCode.Append("<del_flag><![CDATA[" + Convert.ToString(ArrObj[i].FREEZE) + "]]></del_flag>");
                            // tax2, tax3 and the service charge each carry a companion _Cumu
                            // element; tax1 has none.
                            lsChargeCode.Append("<tax1><![CDATA[" + Convert.ToString(ArrObj[i].TAX1) + "]]></tax1>");
                            lsChargeCode.Append("<tax2><![CDATA[" + Convert.ToString(ArrObj[i].TAX2) + "]]></tax2>");
                            lsChargeCode.Append("<tax2_CUMU><![CDATA[" + Convert.ToString(ArrObj[i].TAXCUMU2) + "]]></tax2_CUMU>");
                            lsChargeCode.Append("<tax3><![CDATA[" + Convert.ToString(ArrObj[i].TAX3) + "]]></tax3>");
                            lsChargeCode.Append("<tax3_Cumu><![CDATA[" + Convert.ToString(ArrObj[i].TAXCUMU3) + "]]></tax3_Cumu>");
                            lsChargeCode.Append("<ServiceChrg><![CDATA[" + Convert.ToString(ArrObj[i].SERVICECHRG) + "]]></ServiceChrg>");
                            lsChargeCode.Append("<Service_Cumu><![CDATA[" + Convert.ToString(ArrObj[i].SERVICECHRGCUMU) + "]]></Service_Cumu>");
                            lsChargeCode.Append("<for_club><![CDATA[" + Convert.ToString(ArrObj[i].FORCLUB) + "]]></for_club>");
                            lsChargeCode.Append("<Rev_Type_code><![CDATA[" + Convert.ToString(ArrObj[i].Rev_Type_code) + "]]></Rev_Type_code>");
                            lsChargeCode.Append("<Adjustment><![CDATA[" + Convert.ToString(ArrObj[i].Adjustment) + "]]></Adjustment>");
                            lsChargeCode.Append("<hsn_code>" + Convert.ToString(ArrObj[i].HSNCODE) + "</hsn_code>");
                            lsChargeCode.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            lsChargeCode.Append("</row>");
                        }
                    }
                    lsChargeCode.Append("</Revenue></main>");
                }
                // Empty input yields an empty string, which SaveRecordRevenue sends as DBNull.
                LsXMLRev = lsChargeCode.ToString();
                lbRes = true;
                if (lsErrorMsg.ToString().Trim() != string.Empty)
                {
                    lbRes = false;
                    ReturnMessage = lsErrorMsg.ToString().Trim();
                }
                if (!lbStat)
                {
                    lbRes = false;
                }
            }
            catch (Exception Ex)
            {
                CatchMessage = Ex.Message;
                lbRes = false;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to save the Revenue Charge code Tax link data
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsTaxLinkData"></param>
        /// <param name="LsChargeCode"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveRecordRevenueTaxLink(string ConfigPath, string LsPropertyID, string LsTaxLinkData, string LsChargeCode, 
                               ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRes = false;
           
                // No generator runs here: the caller supplies ready-made tax-link XML in
                // LsTaxLinkData, and the method only adds the context parameters around it.
                SqlParameter[] lsaParam = new SqlParameter[9];

                lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lsaParam[0].Value = LsPropertyID;

                lsaParam[1] = new SqlParameter("@xml_tax_link", SqlDbType.NText);
                // Blank XML from the caller becomes DBNull.
                if (LsTaxLinkData.Trim() != "")
                {
                    lsaParam[1].Value = LsTaxLinkData;
                }
                else
                {
                    lsaParam[1].Value = System.DBNull.Value;
                }
                
                // The charge code that the links belong to, declared as five characters.
                lsaParam[2] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 5);
                lsaParam[2].Value = LsChargeCode;

                // Taken from the instance field as in SaveRecordRevenue, so it is only non-empty
                // after FOINSTALL is set or FetchRecordsOnLoad has read a value.
                lsaParam[3] = new SqlParameter("@fomode", SqlDbType.NChar, 1);
                lsaParam[3].Value = Lsfoinstall;

                lsaParam[4] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                lsaParam[4].Value = LsUserCode;

                lsaParam[5] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                lsaParam[5].Value = LsMenuID;

                lsaParam[6] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                lsaParam[6].Value = LsTermId;

                lsaParam[7] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lsaParam[7].Direction = ParameterDirection.Output;

                lsaParam[8] = new SqlParameter("@return_status", SqlDbType.Int);
                lsaParam[8].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveTaxLinkChargeCodes", lsaParam);
                    // The status is in slot 8 and the message in slot 7, following the
                    // nine-element layout above.
                    if (Convert.ToInt32(lsaParam[8].Value) == 1)
                    {
                        lbRes = true;
                    }
                    else { lbRes = false; }
                    ReturnMessage = Convert.ToString(lsaParam[7].Value);
                }
                catch (Exception Ex)
                {
                    lbRes = false;
                    CatchMessage = Ex.Message;
                }
            return lbRes;
        }

        /// <summary>
        /// This function is used to save the SEZ Tax code Tax link data
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsTaxLinkData"></param>
        /// <param name="LsChargeCode"></param>
        /// <param name="LSDelRec"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveRecordSEZTaxLink(string ConfigPath, string LsPropertyID, string LsTaxLinkData, string LsChargeCode, string LSDelRec,
                              ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRes = false;

            // Seven parameters, with no menu, terminal or @fomode. The delete flag sits last in
            // slot 6, after the two outputs.
            SqlParameter[] lsaParam = new SqlParameter[7];

            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyID;

            lsaParam[1] = new SqlParameter("@xml_tax_link", SqlDbType.NText);
            if (LsTaxLinkData.Trim() != "")
            {
                lsaParam[1].Value = LsTaxLinkData;
            }
            else
            {
                lsaParam[1].Value = System.DBNull.Value;
            }

            lsaParam[2] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 5);
            lsaParam[2].Value = LsChargeCode;          
            
            lsaParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
            lsaParam[3].Value = LsUserCode;

            lsaParam[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            lsaParam[4].Direction = ParameterDirection.Output;

            lsaParam[5] = new SqlParameter("@return_status", SqlDbType.Int);
            lsaParam[5].Direction = ParameterDirection.Output;
            // The one-character flag is passed straight from LSDelRec; this method does not check
            // its value.
            lsaParam[6] = new SqlParameter("@delete_rec", SqlDbType.Char, 1);
            lsaParam[6].Value = LSDelRec;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveSEZTaxLinkCodes", lsaParam);
                // Success is status 1 read from slot 5; the message comes from slot 4.
                if (Convert.ToInt32(lsaParam[5].Value) == 1)
                {
                    lbRes = true;
                }
                else { lbRes = false; }
                ReturnMessage = Convert.ToString(lsaParam[4].Value);
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }


        /// <summary>
        /// This function is used to fetch taxlink records on form load
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyId"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool FetchTaxLinkRecordsOnLoad(string ConfigPath, string LsPropertyId, string LsChargeCode, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRes = false;

            SqlParameter[] lsaParam = new SqlParameter[2];
            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyId;
            lsaParam[1] = new SqlParameter("@charge_code", SqlDbType.NVarChar, 5);
            lsaParam[1].Value = LsChargeCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                // Results are narrowed by property and by the five-character charge code.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_fetchTaxLinkOnLoad", lsaParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "TaxLink";
                    lbRes = true;
                }
                else
                {
                    lbRes = false;
                }
                // The result ends true whenever no exception occurs, even with zero tables, so
                // check ds.Tables.Count before reading a TaxLink table.
                lbRes = true;
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to fetch SEZ link
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyId"></param>
        /// <param name="ds"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool FetchSEZLinkRecordsOnLoad(string ConfigPath, string LsPropertyId, string LsChargeCode, ref DataSet ds, ref string CatchMessage)
        {
            bool lbRes = false;

            SqlParameter[] lsaParam = new SqlParameter[2];
            lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            lsaParam[0].Value = LsPropertyId;
            // The LsChargeCode argument is sent as @tax_code, so callers pass a tax code here.
            lsaParam[1] = new SqlParameter("@tax_code", SqlDbType.NVarChar, 5);
            lsaParam[1].Value = LsChargeCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_fetchSEZLinkOnLoad", lsaParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "SEZLink";
                    lbRes = true;
                }
                else
                {
                    lbRes = false;
                }
                // As in FetchTaxLinkRecordsOnLoad, the result is true whenever no exception
                // occurs; an empty result simply has no SEZLink table.
                lbRes = true;
            }
            catch (Exception Ex)
            {
                lbRes = false;
                CatchMessage = Ex.Message;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to the save settl charge codes with xml
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="ArgsObj"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool SaveRecordSettle(string ConfigPath, string LsPropertyID, ChargeCodeList[] ArgsObj,
                               ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRes = false;
            // Same flow as SaveRecord: GenerateSettleXML fills LsXMLSett, then the settlement
            // procedure runs with seven parameters.
            if (GenerateSettleXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
            {
                SqlParameter[] lsaParam = new SqlParameter[7];

                lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lsaParam[0].Value = LsPropertyID;

                lsaParam[1] = new SqlParameter("@xml_Sett", SqlDbType.NText);
                if (LsXMLSett.Trim() != "")
                {
                    lsaParam[1].Value = LsXMLSett;
                }
                else
                {
                    lsaParam[1].Value = System.DBNull.Value;
                }

                lsaParam[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                lsaParam[2].Value = LsUserCode;

                lsaParam[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                lsaParam[3].Value = LsMenuID;

                lsaParam[4] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
                lsaParam[4].Value = LsTermId;

                lsaParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lsaParam[5].Direction = ParameterDirection.Output;

                lsaParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                lsaParam[6].Direction = ParameterDirection.Output;
                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_saveSettlementChargeCodes", lsaParam);
                    // Status 1 means success, and ReturnMessage is set from @error_code either
                    // way.
                    if (Convert.ToInt32(lsaParam[6].Value) == 1)
                    {
                        lbRes = true;
                    }
                    else { lbRes = false; }
                    ReturnMessage = Convert.ToString(lsaParam[5].Value);
                }
                catch (Exception Ex)
                {
                    lbRes = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                lbRes = false;
            }
            return lbRes;
        }
        /// <summary>
        /// This function is used to Generate xml
        /// </summary>
        /// <param name="ArrObj"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateSettleXML(ChargeCodeList[] ArrObj, ref string CatchMessage, ref string ReturnMessage)
        {
            bool lbRes = false;
            bool lbStat = true;

            StringBuilder lsChargeCode = new StringBuilder();
            StringBuilder lsErrorMsg = new StringBuilder();
            try
            {
                if (ArrObj.Length != 0)
                {
                    lsChargeCode.Append("<main><Settle>");
                    for (int i = 0; i < ArrObj.Length; i++)
                    {
                        // Blank codes are skipped by index. For codes X, Y and a blank third
                        // entry, the XML holds row_id 1 and 2 and no third row.
                        if (ArrObj[i].CHARGECODE != "")
                        {
                            lsChargeCode.Append("<row>");
                            lsChargeCode.Append("<charge_code>" + Convert.ToString(ArrObj[i].CHARGECODE) + "</charge_code>");
                            lsChargeCode.Append("<description><![CDATA[" + Convert.ToString(ArrObj[i].DESC) + "]]></description>");
                            // Settlement rows carry dr_cr and Reverse_charge but no tax fields,
                            // and only the description is CDATA-wrapped.
                            lsChargeCode.Append("<dr_cr>" + Convert.ToString(ArrObj[i].DRCR) + "</dr_cr>");
                            lsChargeCode.Append("<gl_acct_code>" + Convert.ToString(ArrObj[i].GLCODE) + "</gl_acct_code>");
                            lsChargeCode.Append("<Reverse_charge>" + Convert.ToString(ArrObj[i].REVERSCHARGE) + "</Reverse_charge>");
                            lsChargeCode.Append("<del_flag>" + Convert.ToString(ArrObj[i].FREEZE) + "</del_flag>");
                            lsChargeCode.Append("<mode>" + Convert.ToString(ArrObj[i].MODE) + "</mode>");
                            lsChargeCode.Append("<revenue_type>" + Convert.ToString(ArrObj[i].REVTYPE) + "</revenue_type>");
                            lsChargeCode.Append("<hsn_code>" + Convert.ToString(ArrObj[i].HSNCODE) + "</hsn_code>");
                            lsChargeCode.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
                            lsChargeCode.Append("</row>");
                        }
                    }
                    lsChargeCode.Append("</Settle></main>");
                }
                // Replaces LsXMLSett on each successful call; an empty array leaves it empty,
                // which the save sends as DBNull.
                LsXMLSett = lsChargeCode.ToString();
                lbRes = true;
                if (lsErrorMsg.ToString().Trim() != string.Empty)
                {
                    lbRes = false;
                    ReturnMessage = lsErrorMsg.ToString().Trim();
                }
                if (!lbStat)
                {
                    lbRes = false;
                }
            }
            catch (Exception Ex)
            {
                CatchMessage = Ex.Message;
                lbRes = false;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to import the Data
        /// </summary>
        /// <param name="ConfigPath"></param>
        /// <param name="Ldschrgcodetaxlink"></param>
        /// <param name="LsPropertyID"></param>
        /// <param name="LsUserId"></param>
        /// <param name="ReturnMessage"></param>
        /// <param name="CatchMessage"></param>
        /// <returns></returns>
        public bool ImportData(string ConfigPath, DataSet Ldschrgcodetaxlink, string LsPropertyID, string LsUserId,
                               ref string ReturnMessage, ref string CatchMessage)
        {
            bool lbRes = false;
            // A second table, when present, holds tax-link rows for LsXMLtaxlink. The charge codes
            // always come from the first table.
            if (Ldschrgcodetaxlink.Tables.Count > 1)
            {
                if(Ldschrgcodetaxlink.Tables[1].Rows.Count > 0)
                {
                    // Its return value does not gate the import: if it fails, CatchMessage is set
                    // and the charge-code XML below is still built and sent.
                    GenerateLoadTaxDataXML(Ldschrgcodetaxlink.Tables[1], ref CatchMessage, ref ReturnMessage, LsPropertyID);
                }
                else { LsXMLtaxlink = string.Empty; }             
            }
            // Only charge-code generation decides whether the import procedure is called at all.
            if (GenerateLoadDataXML(Ldschrgcodetaxlink, ref CatchMessage, ref ReturnMessage, LsPropertyID))
            {
                SqlParameter[] lsaParam = new SqlParameter[8];

                lsaParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
                lsaParam[0].Value = LsPropertyID;

                lsaParam[1] = new SqlParameter("@xml_charg", SqlDbType.NText);
                if (LsXMLchrgcode.Trim() != "")
                {
                    lsaParam[1].Value = LsXMLchrgcode;
                }
                else
                {
                    lsaParam[1].Value = System.DBNull.Value;
                }

                lsaParam[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
                // The user code sent is the USER_CODE property.
                lsaParam[2].Value = LsUserCode;

                lsaParam[3] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
                lsaParam[3].Value = LsMenuID;

                lsaParam[4] = new SqlParameter("@imp_flg", SqlDbType.NVarChar, 1);
                // A fixed Y import flag is sent on every call from this method.
                lsaParam[4].Value = "Y";

                lsaParam[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
                lsaParam[5].Direction = ParameterDirection.Output;

                lsaParam[6] = new SqlParameter("@return_status", SqlDbType.Int);
                lsaParam[6].Direction = ParameterDirection.Output;

                // Tax-link XML goes in the last slot; a blank value becomes DBNull.
                lsaParam[7] = new SqlParameter("@xml_taxlink", SqlDbType.NText);
                if (LsXMLtaxlink.Trim() != "")
                {
                    lsaParam[7].Value = LsXMLtaxlink;
                }
                else
                {
                    lsaParam[7].Value = System.DBNull.Value;
                }
                

                try
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_importchrgcode", lsaParam);
                    // The import procedure signals success with status 0, whereas the saves above
                    // expect 1. Any other status returns false.
                    if (Convert.ToInt32(lsaParam[6].Value) == 0)
                    {
                        lbRes = true;
                        ReturnMessage = Convert.ToString(lsaParam[5].Value);

                    }
                    else { lbRes = false; }
                    // ReturnMessage is set from @error_code on both paths.
                    ReturnMessage = Convert.ToString(lsaParam[5].Value);
                }
                catch (Exception Ex)
                {
                    lbRes = false;
                    CatchMessage = Ex.Message;
                }
            }
            else
            {
                lbRes = false;
            }
            return lbRes;
        }
        /// <summary>
        /// This function is used to Generate xml
        /// </summary>
        /// <param name="Ldschrgcode"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateLoadDataXML(DataSet Ldschrgcode, ref string CatchMessage, ref string ReturnMessage, string LsPropertyID)
        {
            // The shape is chosen by the first table's name. ToucheDepartment rows get fixed
            // defaults for most columns, while any other table is copied column by column. No rows
            // gives an empty string.
            bool lbRes = true;

            StringBuilder lsChargeCode = new StringBuilder();
            StringBuilder lsErrorMsg = new StringBuilder();
            StringBuilder lsMessage = new StringBuilder();
            // The running row number starts at 1 and advances for every row written, so unlike the
            // array generators there are no gaps: three rows give row_id 1, 2 and 3.
            int i = 1;
            string lsServiceOC = string.Empty;
            try
            {
                // Every column read below must exist in the table. A missing one throws into the
                // outer catch and returns false, except service_OC, which has its own handler.
                if (Ldschrgcode.Tables[0].Rows.Count > 0 && Ldschrgcode.Tables[0].TableName != "ToucheDepartment")
                {
                    lsChargeCode.Append("<main><charge>");
                    foreach (DataRow Dr in Ldschrgcode.Tables[0].Rows)
                    {
                        // Reset to O for each row, so one row's service_OC never carries into the
                        // next.
                        lsServiceOC = "O";
                        lsChargeCode.Append("<row>");
                        lsChargeCode.Append("<charge_code><![CDATA[" + Convert.ToString(Dr["charge_code"]) + "]]></charge_code>");
                        // The description and most later values are trimmed; charge_code,
                        // dr_cr_flg, reference_flg, revenue_type and gl_acct_code are copied
                        // untrimmed.
                        lsChargeCode.Append("<description><![CDATA[" + Convert.ToString(Dr["description"]).Trim() + "]]></description>");
                        lsChargeCode.Append("<dr_cr_flg><![CDATA[" + Convert.ToString(Dr["dr_cr_flg"]) + "]]></dr_cr_flg>");
                        lsChargeCode.Append("<reference_flg><![CDATA[" + Convert.ToString(Dr["reference_flg"]) + "]]></reference_flg>");
                        lsChargeCode.Append("<revenue_type><![CDATA[" + Convert.ToString(Dr["revenue_type"]) + "]]></revenue_type>");
                        lsChargeCode.Append("<gl_acct_code><![CDATA[" + Convert.ToString(Dr["gl_acct_code"]) + "]]></gl_acct_code>");
                        lsChargeCode.Append("<tax_srv_flg><![CDATA[" + Convert.ToString(Dr["tax_srv_flg"]).Trim() + "]]></tax_srv_flg>");
                        lsChargeCode.Append("<tax_code_1><![CDATA[" + Convert.ToString(Dr["tax_code_1"]).Trim() + "]]></tax_code_1>");
                        lsChargeCode.Append("<tax_OC_1><![CDATA[" + Convert.ToString(Dr["tax_OC_1"]).Trim() + "]]></tax_OC_1>");
                        lsChargeCode.Append("<tax_code_2><![CDATA[" + Convert.ToString(Dr["tax_code_2"]).Trim() + "]]></tax_code_2>");
                        lsChargeCode.Append("<tax_OC_2><![CDATA[" + Convert.ToString(Dr["tax_OC_2"]).Trim() + "]]></tax_OC_2>");
                        lsChargeCode.Append("<tax_code_3><![CDATA[" + Convert.ToString(Dr["tax_code_3"]).Trim() + "]]></tax_code_3>");
                        lsChargeCode.Append("<tax_OC_3><![CDATA[" + Convert.ToString(Dr["tax_OC_3"]).Trim() + "]]></tax_OC_3>");
                        lsChargeCode.Append("<service_code><![CDATA[" + Convert.ToString(Dr["service_code"]).Trim() + "]]></service_code>");
                        try
                        {
                            // A NULL or blank service_OC keeps the O default, and a non-blank
                            // value replaces it after trimming: a cell of ' C ' becomes C.
                            if ((Dr["service_OC"] != System.DBNull.Value) && (Convert.ToString(Dr["service_OC"]).Trim() != ""))
                            {
                                lsServiceOC = Convert.ToString(Dr["service_OC"]).Trim();
                            }
                            lsChargeCode.Append("<service_OC><![CDATA[" + lsServiceOC + "]]></service_OC>");
                        }
                        catch
                        {
                            // If reading the column fails, for example because it is absent, the O
                            // default is written instead of failing the whole import.
                            lsServiceOC = "O";
                            lsChargeCode.Append("<service_OC><![CDATA[" + lsServiceOC + "]]></service_OC>");
                        }
                   
                        lsChargeCode.Append("<service_OC><![CDATA[" + lsServiceOC + "]]></service_OC>");
                        lsChargeCode.Append("<t_percent><![CDATA[" + Convert.ToString(Dr["t_percent"]).Trim() + "]]></t_percent>");
                        lsChargeCode.Append("<amount><![CDATA[" + Convert.ToString(Dr["amount"]).Trim() + "]]></amount>");
                        lsChargeCode.Append("<shift_end_flg><![CDATA[" + Convert.ToString(Dr["shift_end_flg"]).Trim() + "]]></shift_end_flg>");
                        lsChargeCode.Append("<dept_print_seq_no><![CDATA[" + Convert.ToString(Dr["dept_print_seq_no"]).Trim() + "]]></dept_print_seq_no>");
                        lsChargeCode.Append("<acct_print_seq_no><![CDATA[" + Convert.ToString(Dr["acct_print_seq_no"]).Trim() + "]]></acct_print_seq_no>");
                        lsChargeCode.Append("<fx_allowed><![CDATA[" + Convert.ToString(Dr["fx_allowed"]).Trim() + "]]></fx_allowed>");
                        lsChargeCode.Append("<delete_flg><![CDATA[" + Convert.ToString(Dr["delete_flg"]).Trim() + "]]></delete_flg>");
                        lsChargeCode.Append("<disc_charge_code><![CDATA[" + Convert.ToString(Dr["disc_charge_code"]).Trim() + "]]></disc_charge_code>");
                        lsChargeCode.Append("<summary_flag><![CDATA[" + Convert.ToString(Dr["summary_flag"]).Trim() + "]]></summary_flag>");
                        lsChargeCode.Append("<charge_code_type><![CDATA[" + Convert.ToString(Dr["charge_code_type"]).Trim() + "]]></charge_code_type>");
                        lsChargeCode.Append("<charge_code_db_cr><![CDATA[" + Convert.ToString(Dr["charge_code_db_cr"]).Trim() + "]]></charge_code_db_cr>");
                        lsChargeCode.Append("<unit_price><![CDATA[" + Convert.ToString(Dr["unit_price"]).Trim() + "]]></unit_price>");
                        lsChargeCode.Append("<default_qty><![CDATA[" + Convert.ToString(Dr["default_qty"]).Trim() + "]]></default_qty>");
                        // property_id is copied from each row here, whereas the department branch
                        // uses the LsPropertyID argument for every row.
                        lsChargeCode.Append("<property_id><![CDATA[" + Convert.ToString(Dr["property_id"]).Trim() + "]]></property_id>");
                        lsChargeCode.Append("<in_use_by_scheduler><![CDATA[" + Convert.ToString(Dr["in_use_by_scheduler"]).Trim() + "]]></in_use_by_scheduler>");
                        lsChargeCode.Append("<posting_allowed_by_user><![CDATA[" + Convert.ToString(Dr["posting_allowed_by_user"]).Trim() + "]]></posting_allowed_by_user>");
                        lsChargeCode.Append("<applicable_for_advance><![CDATA[" + Convert.ToString(Dr["applicable_for_advance"]).Trim() + "]]></applicable_for_advance>");
                        lsChargeCode.Append("<hsn_code><![CDATA[" + Convert.ToString(Dr["hsn_code"]).Trim() + "]]></hsn_code>");
                        lsChargeCode.Append("<gst_type><![CDATA[" + Convert.ToString(Dr["gst_type"]).Trim() + "]]></gst_type>");
                        lsChargeCode.Append("<row_id>" + Convert.ToString((i)) + "</row_id>");
                        lsChargeCode.Append("</row>");
                        i = i + 1;
                    }
                    lsChargeCode.Append("</charge></main>");
                }
                else if (Ldschrgcode.Tables[0].Rows.Count > 0 && Ldschrgcode.Tables[0].TableName == "ToucheDepartment")
                {
                    // Department rows keep only charge_code, description, gl_acct_code,
                    // tax_srv_flg, hsn_code and gst_type from the data. Every other element has a
                    // fixed value, and no revenue_type element is written.
                    lsChargeCode.Append("<main><charge>");
                    foreach (DataRow Dr in Ldschrgcode.Tables[0].Rows)
                    {
                       
                        lsChargeCode.Append("<row>");
                        lsChargeCode.Append("<charge_code><![CDATA[" + Convert.ToString(Dr["charge_code"]) + "]]></charge_code>");
                        lsChargeCode.Append("<description><![CDATA[" + Convert.ToString(Dr["description"]).Trim() + "]]></description>");
                        // Fixed flags for department rows; the tax and service slots that follow
                        // are written empty.
                        lsChargeCode.Append("<dr_cr_flg><![CDATA[D]]></dr_cr_flg>");
                        lsChargeCode.Append("<reference_flg><![CDATA[Y]]></reference_flg>");
                        lsChargeCode.Append("<gl_acct_code><![CDATA[" + Convert.ToString(Dr["gl_acct_code"]) + "]]></gl_acct_code>");
                        lsChargeCode.Append("<tax_srv_flg><![CDATA[" + Convert.ToString(Dr["tax_srv_flg"]).Trim() + "]]></tax_srv_flg>");
                        lsChargeCode.Append("<tax_code_1><![CDATA[]]></tax_code_1>");
                        lsChargeCode.Append("<tax_OC_1><![CDATA[]]></tax_OC_1>");
                        lsChargeCode.Append("<tax_code_2><![CDATA[]]></tax_code_2>");
                        lsChargeCode.Append("<tax_OC_2><![CDATA[]]></tax_OC_2>");
                        lsChargeCode.Append("<tax_code_3><![CDATA[]]></tax_code_3>");
                        lsChargeCode.Append("<tax_OC_3><![CDATA[]]></tax_OC_3>");
                        lsChargeCode.Append("<service_code><![CDATA[]]></service_code>");
                        lsChargeCode.Append("<service_OC><![CDATA[]]></service_OC>");
                        lsChargeCode.Append("<t_percent><![CDATA[0]]></t_percent>");
                        lsChargeCode.Append("<amount><![CDATA[0]]></amount>");
                        lsChargeCode.Append("<shift_end_flg><![CDATA[N]]></shift_end_flg>");
                        lsChargeCode.Append("<dept_print_seq_no><![CDATA[0]]></dept_print_seq_no>");
                        lsChargeCode.Append("<acct_print_seq_no><![CDATA[" + Convert.ToString(0).Trim() + "]]></acct_print_seq_no>");
                        lsChargeCode.Append("<fx_allowed><![CDATA[" + Convert.ToString("N").Trim() + "]]></fx_allowed>");
                        lsChargeCode.Append("<delete_flg><![CDATA[" + Convert.ToString("N").Trim() + "]]></delete_flg>");
                        lsChargeCode.Append("<disc_charge_code><![CDATA[" + Convert.ToString("").Trim() + "]]></disc_charge_code>");
                        lsChargeCode.Append("<summary_flag><![CDATA[" + Convert.ToString("N").Trim() + "]]></summary_flag>");
                        // Every department row is written with charge_code_type RD and with zero
                        // price and quantity.
                        lsChargeCode.Append("<charge_code_type><![CDATA[" + Convert.ToString("RD").Trim() + "]]></charge_code_type>");
                        lsChargeCode.Append("<charge_code_db_cr><![CDATA[" + Convert.ToString("").Trim() + "]]></charge_code_db_cr>");
                        lsChargeCode.Append("<unit_price><![CDATA[" + Convert.ToString("0").Trim() + "]]></unit_price>");
                        lsChargeCode.Append("<default_qty><![CDATA[" + Convert.ToString("0").Trim() + "]]></default_qty>");
                        lsChargeCode.Append("<property_id><![CDATA[" + LsPropertyID + "]]></property_id>");
                        lsChargeCode.Append("<in_use_by_scheduler><![CDATA[" + Convert.ToString("N").Trim() + "]]></in_use_by_scheduler>");
                        lsChargeCode.Append("<posting_allowed_by_user><![CDATA[" + Convert.ToString("N").Trim() + "]]></posting_allowed_by_user>");
                        lsChargeCode.Append("<applicable_for_advance><![CDATA[" + Convert.ToString("N").Trim() + "]]></applicable_for_advance>");
                        lsChargeCode.Append("<hsn_code><![CDATA[" + Convert.ToString(Dr["hsn_code"]).Trim() + "]]></hsn_code>");
                        lsChargeCode.Append("<gst_type><![CDATA[" + Convert.ToString(Dr["gst_type"]).Trim() + "]]></gst_type>");
                        lsChargeCode.Append("<row_id>" + Convert.ToString((i)) + "</row_id>");
                        lsChargeCode.Append("</row>");
                        i = i + 1;
                    }
                    lsChargeCode.Append("</charge></main>");
                }
                // Also assigned when the table had no rows, leaving an empty string that
                // ImportData sends as DBNull.
                LsXMLchrgcode = lsChargeCode.ToString();
                lbRes = true;
            }
            catch (Exception Ex)
            {
                // Errors such as a missing column or an absent first table end here with false,
                // and ImportData then skips the procedure.
                CatchMessage = Ex.Message;
                lbRes = false;
            }
            return lbRes;
        }

        /// <summary>
        /// This function is used to Generate xml
        /// </summary>
        /// <param name="Ldtaxlink"></param>
        /// <param name="CatchMessage"></param>
        /// <param name="ReturnMessage"></param>
        /// <returns></returns>
        private bool GenerateLoadTaxDataXML(DataTable Ldtaxlink, ref string CatchMessage, ref string ReturnMessage, string LsPropertyID)
        {
            bool lbRes = true;

            StringBuilder lsChargeCode = new StringBuilder();
            StringBuilder lsErrorMsg = new StringBuilder();
            StringBuilder lsMessage = new StringBuilder();
            // A 1-based running row number, one per row in the table.
            int i = 1;
            try
            {
                // ImportData calls this only when rows are present; an empty table would still
                // store an empty string.
                if (Ldtaxlink.Rows.Count > 0)
                {
                    lsChargeCode.Append("<main><taxlink>");
                    foreach (DataRow Dr in Ldtaxlink.Rows)
                    {
                        lsChargeCode.Append("<row>");
                        // Only charge_code is trimmed; the other four values are copied as read.
                        lsChargeCode.Append("<seq_no><![CDATA[" + Convert.ToString(Dr["seq_no"]) + "]]></seq_no>");
                        lsChargeCode.Append("<charge_code><![CDATA[" + Convert.ToString(Dr["charge_code"]).Trim() + "]]></charge_code>");
                        lsChargeCode.Append("<tax_code><![CDATA[" + Convert.ToString(Dr["tax_code"]) + "]]></tax_code>");
                        lsChargeCode.Append("<on_charge><![CDATA[" + Convert.ToString(Dr["on_charge"]) + "]]></on_charge>");
                        lsChargeCode.Append("<property_id><![CDATA[" + Convert.ToString(Dr["property_id"]) + "]]></property_id>");
                        lsChargeCode.Append("<row_id>" + Convert.ToString((i)) + "</row_id>");
                        lsChargeCode.Append("</row>");
                        i = i + 1;
                    }
                    lsChargeCode.Append("</taxlink></main>");
                }
                // Overwrites any tax-link XML left from an earlier import on this instance.
                LsXMLtaxlink = lsChargeCode.ToString();
                lbRes = true;
            }
            catch (Exception Ex)
            {
                // If a row fails, the assignment above is skipped and LsXMLtaxlink keeps its
                // previous value. ImportData goes on with the charge-code import regardless.
                CatchMessage = Ex.Message;
                lbRes = false;
            }
            return lbRes;
        }
        #endregion
    }
}
