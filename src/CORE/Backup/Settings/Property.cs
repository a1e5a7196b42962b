using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.IO;
using System.Data;
using WebClub.DAL;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace WebClub.CORE.Settings
{
    /// <summary>
    ///  Property Class conatins classes to perform Insert and Browse for Property Details
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Every data method below catches its own exceptions, returns false and puts the exception
        /// text in CatchMessage instead of throwing.
        /// </summary>
        int LiID;                               // to assign the property ID
        /// <summary>
        /// LsCode is a browse filter and the value loaded from property_id; it is never the key for
        /// loading or saving.
        /// </summary>
        string LsCode = string.Empty;           // to assign the property code
        string LsName = string.Empty;           // to assign the property name
        string LsAddress = string.Empty;           // to assign the property address
        string LsCity = string.Empty;           // to assign the property city
        string LsState = string.Empty;          // to assign the property state
        string LsPostCode = string.Empty;       // to assign the property post code
        string LsCountry = string.Empty;        // to assign the property country code
        string LsCountryDesc = string.Empty;   //  to assign the property country description
        string LsContactPerson = string.Empty;   //  to assign the property contact person name
        string LsContactPersonDesignation = string.Empty;   //  to assign the property contact person designation
        string LsContactPersonPhone = string.Empty;   //  to assign the property contact person phone number
        string LsContactPersonEmail = string.Empty;   //  to assign the property contact person email id
        string LsUpdatedBy = string.Empty;      // to assign the member code
        Image LimgLogo;                         // to assign the logo image
        /// <summary>
        /// Sent as the logo by SaveRecord, where null becomes SQL NULL; GetImage sets it together
        /// with LimgLogo.
        /// </summary>
        byte[] LbtCompanyLogo;                  // to assign the logo image as byte array
        string LsImageType = string.Empty;      // to assign the logo image type
        string LsUserID = string.Empty;         // to assign the user ID 
        /// <summary>
        /// This is the key for LoadRecords, LoadLogo and SaveRecord. It is public and also exposed
        /// through PROPERTY_CODE, so both routes change the same value.
        /// </summary>
        public string LsPropertyCode = string.Empty;     // to assign the property code 
        string LsFaxNumber = string.Empty;      // to assign the property fax number 
        string LsWebSites = string.Empty;      // to assign the property web sites 
        string LsMenuId = string.Empty;         // to assign the menu ID 
        string LsWorkingProperty = string.Empty; // to assign the user's property 
        string LsMembership_prefix = string.Empty; // to assign the membership prefix 
        string LsLogoFileName = string.Empty; // to assign the file name of the property to save 
        string LsDisplay = string.Empty; // to assign the flag of the property to show 
        string LsCompanyName = string.Empty; // to assign the company name of the property 
        string LsServiceTaxNo = string.Empty; // to assign the service TAX No of the property 
        string LsGSTappno = string.Empty; // to Assign App. No if any 
        string LsGSTregno = string.Empty; // to Assign GST No if any 
        string LsGSTstatecode = string.Empty; // to Assign State Code if any 
        string LsGSTstatedesc = string.Empty; // to Assign State Description if any 
        /// <summary>
        /// Sent as Char(1) by SaveRecord; FetchBrowserList and LoadRecords both overwrite it from
        /// the gst_installed column.
        /// </summary>
        string LsGSTinstall = string.Empty; // to Assign Whether GST Enable or not
        string LsGSTstate_desc = string.Empty; // to Assign  State Description 
        string LsLegalName = string.Empty; // to Assign Lagal  Name  
        string LsZipCode = string.Empty; // to Assign Zip  Code   
        string LsPAN_Number = string.Empty; // to  PAN Number .
        string Tin_Number = string.Empty; // to  Tin Number .
        string Id_Type = string.Empty; // to  Id Type .
        string Id_Desc = string.Empty; // to  id Desc .
        string Id_Number = string.Empty; // to   id Number .
        string Sst_Number = string.Empty; // to  SST Number .
        string Tx_Number = string.Empty; // to  Tx Number .
        string Msic_Code = string.Empty; // to  Msic Code .
        string Badesc = string.Empty; // to  Badesc .
        string Id_Sign = string.Empty; // to  id sign .

        //for international gst/ malasiya
        string International_Einvoice = string.Empty; // to  Is internation Einvoice avaliable .
        string Malasiya_Einvoice =string.Empty; // to  Is malasiya Einvoice .


        /// <summary>
        /// Function used to declare Default Constructor
        /// </summary>
        public Property()
        {
            //No Function Declaration
        }

        public int ID
        {
            get { return LiID; }
            set { LiID = value; }
        }

        public string CODE             // To Set and Get the  Property_Id
        {
            get { return LsCode; }
            set { LsCode = value; }
        }

        public string NAME               // To Set and Get the   Property NAME
        {
            get { return LsName; }
            set { LsName = value; }
        }

        public string ADDRESS            // To Set and Get the Address of the Property
        {
            get { return LsAddress; }
            set { LsAddress = value; }
        }

        public string COMPANYNAME            // To Set and Get the Company name of the Property
        {
            get { return LsCompanyName; }
            set { LsCompanyName = value; }
        }

        public string CITY                 // To Set and Get the  city		
        {
            get { return LsCity; }
            set { LsCity = value; }
        }

        public string STATE               // To Set and Get the  state
        {
            get { return LsState; }
            set { LsState = value; }
        }

        public string POSTCODE            // To Set and Get the   Postcode
        {
            get { return LsPostCode; }
            set { LsPostCode = value; }
        }

        public string COUNTRY             // To set and Get Country  code
        {
            get { return LsCountry; }
            set { LsCountry = value; }
        }

        public string COUNTRY_DESC             // To set and Get Country  description
        {
            get { return LsCountryDesc; }
            set { LsCountryDesc = value; }
        }

        public string CONTACT_PERSON           // To Set and Get Contact Person
        {
            get { return LsContactPerson; }
            set { LsContactPerson = value; }
        }

        public string CONTACT_PERSON_DESIGNATION          // To Set and Get the contact person designation
        {
            get { return LsContactPersonDesignation; }
            set { LsContactPersonDesignation = value; }
        }

        public string CONTACT_PERSON_PHONE         // To Set and Get  the contact person phone number
        {
            get { return LsContactPersonPhone; }
            set { LsContactPersonPhone = value; }
        }

        public string CONTACT_PERSON_EMAIL          // To Set and Get the contact person email id
        {
            get { return LsContactPersonEmail; }
            set { LsContactPersonEmail = value; }
        }

        public string UPDATED_BY          // To Set and Get the Updated By
        {
            get { return LsUpdatedBy; }
            set { LsUpdatedBy = value; }
        }

        public Image LOGO_IMAGE           // To Save the image 
        {
            get { return LimgLogo; }
            set { LimgLogo = value; }
        }

        /// <summary>
        /// SaveRecord sends these bytes as the stored logo; LOGO_IMAGE is not sent.
        /// </summary>
        public byte[] COMPANY_LOGO           // To Save the image in Byte Array
        {
            get { return LbtCompanyLogo; }
            set { LbtCompanyLogo = value; }
        }

        public string IMAGE_TYPE    // To Save the image type
        {
            get { return LsImageType; }
            set { LsImageType = value; }
        }

        public string USER_ID           // To Save the user ID
        {
            get { return LsUserID; }
            set { LsUserID = value; }
        }

        public string PROPERTY_CODE           // To Save the property code
        {
            get { return LsPropertyCode; }
            set { LsPropertyCode = value; }
        }

        public string FAX_NUMBER           // To Save the fax number
        {
            get { return LsFaxNumber; }
            set { LsFaxNumber = value; }
        }

        public string WEB_SITES           // To Save the web sites
        {
            get { return LsWebSites; }
            set { LsWebSites = value; }
        }

        public string MenuId           // To Save the menu ID
        {
            get { return LsMenuId; }
            set { LsMenuId = value; }
        }

        public string WORKING_PROPERTY           // To Save the user's property
        {
            get { return LsWorkingProperty; }
            set { LsWorkingProperty = value; }
        }

        public string MEMBERSHIP_PREFIX          // To Save membership fixed values
        {
            get { return LsMembership_prefix; }
            set { LsMembership_prefix = value; }
        }

        public string LOGO_FILE_NAME          // To Save the Logo file name
        {
            get { return LsLogoFileName; }
            set { LsLogoFileName = value; }
        }

        public string DISPLAY          // To Save the Display Flag
        {
            get { return LsDisplay; }
            set { LsDisplay = value; }
        }

        public string SERVICETAXNO          // To Save the Servicetax number
        {
            get { return LsServiceTaxNo; }
            set { LsServiceTaxNo = value; }
        }

        public string GST_REGNO           // To Assign GST No if any 
        {
            get { return LsGSTregno; }
            set { LsGSTregno = value; }
        }

        public string GST_STATECODE           // To Assign state code 
        {
            get { return LsGSTstatecode; }
            set { LsGSTstatecode = value; }
        }

        public string GST_APPNO           // To Assign App. No if any 
        {
            get { return LsGSTappno; }
            set { LsGSTappno = value; }
        }

        public string GST_STATE_DESCRIPTION   // To Assign State Descr if any 
        {
            get { return LsGSTstatedesc; }
            set { LsGSTstatedesc = value; }
        }
        public string GST_INSTALL   // To Assign GST Installed or Not
        {
            get { return LsGSTinstall; }
            set { LsGSTinstall = value; }
        }

        public string LEGAL_NAME           // To Assign Lagal  Name  
        {
            get { return LsLegalName; }
            set { LsLegalName = value; }
        }

        public string ZIP_CODE           // To Assign Zip  Code  
        {
            get { return LsZipCode; }
            set { LsZipCode = value; }
        }

        public string PAN_NUMBER          // To  PAN Number .
        {
            get { return LsPAN_Number; }
            set { LsPAN_Number = value; }
        }

        public string TIN_NUMBER          // To  Tin Number .
        {
            get { return Tin_Number; }
            set { Tin_Number = value; }
        }

        public string ID_TYPE          // To  Id Type .
        {
            get { return Id_Type; }
            set { Id_Type = value; }
        }
        public string ID_DESC          // To  Id Desc .
        {
            get { return Id_Desc; }
            set { Id_Desc = value; }
        }
        public string ID_NUMBER          // To  ID Number.
        {
            get { return Id_Number; }
            set { Id_Number = value; }
        }
        public string SST_NUMBER          // To  SST Number .
        {
            get { return Sst_Number; }
            set { Sst_Number = value; }
        }
        public string TX_NUMBER          // To   TX Number .
        {
            get { return Tx_Number; }
            set { Tx_Number = value; }
        }
        public string MSIC_CODE          // To  MSIC Code .
        {
            get { return Msic_Code; }
            set { Msic_Code = value; }
        }
        public string BUSI_DESC          // To  Busi Desc .
        {
            get { return Badesc; }
            set { Badesc = value; }
        }

        public string INTERNATIONAL_EINVOICE          // To  International E-Invoice .
        {
            get { return International_Einvoice; }
            set { International_Einvoice = value; }
        }
        public string MALASIYA_EINVOICE          // To   Malasiya E-Invoice.
        {
            get { return Malasiya_Einvoice; }
            set { Malasiya_Einvoice = value; }
        }

        #region " Browser "

        /// <summary>
        ///  This method is used to browse the Details 
        /// </summary>
        /// <param name="ds"> DataSet to return the record </param>
        /// <returns> true on any success | false on any failure</returns>
        public bool FetchBrowserList(string ConfigPath, ref DataSet ds, string Lsproperty_id, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnSuccess = false;

            SqlParameter[] SqlParam = new SqlParameter[4];

            // The filters come from CODE, NAME and CONTACT_PERSON. SqlClient cuts string values
            // longer than the declared sizes (5, 30 and 100 characters) before sending.
            SqlParam[0] = new SqlParameter("@search_code", SqlDbType.NVarChar, 5);
            SqlParam[0].Value = LsCode;

            SqlParam[1] = new SqlParameter("@search_name", SqlDbType.NVarChar, 30);
            SqlParam[1].Value = LsName;

            SqlParam[2] = new SqlParameter("@search_contact", SqlDbType.NVarChar, 100);
            SqlParam[2].Value = LsContactPerson;

            SqlParam[3] = new SqlParameter("@property_id", SqlDbType.NVarChar, 100);
            SqlParam[3].Value = Lsproperty_id;

            try
            {
                // The connection string is read from ConfigPath only while CoreCommon holds none.
                // Once set, every later call reuses it whatever ConfigPath is passed.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);  //To Get the Connection String
                }

                // The first result set is the list and is renamed "BrowserList" for callers that
                // look it up by name. The second carries gst_installed, which is copied into
                // GST_INSTALL.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchpropertyBrw", SqlParam);

                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "BrowserList";
                }
                if (ds.Tables[1].Rows.Count > 0)
                {
                    LsGSTinstall = Convert.ToString(ds.Tables[1].Rows[0]["gst_installed"]);
                }

                blnSuccess = true;
            }
            catch (Exception Ex)
            {
                blnSuccess = false;
                CatchMessage = Ex.Message;
            }
            return blnSuccess;
        }

        /// <summary>
        ///  This method is used to get the Property record
        /// </summary>
        /// <param name="ds"> DataSet to return the record </param>
        /// <returns> true on any success | false on any failure</returns>
        public bool LoadRecords(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool blnSuccess = false;

            SqlParameter[] SqlParam = new SqlParameter[1];

            // The key is PROPERTY_CODE, not CODE, and it is cut to the declared 5 characters.
            SqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            SqlParam[0].Value = LsPropertyCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);  //To Get the Connection String
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchpropertydtls", SqlParam);

                if (ds.Tables.Count > 0)
                {
                    // Only the first row of each table is read. When a table has no rows, the
                    // fields it would fill keep their earlier values.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        //Fill presenter Class object
                        LsCode = Convert.ToString(ds.Tables[0].Rows[0]["property_id"]);
                        LsName = Convert.ToString(ds.Tables[0].Rows[0]["property_name"]);
                        LsContactPerson = Convert.ToString(ds.Tables[0].Rows[0]["contact_person"]);
                        LsContactPersonDesignation = Convert.ToString(ds.Tables[0].Rows[0]["contact_person_desig"]);
                        LsContactPersonPhone = Convert.ToString(ds.Tables[0].Rows[0]["contact_person_phone"]);
                        LsContactPersonEmail = Convert.ToString(ds.Tables[0].Rows[0]["contact_person_email"]);
                        LsFaxNumber = Convert.ToString(ds.Tables[0].Rows[0]["fax_number"]);
                        LsWebSites = Convert.ToString(ds.Tables[0].Rows[0]["web_sites"]);
                        LsLogoFileName = Convert.ToString(ds.Tables[0].Rows[0]["logo_file_name"]);
                        LsDisplay = Convert.ToString(ds.Tables[0].Rows[0]["display"]);
                        LsAddress = Convert.ToString(ds.Tables[0].Rows[0]["address"]);
                        LsCompanyName = Convert.ToString(ds.Tables[0].Rows[0]["company_name"]);
                        LsServiceTaxNo = Convert.ToString(ds.Tables[0].Rows[0]["servicetax_no"]);
                        // ZIP_CODE is filled from the hotel_zip_code column.
                        LsZipCode = Convert.ToString(ds.Tables[0].Rows[0]["hotel_zip_code"]);
                        LsCountry = Convert.ToString(ds.Tables[0].Rows[0]["country_code"]);
                        LsCountryDesc = Convert.ToString(ds.Tables[0].Rows[0]["country_desc"]);             
                    }

                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        // The second table holds the tax and e-invoice details, mapped column by
                        // column onto the GST, ID, SST, TX and MSIC fields.
                        LsGSTregno = Convert.ToString(ds.Tables[1].Rows[0]["gstno"]);
                        LsGSTappno = Convert.ToString(ds.Tables[1].Rows[0]["arnno"]);
                        LsGSTstatecode = Convert.ToString(ds.Tables[1].Rows[0]["state_code"]);
                        LsGSTstatedesc = Convert.ToString(ds.Tables[1].Rows[0]["state_desc"]);
                        LsLegalName = Convert.ToString(ds.Tables[1].Rows[0]["legal_name"]);
                        LsPAN_Number = Convert.ToString(ds.Tables[1].Rows[0]["pan_no"]);
                        LsGSTinstall = Convert.ToString(ds.Tables[1].Rows[0]["gst_installed"]);
                        Tin_Number = Convert.ToString(ds.Tables[1].Rows[0]["tin_no"]);
                        Id_Type = Convert.ToString(ds.Tables[1].Rows[0]["id_type"]);
                        Id_Desc = Convert.ToString(ds.Tables[1].Rows[0]["id_desc"]);
                        Id_Number = Convert.ToString(ds.Tables[1].Rows[0]["id_no"]);
                        Sst_Number = Convert.ToString(ds.Tables[1].Rows[0]["sst_no"]);
                        Tx_Number = Convert.ToString(ds.Tables[1].Rows[0]["txno"]);
                        Msic_Code = Convert.ToString(ds.Tables[1].Rows[0]["msic_code"]);
                        Badesc = Convert.ToString(ds.Tables[1].Rows[0]["badesc"]);
                        Id_Sign = Convert.ToString(ds.Tables[1].Rows[0]["idsign"]);
                        International_Einvoice= Convert.ToString(ds.Tables[1].Rows[0]["international_einvoice"]);
                        Malasiya_Einvoice= Convert.ToString(ds.Tables[1].Rows[0]["malasiya_einvoice"]);
                    }
                }

                blnSuccess = true;
            }
            catch (Exception Ex)
            {
                blnSuccess = false;
                CatchMessage = Ex.Message;
            }
            return blnSuccess;
        }

        /// <summary>
        ///  This method is used to get the Company Logo
        /// </summary>
        /// <param name="ds"> DataSet to return the record </param>
        /// <returns> true on any success | false on any failure</returns>
        public bool LoadLogo(string ConfigPath, ref DataSet ds, ref string CatchMessage)
        {
            bool blnSuccess = false;

            SqlParameter[] SqlParam = new SqlParameter[1];

            SqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            SqlParam[0].Value = LsPropertyCode;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);  //To Get the Connection String
                }

                // The dataset is returned as the procedure gives it, and nothing is copied into
                // this object.
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_logo", SqlParam);

                blnSuccess = true;
            }
            catch (Exception Ex)
            {
                blnSuccess = false;
                CatchMessage = Ex.Message;
            }
            return blnSuccess;

        }

        /// <summary>
        /// Unlike LoadLogo, this takes the id as a BigInt argument and ignores PROPERTY_CODE. The
        /// dataset is returned unchanged.
        /// </summary>
        public bool LoadLogoNullcheck(string ConfigPath, ref DataSet ds, ref string CatchMessage, int property_id)
        {
            bool blnSuccess = false;

            SqlParameter[] SqlParam = new SqlParameter[1];

            SqlParam[0] = new SqlParameter("@property_id", SqlDbType.BigInt);
            SqlParam[0].Value = property_id;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);  //To Get the Connection String
                }

                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "ayw_00q_12_03", SqlParam);

                blnSuccess = true;
            }
            catch (Exception Ex)
            {
                blnSuccess = false;
                CatchMessage = Ex.Message;
            }
            return blnSuccess;

        }


        #endregion


        #region " Save Details "

        /// <summary>
        ///  This method is used to Save the Details
        /// </summary>
        /// <param name="ReturnMessage"> Returns the Message from procudure </param>
        /// <param name="CatchMessage"> Returns the Exception Message </param>
        /// <returns> true on any success | false on any failure</returns>
        public bool SaveRecord(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool blnSuccess = false;
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);  //To Get the Connection String
            }



            // The array size must equal the highest index used plus one (0 to 35 gives 36). The
            // record is keyed by PROPERTY_CODE, and CODE, NAME, CITY, STATE, POSTCODE and
            // COUNTRY_DESC are not sent.
            SqlParameter[] SqlParam = new SqlParameter[36];

            SqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            SqlParam[0].Value = LsPropertyCode;

            SqlParam[1] = new SqlParameter("@contact_person_phone", SqlDbType.NVarChar, 100);
            SqlParam[1].Value = LsContactPersonPhone;

            SqlParam[2] = new SqlParameter("@contact_person_email", SqlDbType.NVarChar, 100);
            SqlParam[2].Value = LsContactPersonEmail;

            SqlParam[3] = new SqlParameter("@user_code", SqlDbType.NVarChar, 10);
            SqlParam[3].Value = LsUserID;

            SqlParam[4] = new SqlParameter("@property_logo", SqlDbType.Image);
            if (LbtCompanyLogo != null)
            {
                SqlParam[4].Value = LbtCompanyLogo;
            }
            else
            {
                // A null Value would leave the parameter counted as not supplied, so DBNull.Value
                // is set to send SQL NULL when no logo bytes are held.
                SqlParam[4].Value = DBNull.Value;
            }

            SqlParam[5] = new SqlParameter("@logo_content_type", SqlDbType.NVarChar, 20);
            SqlParam[5].Value = LsImageType;

            SqlParam[6] = new SqlParameter("@fax_number", SqlDbType.NVarChar, 30);
            SqlParam[6].Value = LsFaxNumber;

            SqlParam[7] = new SqlParameter("@web_sites", SqlDbType.NVarChar, 100);
            SqlParam[7].Value = LsWebSites;

            SqlParam[8] = new SqlParameter("@user_working_property_id", SqlDbType.NVarChar, 5);
            SqlParam[8].Value = LsWorkingProperty;

            SqlParam[9] = new SqlParameter("@contact_person", SqlDbType.NVarChar, 100);
            SqlParam[9].Value = LsContactPerson;

            SqlParam[10] = new SqlParameter("@contact_person_desig", SqlDbType.NVarChar, 20);
            SqlParam[10].Value = LsContactPersonDesignation;

            SqlParam[11] = new SqlParameter("@logo_file_name", SqlDbType.NVarChar, 255);
            SqlParam[11].Value = LsLogoFileName;

            SqlParam[12] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            SqlParam[12].Value = LsMenuId;

            // The display flag is declared NChar(1), so only its first character reaches the
            // procedure.
            SqlParam[13] = new SqlParameter("@display", SqlDbType.NChar, 1);
            SqlParam[13].Value = LsDisplay;

            SqlParam[14] = new SqlParameter("@address", SqlDbType.VarChar, 255);
            SqlParam[14].Value = LsAddress;

            SqlParam[15] = new SqlParameter("@company_name", SqlDbType.VarChar, 255);
            SqlParam[15].Value = LsCompanyName;

            SqlParam[16] = new SqlParameter("@servicetax_no", SqlDbType.VarChar, 255);
            SqlParam[16].Value = LsServiceTaxNo;

            // @error_code and @return_status are output parameters and take no input value; both
            // are read only after ExecuteNonQuery returns.
            SqlParam[17] = new SqlParameter("@error_code", SqlDbType.VarChar, 11);
            SqlParam[17].Direction = ParameterDirection.Output;

            SqlParam[18] = new SqlParameter("@return_status", SqlDbType.Int);
            SqlParam[18].Direction = ParameterDirection.Output;

            SqlParam[19] = new SqlParameter("@arnno", SqlDbType.NVarChar, 50);
            SqlParam[19].Value = LsGSTappno;

            SqlParam[20] = new SqlParameter("@gstno", SqlDbType.NVarChar, 50);
            SqlParam[20].Value = LsGSTregno;

            // The state code is declared Char(2), so only its first two characters reach the
            // procedure.
            SqlParam[21] = new SqlParameter("@state_code", SqlDbType.Char, 2);
            SqlParam[21].Value = LsGSTstatecode;

            SqlParam[22] = new SqlParameter("@legal_name", SqlDbType.NVarChar, 100);
            SqlParam[22].Value = LsLegalName;

            SqlParam[23] = new SqlParameter("@zip_code", SqlDbType.NVarChar, 100);
            SqlParam[23].Value = LsZipCode;

            SqlParam[24] = new SqlParameter("@pan_no", SqlDbType.NVarChar, 100);
            SqlParam[24].Value = LsPAN_Number;

            // The three install flags are each Char(1), so only one character of each is sent.
            SqlParam[25] = new SqlParameter("@gst_installed", SqlDbType.Char, 1);
            SqlParam[25].Value = LsGSTinstall;

            SqlParam[26] = new SqlParameter("@international_gst_installed", SqlDbType.Char, 1);
            SqlParam[26].Value = International_Einvoice;

            SqlParam[27] = new SqlParameter("@malasiya_gst_installed", SqlDbType.Char, 1);
            SqlParam[27].Value = Malasiya_Einvoice;

            SqlParam[28] = new SqlParameter("@tin_no", SqlDbType.NVarChar, 100);
            SqlParam[28].Value = Tin_Number;

            SqlParam[29] = new SqlParameter("@id_type", SqlDbType.NVarChar, 100);
            SqlParam[29].Value = Id_Type;

            SqlParam[30] = new SqlParameter("@id_number", SqlDbType.NVarChar, 100);
            SqlParam[30].Value = Id_Number;

            SqlParam[31] = new SqlParameter("@ttax_number", SqlDbType.NVarChar, 100);
            SqlParam[31].Value = Tx_Number;

            SqlParam[32] = new SqlParameter("@sst_number", SqlDbType.NVarChar, 100);
            SqlParam[32].Value = Sst_Number;

            SqlParam[33] = new SqlParameter("@msic_code", SqlDbType.NVarChar, 100);
            SqlParam[33].Value = Msic_Code;


            SqlParam[34] = new SqlParameter("@busi_desc", SqlDbType.NVarChar, 100);
            SqlParam[34].Value = Badesc;

            SqlParam[35] = new SqlParameter("@country_code", SqlDbType.NVarChar, 10);
            SqlParam[35].Value = LsCountry;

            try
            {
                // When validation fails the procedure is never run: the method returns false,
                // ReturnMessage holds the validation codes and CatchMessage is left unchanged.
                if (ValidateRecord(ref ReturnMessage) == true)
                {
                    if (CoreCommon.CONNECTION_STRING == string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);  //To Get the Connection String
                    }

                    DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_settings_savepropertydtls", SqlParam);

                    // Success is reported only when the procedure sets @return_status to 1; any
                    // other status value makes the method return false.
                    if (Convert.ToInt32(SqlParam[18].Value) == 1)
                    {
                        blnSuccess = true;
                    }
                    else
                    {
                        blnSuccess = false;
                    }
                    // ReturnMessage takes @error_code after every save that reaches the procedure,
                    // whether or not the status was 1, so callers read it on both outcomes.
                    ReturnMessage = Convert.ToString(SqlParam[17].Value);
                }
            }
            catch (Exception Ex)
            {
                blnSuccess = false;
                CatchMessage = Ex.Message;
            }
            return blnSuccess;
        }

        /// <summary>
        /// Function used to validate the record
        /// </summary>
        private bool ValidateRecord(ref string ReturnMessage)
        {
            bool blnSuccess = true;
            StringBuilder sbLog = new StringBuilder();


            // A blank email logs code 045 and a non-empty one that fails the pattern logs 363. The
            // value is trimmed only for these checks, and SaveRecord sends the untrimmed value.
            if (LsContactPersonEmail.Trim() == string.Empty)
            {
                blnSuccess = false;
                sbLog.Append("045");
            }
            if (LsContactPersonEmail.Trim() != string.Empty)
            {
                if (!ValidateEmailID(LsContactPersonEmail.Trim()))
                {
                    blnSuccess = false;
                    // Codes are separated by "|" so the caller can split ReturnMessage into single
                    // message codes.
                    if (sbLog.ToString().Trim() != string.Empty)
                    {
                        sbLog.Append("|");
                    }
                    sbLog.Append("363");
                }
            }


            if (blnSuccess == false)
            {
                ReturnMessage = sbLog.ToString();
            }


            return blnSuccess;
        }

        /// <summary>
        /// Function to validate email ID.
        /// </summary>
        /// <param name="inputEmail">sting contains the email ID to validate</param>
        /// <returns>Returns true for a valid email ID, else returns false</returns>
        private bool ValidateEmailID(string inputEmail)
        {
            // The local part allows letters, digits, "_", "-" and ".". The host is either a
            // bracketed dotted-number form or one or more dot-ended labels, and the last part must
            // be 2 to 4 letters or 1 to 3 digits. For example, a domain ending in "com" passes,
            // one ending in the six-letter "museum" fails, and a "+" before the "@" always fails.
            string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
        @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            Regex reStrict = new Regex(strRegex);
            if (reStrict.IsMatch(inputEmail))
                return true;
            else
                return false;
        }

        #endregion

        /*
         * To Read Image Filein Binary DataType
         */
        public void GetImage(Object LogoImage)
        {
            // LogoImage must be a byte[]; DBNull or any other type throws InvalidCastException
            // here. The raw bytes are kept in COMPANY_LOGO so a later SaveRecord sends them
            // unchanged.
            byte[] imgbyte = (Byte[])LogoImage;
            LbtCompanyLogo = imgbyte;
            MemoryStream mStream = new MemoryStream(imgbyte, 0, imgbyte.Length);
            mStream.Write(imgbyte, 0, imgbyte.Length);
            // The constructor already holds the bytes, and the write leaves Position at the end.
            // Image.FromStream reads from the current position, so it is reset to 0 first.
            mStream.Position = 0;
            // The stream is not disposed because GDI+ needs the source stream open for as long as
            // the Image is used. The true argument turns on colour management embedded in the
            // image.
            LimgLogo = Image.FromStream(mStream, true);
        }

        public byte[] ReadImageFile(string strPath)
        {
            FileInfo file = new FileInfo(strPath);
            // The length is read before the file is opened and cast to int without a check, so a
            // file of int.MaxValue bytes or more wraps the value and ReadBytes throws. If the file
            // shrinks in between, ReadBytes returns fewer bytes.
            long numBytes = file.Length;
            FileStream strm = new FileStream(strPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(strm);
            byte[] bytes = br.ReadBytes((int)numBytes);
            strm.Close();
            return bytes;

        }

    }
}
