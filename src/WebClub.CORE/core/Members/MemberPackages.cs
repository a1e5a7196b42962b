/*
 * Wraps a member's package purchase and reversal workflow around SQL Server stored procedures.
 * Callers set the public properties, then call a fetch or save method with a config path and a
 * property code. Each method builds a SqlParameter array from the instance fields, runs one
 * procedure through DataHelper, and reports success as a Boolean, with any messages returned in
 * ref strings. The fields are state shared between calls: FetchPackageSellingRecord and
 * FetchPackageReversalRecord load values that the later save calls send back, and SavePackageSales
 * stores the receipt number that the FO posting methods read. A sale passes ValidateRecord and
 * GenerateDateXML before its procedure runs, and the usage-date calls first serialize their rows
 * with GenerateUsageDatesXML.
 */
#region ***** NameSpaces *****

using System;
using System.Data.SqlClient;
using System.Data;
using WebClub.DAL;
using System.Text;
#endregion

namespace WebClub.CORE.Members
{
  /// <summary>
  /// One instance carries a whole sale or reversal context. Its methods both read and overwrite the
  /// same private fields, so the order of calls on an instance decides which values each procedure
  /// receives.
  /// </summary>
  public class MemberPackages
  {
    #region ***** Member Variable Declaration *****
    /// <summary>
    /// Member key sent to almost every procedure. It is trimmed everywhere except
    /// FetchPackageSellingRecord, which sends it as it stands.
    /// </summary>
    private string LsMemberID = string.Empty;
    private string LsUserCode = string.Empty;
    private string LsDefCurr = string.Empty;
    private string LsFOInstalled = string.Empty;
    private string LsFirstUsageFlag = string.Empty;
    private string LsFacilityID = string.Empty;
    private string LsXMLDates = string.Empty;
    /// <summary>
    /// Template key pair read by FetchPackageFacilityDays and FetchPackageFacilityDates. An unset
    /// value goes to the procedure as 0.
    /// </summary>
    private int LiFacilityTemplateID;
    private int LiFacilityTemplateDetailsID;
    private int LiYear;
    private string LsPackageID = string.Empty;
    private string LsPackageName = string.Empty;
    private int LiPricingID;
    private string LsPeriodicityID = string.Empty;
    private string LsPeriodicityName = string.Empty;
    private string LsDependentAllowed = string.Empty;
    /// <summary>
    /// Package validity window. ValidateRecord rejects a row that starts before the start (code
    /// 645) or ends after the end (code 646), and SavePackageSales sends both dates. The value
    /// 1900-01-01 stands for unset throughout this class. FetchPackageSellingRecord and
    /// FetchPackageReversalRecord both overwrite the pair.
    /// </summary>
    private DateTime LdtPkgStartDate = new DateTime(1900, 1, 1);
    private DateTime LdtPkgEndDate = new DateTime(1900, 1, 1);
    private DateTime PkgstartDate = new DateTime(1900, 1, 1);//member actual start date ammendment in package window
    private DateTime PkgendDate = new DateTime(1900, 1, 1);//member actual end date ammendment in package window

    private double LdblRate;
    private int LiQty;
    private int LiSeq;
    /// <summary>
    /// Sent InputOutput by SavePackageSales and replaced with the procedure's value when the status
    /// is 1. FetchFOPostingDetails, UpdateFOTransactionFlag and SaveFOFailureTransactions then read
    /// it.
    /// </summary>
    private string LsReceiptNo = string.Empty;
    private string LsTranRefNo = string.Empty;
    private string LsPaymentMode = string.Empty;
    /// <summary>
    /// ValidateRecord treats exactly 1900-01-01 as a missing payment date and reports code 479.
    /// </summary>
    private DateTime LdtPayDate = new DateTime(1900, 1, 1);
    private string LsCCChequedNo = string.Empty;
    /// <summary>
    /// SavePackageSales sends any date in year 1900 as NULL. ValidateRecord compares only against
    /// exactly 1900-01-01.
    /// </summary>
    private DateTime LdtCCExpCheqDate = new DateTime(1900, 1, 1);
    private string LsHolderName = string.Empty;
    /// <summary>
    /// Must be above zero for a new sale, otherwise code 447. FetchPackageReversalRecord overwrites
    /// it with the amount column.
    /// </summary>
    private double LdblReceivedAmount;
    private string LsRemarks = string.Empty;
    private int LiMainSeq;
    private int LiTranSeqNo;
    private string LsMenuID = string.Empty;
    private string LsTermID = string.Empty;
    private DateTime LdtBusinessDate = Convert.ToDateTime("01Jan1900");

    private string Lssource = string.Empty;
    private string Lsdesc = string.Empty;
    private string Lsdata = string.Empty;

    /// <summary>
    /// Read only by FO_XML_LOG. Every other method takes the property code as an argument instead.
    /// </summary>
    private string LsPropertyID = string.Empty;
    private string LsSeasonID = string.Empty;
    private string LsSeasonDesc = string.Empty;
    /// <summary>
    /// Set from the season_date column of table 5 in FetchPackageSellingRecord. When that table has
    /// several rows, the last row wins.
    /// </summary>
    private string LsSeasonDates = string.Empty;
    private int LiAutoQty;
    /// <summary>
    /// Price breakdown filled from table 6 of the selling-record fetch. The base, tax and net
    /// amounts go to PRICE, TAX_PRICE and NET_PRICE.
    /// </summary>
    private double LdblPrice;
    private double LdbltaxPrice;
    private double LdblnetPrice;
    private double LdblgrossPrice;
    private double Ldblpayable_price;
    private string LsTaxMode = string.Empty;
    private int Liautobillquantity;
    private int Licancelqty;
    private string LsMode = string.Empty;
    private string LsXMLUsagedates = string.Empty;
    private int Liprofileid;
    private string season_validity_date_mismatch = string.Empty;
    private int LiRndoff;
    private string LsPayPeriodicity = string.Empty;
    #endregion

    #region ***** Constructor Definition *****
    public MemberPackages()
    {
    }
    #endregion

    #region ***** Properties Definition *****
    public string MEMBER_ID
    {
      get { return LsMemberID; }
      set { LsMemberID = value; }
    }
    public string USER_CODE
    {
      get { return LsUserCode; }
      set { LsUserCode = value; }
    }
    public string MENU_ID
    {
      get { return LsMenuID; }
      set { LsMenuID = value; }
    }
    public string TERM_ID
    {
      get { return LsTermID; }
      set { LsTermID = value; }
    }
    public string DEFAULT_CURRENCY
    {
      get { return LsDefCurr; }
      set { LsDefCurr = value; }
    }
    public string FRONT_OFFICE_INSTALLED
    {
      get { return LsFOInstalled; }
      set { LsFOInstalled = value; }
    }
    public string FIRST_USAGE_FLAG
    {
      get { return LsFirstUsageFlag; }
      set { LsFirstUsageFlag = value; }
    }
    public string FACILITY_ID
    {
      get { return LsFacilityID; }
      set { LsFacilityID = value; }
    }
    public int FACILITY_TEMPLATE_ID
    {
      get { return LiFacilityTemplateID; }
      set { LiFacilityTemplateID = value; }
    }
    public int FACILITY_TEMPLATE_DETAILS_ID
    {
      get { return LiFacilityTemplateDetailsID; }
      set { LiFacilityTemplateDetailsID = value; }
    }
    public int YEAR
    {
      get { return LiYear; }
      set { LiYear = value; }
    }

    public string PACKAGE_ID
    {
      get { return LsPackageID; }
      set { LsPackageID = value; }
    }
    public string PACKAGE_NAME
    {
      get { return LsPackageName; }
      set { LsPackageName = value; }
    }
    public int PRICING_ID
    {
      get { return LiPricingID; }
      set { LiPricingID = value; }
    }
    public string PERIODICITY_ID
    {
      get { return LsPeriodicityID; }
      set { LsPeriodicityID = value; }
    }
    public string PERIODICITY_NAME
    {
      get { return LsPeriodicityName; }
      set { LsPeriodicityName = value; }
    }
    public string DEPENDENT_ALLOWED
    {
      get { return LsDependentAllowed; }
      set { LsDependentAllowed = value; }
    }
    public DateTime PACKAGE_START_DATE
    {
      get { return LdtPkgStartDate; }
      set { LdtPkgStartDate = value; }
    }
    public DateTime PACKAGE_END_DATE
    {
      get { return LdtPkgEndDate; }
      set { LdtPkgEndDate = value; }
    }
    public double PACKAGE_RATE
    {
      get { return LdblRate; }
      set { LdblRate = value; }
    }
    public int QUANTITY
    {
      get { return LiQty; }
      set { LiQty = value; }
    }
    public int PACKAGE_USAGE_SEQUENCE
    {
      get { return LiSeq; }
      set { LiSeq = value; }
    }
    public string RECEIPT_NUMBER
    {
      get { return LsReceiptNo; }
      set { LsReceiptNo = value; }
    }
    public string TRANSACTION_REFERENCE_NUMBER
    {
      get { return LsTranRefNo; }
      set { LsTranRefNo = value; }
    }
    public string PAYMENT_MODE
    {
      get { return LsPaymentMode; }
      set { LsPaymentMode = value; }
    }
    public DateTime PAYMENT_DATE
    {
      get { return LdtPayDate; }
      set { LdtPayDate = value; }
    }
    public string CREDIT_CARD_OR_CHEQUE_NUMBER
    {
      get { return LsCCChequedNo; }
      set { LsCCChequedNo = value; }
    }
    public DateTime CREDIT_CARD_EXPIRY_CHEQUE_DATE
    {
      get { return LdtCCExpCheqDate; }
      set { LdtCCExpCheqDate = value; }
    }
    public string CARD_HOLDER_NAME
    {
      get { return LsHolderName; }
      set { LsHolderName = value; }
    }
    public double RECIEVED_AMOUNT
    {
      get { return LdblReceivedAmount; }
      set { LdblReceivedAmount = value; }
    }
    public string REMARKS
    {
      get { return LsRemarks; }
      set { LsRemarks = value; }
    }
    public int MAIN_SEQUENCE_NO
    {
      get { return LiMainSeq; }
      set { LiMainSeq = value; }
    }
    public int FO_TRANSACTION_SEQUENCE_NO
    {
      get { return LiTranSeqNo; }
      set { LiTranSeqNo = value; }
    }

    public string SOURCE
    {
      get { return Lssource; }
      set { Lssource = value; }
    }

    public string DESC
    {
      get { return Lsdesc; }
      set { Lsdesc = value; }
    }

    public string DATA
    {
      get { return Lsdata; }
      set { Lsdata = value; }
    }
    public DateTime BUSINESS_DATE
    {
      get { return LdtBusinessDate; }
      set { LdtBusinessDate = value; }
    }
    public string PROPERTY_ID
    {
      get { return LsPropertyID; }
      set { LsPropertyID = value; }
    }
    public string SEASON_ID
    {
      get { return LsSeasonID; }
      set { LsSeasonID = value; }
    }
    /// <summary>
    /// Backed by LsSeasonDesc. FetchPackageSellingRecord fills it from the season_name column.
    /// </summary>
    public string SEASON_NAME
    {
      get { return LsSeasonDesc; }
      set { LsSeasonDesc = value; }
    }
    public string SEASON_DATES
    {
      get { return LsSeasonDates; }
      set { LsSeasonDates = value; }
    }
    /// <summary>
    /// Backed by LiAutoQty. It shares that value with the auto_bill_qty column read by
    /// FetchPackageSellingRecord.
    /// </summary>
    public int Future_dates
    {
      get { return LiAutoQty; }
      set { LiAutoQty = value; }
    }
    public double TAX_PRICE
    {
      get { return LdbltaxPrice; }
      set { LdbltaxPrice = value; }
    }
    public double NET_PRICE
    {
      get { return LdblnetPrice; }
      set { LdblnetPrice = value; }
    }
    public double GROSS_PRICE
    {
      get { return LdblgrossPrice; }
      set { LdblgrossPrice = value; }
    }
    public double PRICE
    {
      get { return LdblPrice; }
      set { LdblPrice = value; }
    }
    public double PAYABLE_PRICE
    {
      get { return Ldblpayable_price; }
      set { Ldblpayable_price = value; }
    }
    public int AUTO_BILL_QUANTITY
    {
      get { return Liautobillquantity; }
      set { Liautobillquantity = value; }
    }
    public int CANCEL_QUANTITY
    {
      get { return Licancelqty; }
      set { Licancelqty = value; }
    }
    public string XML_USAGE_DATES
    {
      get { return LsXMLUsagedates; }
      set { LsXMLUsagedates = value; }
    }

    public string MODE
    {
      get { return LsMode; }
      set { LsMode = value; }
    }

    public int PROFILE_ID
    {
      get { return Liprofileid; }
      set { Liprofileid = value; }
    }
    public string SEASON_PKF_DT_MISMATCH
    {
      get { return season_validity_date_mismatch; }
      set { season_validity_date_mismatch = value; }
    }
    public int Round_OFF
    {
      get { return LiRndoff; }
      set { LiRndoff = value; }
    }
    public string PAYPERIODICITY
    {
      get { return LsPayPeriodicity; }
      set { LsPayPeriodicity = value; }
    }
    public DateTime PACKAGESTARTDATE
    {
      get { return PkgstartDate; }
      set { PkgstartDate = value; }
    }
    public DateTime PACKAGEENDDATE
    {
      get { return PkgendDate; }
      set { PkgendDate = value; }
    }
    #endregion

    #region ***** Method definition *****
    /// <summary>
    /// Method for fetching packages for the selected member 
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyId">Specifies property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchPackageList(string ConfigPath, string LsPropertyId, ref DataSet ds,
    ref string ReturnMessage, ref string CatchMessage)
    {
      // Loads the member's package header and detail rows for one member, property and user into
      // ds. Callers find the results by the table names given below.
      Boolean Lb_Result = false;
      #region ***** Parameter Collection Part*****

      // The array size must match the number of entries filled below. An unfilled slot would be
      // passed to the procedure call as null.
      SqlParameter[] paramArray = new SqlParameter[3];

      paramArray[0] = new SqlParameter("@memberid", SqlDbType.NChar, 20);
      paramArray[0].Value = LsMemberID.Trim();

      paramArray[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[1].Value = LsPropertyId.Trim();

      paramArray[2] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
      paramArray[2].Value = LsUserCode.Trim();

      #endregion


      try
      {
        // ConfigPath is used only while the shared CoreCommon.CONNECTION_STRING is empty. Once it
        // holds a value, every method here ignores the path passed in.
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchMemberPkgdtls", paramArray);//
        if (ds.Tables.Count > 0)
        {
          // The procedure must return at least two tables: index 0 is the header, index 1 the
          // details. A single table makes Tables[1] throw, and the catch turns that into false.
          ds.Tables[0].TableName = "PackageHdr";
          ds.Tables[1].TableName = "PackageDtls";
          Lb_Result = true;
        }
        // A call that completes without an exception returns true even when no tables came back,
        // so callers need to inspect ds themselves.
        Lb_Result = true;
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        // Only the exception text is reported. ReturnMessage is never written by this method.
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fetching the facilities for the selected package
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyId">Specifies property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchPackageFacilites(string ConfigPath, string LsPropertyId, ref DataSet ds,
     ref string ReturnMessage, ref string CatchMessage)
    {
      // Lists the facilities of package LsPackageID for this member and property. The first table
      // is renamed Facilities, and the method returns true whenever no exception occurs.
      Boolean Lb_Result = false;
      #region ***** Parameter Collection Part*****

      SqlParameter[] paramArray = new SqlParameter[3];

      paramArray[0] = new SqlParameter("@package_id", SqlDbType.NChar, 4);
      paramArray[0].Value = LsPackageID.Trim();

      paramArray[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[1].Value = LsPropertyId.Trim();

      paramArray[2] = new SqlParameter("@member_id", SqlDbType.NChar, 20);
      paramArray[2].Value = LsMemberID.Trim();

      #endregion


      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpackagefacilty", paramArray);//
        if (ds.Tables.Count > 0)
        {
          ds.Tables[0].TableName = "Facilities";
          Lb_Result = true;
        }
        Lb_Result = true;
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fectching the facility days
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyId">Specifies property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchPackageFacilityDays(string ConfigPath, string LsPropertyId, ref DataSet ds,
      ref string ReturnMessage, ref string CatchMessage)
    {
      // Fetches the days on which a facility template detail applies, keyed by LsFacilityID and
      // both template IDs. The first table is renamed ApplicableDays.
      Boolean Lb_Result = false;
      #region ***** Parameter Collection Part*****

      SqlParameter[] paramArray = new SqlParameter[4];

      paramArray[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[0].Value = LsPropertyId.Trim();

      paramArray[1] = new SqlParameter("@facility_id", SqlDbType.NChar, 4);
      paramArray[1].Value = LsFacilityID.Trim();

      paramArray[2] = new SqlParameter("@facility_template_id", SqlDbType.Int);
      paramArray[2].Value = LiFacilityTemplateID;

      paramArray[3] = new SqlParameter("@facility_template_details_id", SqlDbType.Int);
      paramArray[3].Value = LiFacilityTemplateDetailsID;

      #endregion

      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpackagefaciltydays", paramArray);//
        if (ds.Tables.Count > 0)
        {
          ds.Tables[0].TableName = "ApplicableDays";
          Lb_Result = true;
        }
        Lb_Result = true;
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fetching the facility dates
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyId">Specifies property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchPackageFacilityDates(string ConfigPath, string LsPropertyId, ref DataSet ds,
      ref string CatchMessage)
    {
      // Uses the same keys as FetchPackageFacilityDays plus year, package and profile ID, and
      // names the first table ApplicableDates. This overload has no ReturnMessage parameter.
      Boolean Lb_Result = false;
      #region ***** Parameter Collection Part*****

      SqlParameter[] paramArray = new SqlParameter[7];

      paramArray[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[0].Value = LsPropertyId.Trim();

      paramArray[1] = new SqlParameter("@facility_id", SqlDbType.NChar, 4);
      paramArray[1].Value = LsFacilityID.Trim();

      paramArray[2] = new SqlParameter("@facility_template_id", SqlDbType.Int);
      paramArray[2].Value = LiFacilityTemplateID;

      paramArray[3] = new SqlParameter("@facility_template_details_id", SqlDbType.Int);
      paramArray[3].Value = LiFacilityTemplateDetailsID;

      paramArray[4] = new SqlParameter("@year", SqlDbType.Int);
      paramArray[4].Value = LiYear;

      paramArray[5] = new SqlParameter("@package_id", SqlDbType.NChar, 4);
      paramArray[5].Value = LsPackageID.Trim();

      paramArray[6] = new SqlParameter("@profile_id", SqlDbType.Int);
      paramArray[6].Value = Liprofileid;

      #endregion

      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpackagefaciltydates", paramArray);//
        if (ds.Tables.Count > 0)
        {
          ds.Tables[0].TableName = "ApplicableDates";
          Lb_Result = true;
        }
        Lb_Result = true;
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fetching the package selling record
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyId">Specifies property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchPackageSellingRecord(string ConfigPath, string LsPropertyId, ref DataSet ds,
      ref string ReturnMessage, ref string CatchMessage)
    {
      // Loads everything a sale screen needs for one package and pricing row. The first table's
      // columns are copied into the fields that SavePackageSales later sends back. Table 1 is
      // renamed PaymentMethod for the caller. Tables 2 to 6 supply currency, FO flag, usage flag,
      // season dates and prices.
      Boolean Lb_Result = false;
      #region ***** Parameter Collection Part*****

      SqlParameter[] paramArray = new SqlParameter[5];

      paramArray[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[0].Value = LsPropertyId.Trim();

      paramArray[1] = new SqlParameter("@package_id", SqlDbType.NChar, 4);
      paramArray[1].Value = LsPackageID.Trim();

      paramArray[2] = new SqlParameter("@pricing_id", SqlDbType.Int);
      paramArray[2].Value = LiPricingID;

      paramArray[3] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
      paramArray[3].Value = LsMemberID;

      // NChar is declared without a size here, so SqlClient infers the size from the assigned
      // value.
      paramArray[4] = new SqlParameter("@mode", SqlDbType.NChar);
      paramArray[4].Value = LsMode;

      #endregion

      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchpackagesellrecords", paramArray);//
        if (ds.Tables.Count > 0)
        {
          // Each loop copies columns into fields. With several rows the last row's values remain,
          // and with zero rows the fields keep what they held before.
          foreach (DataRow row in ds.Tables[0].Rows)
          {
            LsPackageName = Convert.ToString(row["package_name"]).Trim();
            LsPeriodicityID = Convert.ToString(row["periodicity_id"]).Trim();
            LsPeriodicityName = Convert.ToString(row["period_description"]).Trim();
            // A NULL in a date, price or quantity column makes Convert throw. The catch then
            // returns false with the exception text.
            LdtPkgStartDate = Convert.ToDateTime(row["start_date"]);
            LdtPkgEndDate = Convert.ToDateTime(row["end_date"]);
            LdblRate = Convert.ToDouble(row["price"]);
            LsSeasonID = Convert.ToString(row["season_id"]).Trim();
            LsSeasonDesc = Convert.ToString(row["season_name"]).Trim();
            LiAutoQty = Convert.ToInt32(row["auto_bill_qty"]);
            LiQty = Convert.ToInt32(row["quantity"]);
            LsReceiptNo = Convert.ToString(row["receipt_no"]).Trim();
            LsRemarks = Convert.ToString(row["remarks"]).Trim();
          }
          // Tables 2 to 6 are only read into fields and stay in ds under their default names.
          // Fewer than seven tables makes a later index throw, which ends in false.
          ds.Tables[1].TableName = "PaymentMethod";

          foreach (DataRow row in ds.Tables[2].Rows)
          {
            LsDefCurr = Convert.ToString(row["default_currency"]).Trim();
          }

          foreach (DataRow row in ds.Tables[3].Rows)
          {
            LsFOInstalled = Convert.ToString(row["fo_installed"]).Trim();
          }

          foreach (DataRow row in ds.Tables[4].Rows)
          {
            LsFirstUsageFlag = Convert.ToString(row["usage_date_flag"]).Trim();
          }

          foreach (DataRow row in ds.Tables[5].Rows)
          {
            LsSeasonDates = Convert.ToString(row["season_date"]).Trim();
          }
          // The tax mode read here is kept in LsTaxMode, and the three amounts feed PRICE,
          // TAX_PRICE and NET_PRICE.
          foreach (DataRow row in ds.Tables[6].Rows)
          {
            LdblPrice = Convert.ToDouble(row["base_amount"]);
            LdbltaxPrice = Convert.ToDouble(row["tax_amount"]);
            LdblnetPrice = Convert.ToDouble(row["net_amount"]);
            LsTaxMode = Convert.ToString(row["tax_mode"]).Trim();
          }
          Lb_Result = true;
        }
        Lb_Result = true;
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for Fetching the package usage dates
    /// </summary>
    /// <param name="ConfigPath"></param>
    /// <param name="LsPropertyID"></param>
    /// <param name="ArgUsageDatesObj"></param>
    /// <param name="ds"></param>
    /// <param name="ReturnMessage"></param>
    /// <param name="CatchMessage"></param>
    /// <returns></returns>
    public Boolean ValidateMemberPackageusageDates(string ConfigPath, string LsPropertyID, PackageList[] ArgUsageDatesObj,
    ref DataSet ds, ref string ReturnMessage, ref string CatchMessage)
    {
      // Serializes the usage rows, sends them in and out of clb_profile_fetchPackageUsage through
      // @xml_usage_dates, and keeps the returned XML. It returns true only when that output is
      // non-empty. ds is never assigned here.
      Boolean Lb_Result = false;
      // If building the XML fails, no procedure runs. False is returned with the messages that
      // GenerateUsageDatesXML set.
      if (GenerateUsageDatesXML(ArgUsageDatesObj, ref CatchMessage, ref ReturnMessage))
      {
        #region ***** Parameter Collection Part*****

        SqlParameter[] paramArray = new SqlParameter[9];

        paramArray[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        paramArray[0].Value = LsMemberID.Trim();

        paramArray[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
        paramArray[1].Value = LsPropertyID.Trim();

        paramArray[2] = new SqlParameter("@package_id", SqlDbType.NVarChar, 4);
        paramArray[2].Value = LsPackageID.Trim();

        paramArray[3] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
        paramArray[3].Value = LsPeriodicityID.Trim();

        paramArray[4] = new SqlParameter("@season_id", SqlDbType.NChar, 2);
        paramArray[4].Value = LsSeasonID.Trim();

        paramArray[5] = new SqlParameter("@quantity", SqlDbType.Int);
        paramArray[5].Value = LiQty;

        paramArray[6] = new SqlParameter("@autoquantity", SqlDbType.Int);
        paramArray[6].Value = LiAutoQty;

        paramArray[7] = new SqlParameter("@pricing_id", SqlDbType.Int);
        paramArray[7].Value = LiPricingID;

        // With a null row array, GenerateUsageDatesXML leaves an empty string here, and this
        // method sends it as such rather than as NULL.
        paramArray[8] = new SqlParameter("@xml_usage_dates", SqlDbType.NVarChar, 2000);
        paramArray[8].Value = LsXMLUsagedates;
        // InputOutput lets the procedure return rewritten XML in the same parameter. The declared
        // size is 2000.
        paramArray[8].Direction = ParameterDirection.InputOutput;
        #endregion

        try
        {
          if (CoreCommon.CONNECTION_STRING == string.Empty)
          {
            CoreCommon.GetConnectionString(ConfigPath);
          }
          // ExecuteNonQuery reads no result sets here, only the output parameter.
          DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_fetchPackageUsage", paramArray);

          // Convert.ToString turns DBNull into an empty string, so a NULL output also gives false
          // and leaves LsXMLUsagedates unchanged.
          if (Convert.ToString(paramArray[8].Value) != "")
          {
            LsXMLUsagedates = Convert.ToString(paramArray[8].Value);
            Lb_Result = true;
          }
          else
          {
            Lb_Result = false;
          }
        }
        catch (Exception ex)
        {
          Lb_Result = false;
          CatchMessage = ex.Message;
        }
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fetching the member package usage dates
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyID">Specifies property code</param>
    /// <param name="ArgUsageDatesObj">Input object for generating the xml</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchMemberPackageusageDates(string ConfigPath, string LsPropertyID, PackageList[] ArgUsageDatesObj,
    ref DataSet ds, ref string date_mismatch, ref string ReturnMessage, ref string CatchMessage)
    {
      // Calls the same procedure as ValidateMemberPackageusageDates, but adds @mode and uses
      // ExecuteDataset so result sets come back. Table 0 holds the usage dates, and the first cell
      // of table 1 is handed back through date_mismatch.
      Boolean Lb_Result = false;
      if (GenerateUsageDatesXML(ArgUsageDatesObj, ref CatchMessage, ref ReturnMessage))
      {
        #region ***** Parameter Collection Part*****

        SqlParameter[] paramArray = new SqlParameter[10];

        paramArray[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        paramArray[0].Value = LsMemberID.Trim();

        paramArray[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
        paramArray[1].Value = LsPropertyID.Trim();

        paramArray[2] = new SqlParameter("@package_id", SqlDbType.NVarChar, 4);
        paramArray[2].Value = LsPackageID.Trim();

        paramArray[3] = new SqlParameter("@periodicity", SqlDbType.NChar, 2);
        paramArray[3].Value = LsPeriodicityID.Trim();

        paramArray[4] = new SqlParameter("@season_id", SqlDbType.NChar, 2);
        paramArray[4].Value = LsSeasonID.Trim();

        paramArray[5] = new SqlParameter("@quantity", SqlDbType.Int);
        paramArray[5].Value = LiQty;

        paramArray[6] = new SqlParameter("@autoquantity", SqlDbType.Int);
        paramArray[6].Value = LiAutoQty;

        paramArray[7] = new SqlParameter("@pricing_id", SqlDbType.Int);
        paramArray[7].Value = LiPricingID;

        paramArray[8] = new SqlParameter("@xml_usage_dates", SqlDbType.NVarChar, 2000);
        // An empty XML string is sent as NULL here, unlike in ValidateMemberPackageusageDates. A
        // null ArgUsageDatesObj leads here, because GenerateUsageDatesXML then sets the XML to
        // empty.
        if (LsXMLUsagedates.Trim() != "")
        {
          paramArray[8].Value = LsXMLUsagedates;
        }
        else
        {
          paramArray[8].Value = DBNull.Value;
        }
        paramArray[8].Direction = ParameterDirection.InputOutput;
        paramArray[9] = new SqlParameter("@mode", SqlDbType.NChar);
        paramArray[9].Value = LsMode;
        #endregion

        try
        {
          if (CoreCommon.CONNECTION_STRING == string.Empty)
          {
            CoreCommon.GetConnectionString(ConfigPath);
          }
          ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchPackageUsage", paramArray);

          // The output XML is read only when table 0 has rows. Otherwise LsXMLUsagedates keeps the
          // value that was sent.
          if (ds.Tables[0].Rows.Count > 0)
          {
            ds.Tables[0].TableName = "PackageUsageDates";

            LsXMLUsagedates = Convert.ToString(paramArray[8].Value);
          }
          // At least two tables must come back, or this index throws and the catch returns false.
          // When table 1 is empty, date_mismatch keeps its incoming value.
          if (ds.Tables[1].Rows.Count > 0)
          {
            date_mismatch = Convert.ToString(ds.Tables[1].Rows[0][0]);
          }
          // True once the call completes without an exception, whatever the tables held.
          Lb_Result = true;
        }
        catch (Exception ex)
        {
          Lb_Result = false;
          CatchMessage = ex.Message;
        }
      }
      return Lb_Result;

    }
    /// <summary>
    /// Method for validating and saving the package sales record 
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyID">Specifies property code</param>
    /// <param name="ArgsObj">Input object for generating the xml</param>
    /// <param name="callfrm"></param>
    /// <param name="chkDepnt"></param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public bool SavePackageSales(string ConfigPath, string LsPropertyID, PackageUsageDates[] ArgsObj, string callfrm, string chkDepnt, ref string ReturnMessage, ref string CatchMessage)
    {
      // Validates the payment and date rows, builds the date XML, then runs
      // clb_profile_savepackage_payments with 30 parameters taken mostly from fields. It returns
      // true only when @return_status comes back as 1, and in that case LsReceiptNo is replaced by
      // the receipt the procedure returned.
      Boolean Lb_Result = false;
      try
      {
        // Validation failures stop the save. Their codes come back in ReturnMessage, and
        // CatchMessage is left untouched.
        if (ValidateRecord(ArgsObj, callfrm, ref ReturnMessage))
        {
          // When building the XML fails, nothing is sent and the result stays false. A null
          // ArgsObj passes ValidateRecord but throws on Length inside GenerateDateXML, which
          // reports it through CatchMessage.
          if (GenerateDateXML(ArgsObj, ref CatchMessage, ref ReturnMessage))
          {
            #region ***** Parameter Collection Part*****

            SqlParameter[] paramArray = new SqlParameter[30];

            paramArray[0] = new SqlParameter("@member_id", SqlDbType.NChar, 20);
            paramArray[0].Value = LsMemberID.Trim();

            paramArray[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            paramArray[1].Value = LsPropertyID.Trim();

            paramArray[2] = new SqlParameter("@package_id", SqlDbType.NChar, 4);
            paramArray[2].Value = LsPackageID.Trim();

            paramArray[3] = new SqlParameter("@pricing_id", SqlDbType.Int);
            paramArray[3].Value = LiPricingID;

            paramArray[4] = new SqlParameter("@periodicity_id", SqlDbType.NChar, 2);
            paramArray[4].Value = LsPeriodicityID.Trim();

            paramArray[5] = new SqlParameter("@package_start_date", SqlDbType.DateTime);
            paramArray[5].Value = LdtPkgStartDate;

            paramArray[6] = new SqlParameter("@package_end_date", SqlDbType.DateTime);
            paramArray[6].Value = LdtPkgEndDate;

            paramArray[7] = new SqlParameter("@package_rate", SqlDbType.Money);
            paramArray[7].Value = LdblRate;

            paramArray[8] = new SqlParameter("@quantity", SqlDbType.Int);
            paramArray[8].Value = LiQty;

            // NText carries the whole date XML without a declared length.
            paramArray[9] = new SqlParameter("@xml_eff_dates", SqlDbType.NText);
            paramArray[9].Value = LsXMLDates;

            paramArray[10] = new SqlParameter("@pmt_mode", SqlDbType.NChar, 4);
            paramArray[10].Value = LsPaymentMode.Trim();

            paramArray[11] = new SqlParameter("@received_amount", SqlDbType.Money);
            paramArray[11].Value = LdblReceivedAmount;

            paramArray[12] = new SqlParameter("@pmt_date", SqlDbType.DateTime);
            paramArray[12].Value = LdtPayDate;

            paramArray[13] = new SqlParameter("@cc_chq_no", SqlDbType.NVarChar, 20);
            paramArray[13].Value = LsCCChequedNo.Trim();

            paramArray[14] = new SqlParameter("@cc_exp_chq_dt", SqlDbType.DateTime);
            // Any date in year 1900 counts as "no expiry or cheque date" and goes to the procedure
            // as NULL.
            if (LdtCCExpCheqDate.Year == 1900)
            {
              paramArray[14].Value = DBNull.Value;
            }
            else
            {
              paramArray[14].Value = LdtCCExpCheqDate;
            }

            paramArray[15] = new SqlParameter("@cc_holder_name", SqlDbType.NVarChar, 100);
            paramArray[15].Value = LsHolderName.Trim();

            paramArray[16] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
            paramArray[16].Value = LsRemarks.Trim();

            paramArray[17] = new SqlParameter("@auto_bill_qty", SqlDbType.Int);
            paramArray[17].Value = LiAutoQty;

            paramArray[18] = new SqlParameter("@mode", SqlDbType.NChar);
            paramArray[18].Value = LsMode;

            paramArray[19] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 25);
            paramArray[19].Value = LsReceiptNo.Trim();
            // The procedure can replace the receipt number. Its returned value is stored below
            // only when the status is 1.
            paramArray[19].Direction = ParameterDirection.InputOutput;

            paramArray[20] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
            paramArray[20].Value = LsUserCode.Trim();

            paramArray[21] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
            paramArray[21].Value = LsMenuID;

            paramArray[22] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
            paramArray[22].Value = LsTermID.Trim();

            paramArray[23] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            paramArray[23].Direction = ParameterDirection.Output;

            // A NULL @return_status would make Convert.ToInt32 throw below, and the inner catch
            // would turn that into false.
            paramArray[24] = new SqlParameter("@return_status", SqlDbType.Int);
            paramArray[24].Direction = ParameterDirection.Output;

            paramArray[25] = new SqlParameter("@callfrm", SqlDbType.NVarChar, 50);//package screen -- member portal
            paramArray[25].Value = callfrm.Trim();

            paramArray[26] = new SqlParameter("@rec_periodicity", SqlDbType.NVarChar, 5);
            paramArray[26].Value = LsPayPeriodicity.Trim();

            // chkDepnt is trimmed and sent in a one-character parameter.
            paramArray[27] = new SqlParameter("@chkdepndent", SqlDbType.NVarChar, 1);
            paramArray[27].Value = chkDepnt.Trim();

            // Member-specific dates from PACKAGESTARTDATE and PACKAGEENDDATE, kept apart from the
            // package window sent as parameters 5 and 6.
            paramArray[28] = new SqlParameter("@member_pkg_start_date", SqlDbType.DateTime);
            paramArray[28].Value = PkgstartDate;

            paramArray[29] = new SqlParameter("@member_pkg_end_date", SqlDbType.DateTime);
            paramArray[29].Value = PkgendDate;
            #endregion

            try
            {
              if (CoreCommon.CONNECTION_STRING == string.Empty)
              {
                CoreCommon.GetConnectionString(ConfigPath);
              }
              DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_savepackage_payments", paramArray);

              if (Convert.ToInt32(paramArray[24].Value) == 1)
              {
                Lb_Result = true;
                LsReceiptNo = Convert.ToString(paramArray[19].Value);
              }
              else
              {
                Lb_Result = false;
              }
              // ReturnMessage is set from @error_code whether or not the status was 1, so a
              // successful save can carry text too.
              ReturnMessage = Convert.ToString(paramArray[23].Value);
            }
            catch (Exception ex)
            {
              Lb_Result = false;
              CatchMessage = ex.Message;
            }
          }
        }
        else
        {
          Lb_Result = false;
        }
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }

      return Lb_Result;
    }

    #region ***** Private Methods *****
    /// <summary>
    /// Method for validating the user input
    /// </summary>
    /// <param name="ArgsObj"></param>
    /// <param name="ReturnMessage"></param>
    /// <returns></returns>
    private Boolean ValidateRecord(PackageUsageDates[] ArgsObj, string callfrm, ref string ReturnMessage)
    {
      // Collects failure codes into one string. Payment errors are joined by "|", date-row errors
      // by CoreCommon.STRING_DIVIDER. Lb_Result starts true and only ever turns false.
      Boolean Lb_Result = true;
      StringBuilder LsCheckContent = new StringBuilder();
      DateTime ldtfdate = new DateTime(1900, 1, 1);
      DateTime ldttdate = new DateTime(1900, 1, 1);

      // Checks run only when both callfrm and LsMode differ from "Y". If either one is "Y", the
      // method returns true without checking anything.
      if ((callfrm != "Y") && LsMode != "Y")
      {
        //New Sale Operation
        if (LsPaymentMode.Trim() == string.Empty)
        {
          Lb_Result = false;
          // A separator goes before every code except the first. For example, an empty mode, an
          // unset pay date and a zero amount give "441|479|447".
          if (LsCheckContent.ToString().Trim() != string.Empty)
          {
            LsCheckContent.Append("|");
          }
          LsCheckContent.Append("441");
        }
        if (LdtPayDate == Convert.ToDateTime("01Jan1900"))
        {
          Lb_Result = false;
          if (LsCheckContent.ToString().Trim() != string.Empty)
          {
            LsCheckContent.Append("|");
          }
          LsCheckContent.Append("479");
        }

        // The non-cash checks apply to any mode other than CASH. The missing-number code is 442
        // for CHEQ and 444 for any other mode.
        if (LsPaymentMode.Trim() != string.Empty && LsPaymentMode.Trim() != "CASH")
        {
          if (LsCCChequedNo.Trim() == string.Empty)
          {
            Lb_Result = false;
            if (LsCheckContent.ToString().Trim() != string.Empty)
            {
              LsCheckContent.Append("|");
            }
            if (LsPaymentMode.Trim() == "CHEQ")
            {
              LsCheckContent.Append("442");
            }
            else
            {
              LsCheckContent.Append("444");
            }

          }

          // A missing expiry or cheque date gives 443 for CHEQ and 445 for other non-cash modes.
          if (LdtCCExpCheqDate == Convert.ToDateTime("01Jan1900"))
          {
            Lb_Result = false;
            if (LsCheckContent.ToString().Trim() != string.Empty)
            {
              LsCheckContent.Append("|");
            }
            if (LsPaymentMode.Trim() == "CHEQ")
            {
              LsCheckContent.Append("443");
            }
            else
            {
              LsCheckContent.Append("445");
            }
          }
          // A past expiry date is rejected, with code 481, only for non-CHEQ modes. A cheque date
          // may lie in the past, and a date equal to today passes.
          if (LdtCCExpCheqDate != Convert.ToDateTime("01Jan1900"))
          {
            if (LsPaymentMode.Trim() != "CHEQ")
            {
              if (DateTime.Compare(LdtCCExpCheqDate, DateTime.Today) < 0)
              {
                Lb_Result = false;
                if (LsCheckContent.ToString().Trim() != string.Empty)
                {
                  LsCheckContent.Append("|");
                }
                LsCheckContent.Append("481");
              }
            }
          }
          // A holder name is required for every non-CASH mode except CHEQ; if it is missing, code
          // 446 is reported.
          if (LsPaymentMode.Trim() != "CHEQ")
          {
            if (LsHolderName.Trim() == string.Empty)
            {
              Lb_Result = false;
              if (LsCheckContent.ToString().Trim() != string.Empty)
              {
                LsCheckContent.Append("|");
              }
              LsCheckContent.Append("446");
            }
          }
        }

        // Checked for every mode, CASH included.
        if (LdblReceivedAmount <= 0)
        {
          Lb_Result = false;
          if (LsCheckContent.ToString().Trim() != string.Empty)
          {
            LsCheckContent.Append("|");
          }
          LsCheckContent.Append("447");
        }
        // Date rows are checked only once all payment checks have passed. On any payment failure
        // the code string is returned and the rows are never examined.
        if (Lb_Result == false)
        {
          ReturnMessage = LsCheckContent.ToString();
        }
        else
        {
          // A null or empty row array skips all date checks and leaves the result true.
          if (ArgsObj != null)
          {
            if (ArgsObj.Length > 0)
            {
              //Checking for Negative Entries in the Table
              for (int i = 0; i < ArgsObj.Length; i++)
              {
                // An unset from date (625), unset to date (626) or reversed range (627) stops the
                // row loop at once.
                if (ArgsObj[i].FROM_DATE == Convert.ToDateTime("01Jan1900"))
                {
                  Lb_Result = false;
                  LsCheckContent.Append("625");
                  break;
                }
                else if (ArgsObj[i].TO_DATE == Convert.ToDateTime("01Jan1900"))
                {
                  Lb_Result = false;
                  if (LsCheckContent.ToString().Trim() != string.Empty)
                  {
                    LsCheckContent.Append(CoreCommon.STRING_DIVIDER);
                  }
                  LsCheckContent.Append("626");
                  break;
                }
                else
                {
                  // A range whose to date equals its from date passes. Only a to date strictly
                  // before the from date gives 627.
                  if (DateTime.Compare(ArgsObj[i].TO_DATE, ArgsObj[i].FROM_DATE) < 0)
                  {
                    Lb_Result = false;
                    if (LsCheckContent.ToString().Trim() != string.Empty)
                    {
                      LsCheckContent.Append(CoreCommon.STRING_DIVIDER);
                    }
                    LsCheckContent.Append("627");
                    break;
                  }
                }
                // This check does not break, so the same row still goes on to the 646 and overlap
                // checks and may add more codes.
                if (DateTime.Compare(ArgsObj[i].FROM_DATE, LdtPkgStartDate) < 0)
                {
                  Lb_Result = false;
                  if (LsCheckContent.ToString().Trim() != string.Empty)
                  {
                    LsCheckContent.Append(CoreCommon.STRING_DIVIDER);
                  }
                  LsCheckContent.Append("645");
                }
                // Ending after the package end date gives 646 and stops the row loop.
                if (DateTime.Compare(ArgsObj[i].TO_DATE, LdtPkgEndDate) > 0)
                {
                  Lb_Result = false;
                  if (LsCheckContent.ToString().Trim() != string.Empty)
                  {
                    LsCheckContent.Append(CoreCommon.STRING_DIVIDER);
                  }
                  LsCheckContent.Append("646");
                  break;
                }
                ldtfdate = ArgsObj[i].FROM_DATE;
                ldttdate = ArgsObj[i].TO_DATE;
                // Compares the row with every later row. Ranges overlap when each one starts on or
                // before the other's end: 1–10 Mar and 5–15 Mar overlap, 1–10 and 10–20 overlap on
                // the shared day, and 1–10 and 11–20 do not.
                for (int j = i + 1; j < ArgsObj.Length; j++)
                {
                  // Only the first overlap found for this row is reported, with code 631. The
                  // outer loop then continues with the next row.
                  if (ldtfdate <= ArgsObj[j].TO_DATE && ldttdate >= ArgsObj[j].FROM_DATE)
                  {
                    Lb_Result = false;
                    LsCheckContent.Append("631");
                    break;
                  }
                }
                // The saved bounds are cleared only while every check so far has passed.
                if (Lb_Result == true)
                {
                  ldtfdate = new DateTime(1900, 1, 1);
                  ldttdate = new DateTime(1900, 1, 1);
                }
                else
                {
                  // ReturnMessage is refreshed after each failing row. Because the loop goes on
                  // after 645 or 631, later rows can add further codes before it ends.
                  ReturnMessage = LsCheckContent.ToString();
                }
              }
              if (Lb_Result == false)
              {
                ReturnMessage = LsCheckContent.ToString();
              }
            }
           }
        }
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for generate the package sales_new xml
    /// </summary>
    /// <param name="ArgsObj"></param>
    /// <param name="CatchMessage"></param>
    /// <param name="ReturnMessage"></param>
    /// <returns></returns>
    private bool GenerateDateXML(PackageUsageDates[] ArgsObj, ref string CatchMessage, ref string ReturnMessage)
    {
      // Builds the sale date XML as <main><dates>, with one <row> per range holding from_date,
      // to_date, future_post and a 1-based row_id; two ranges give row_id 1 and 2. The result is
      // stored in LsXMLDates. An empty array returns true and leaves LsXMLDates unchanged.
      bool Lb_Result = true;

      StringBuilder LsXMLValue = new StringBuilder();
      StringBuilder LsCheckContent = new StringBuilder();
      StringBuilder LsCheckContent_1 = new StringBuilder();

      CommonFormats objgencom = new CommonFormats();
      // SetRegionalFormat runs before any date goes through PFDBDateFormat, so every row uses one
      // format setting.
      objgencom.SetRegionalFormat();
      try
      {
        if (ArgsObj.Length > 0)
        {
          LsXMLValue.Append("<main><dates>");
          for (int i = 0; i < ArgsObj.Length; i++)
          {
            LsXMLValue.Append("<row>");
            // CDATA keeps the formatted date and future-post text from being read as markup inside
            // the XML.
            LsXMLValue.Append("<from_date><![CDATA[" + objgencom.PFDBDateFormat(ArgsObj[i].FROM_DATE) + "]]></from_date>");
            LsXMLValue.Append("<to_date><![CDATA[" + objgencom.PFDBDateFormat(ArgsObj[i].TO_DATE) + "]]></to_date>");
            LsXMLValue.Append("<future_post><![CDATA[" + Convert.ToString(ArgsObj[i].FUTUREDATE) + "]]></future_post>");
            // row_id has no CDATA wrapper because it is always a plain integer.
            LsXMLValue.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
            LsXMLValue.Append("</row>");
          }
          LsXMLValue.Append("</dates></main>");

          LsXMLDates = LsXMLValue.ToString();

          Lb_Result = true;
          if (LsXMLDates.Trim() == "")
          {
            CatchMessage = "671";
            ReturnMessage = "";
            Lb_Result = false;
          }
        }

      }
      catch (Exception ax)
      {
        // A null ArgsObj lands here, on the Length access, and is reported through CatchMessage.
        CatchMessage = ax.Message;
        Lb_Result = false;
      }
      finally
      {
        objgencom = null;
      }
      return Lb_Result;
    }
    #endregion 
    /// <summary>
    /// Method for fetching the FO posting details
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyId">Specifies property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchFOPostingDetails(string ConfigPath, string LsPropertyId, ref DataSet ds, ref string CatchMessage)
    {
      // Fetches the FO posting rows for the member's receipt LsReceiptNo. After a successful
      // SavePackageSales on the same instance, that is the receipt just saved. The first table is
      // renamed FOPostingDtls.
      Boolean Lb_Result = false;
      #region ***** Parameter Collection Part*****

      SqlParameter[] paramArray = new SqlParameter[3];

      paramArray[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[0].Value = LsPropertyId.Trim();

      paramArray[1] = new SqlParameter("@member_id", SqlDbType.NChar, 20);
      paramArray[1].Value = LsMemberID.Trim();

      paramArray[2] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
      paramArray[2].Value = LsReceiptNo.Trim();

      #endregion

      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchpackagefopostingdtls", paramArray);//
        if (ds.Tables.Count > 0)
        {
          ds.Tables[0].TableName = "FOPostingDtls";
          Lb_Result = true;
        }
        Lb_Result = true;
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for updating the FO transaction flag info
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyID">Specifies property code</param>
    /// <param name="LsForPropertyID">Specifies for property code</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean UpdateFOTransactionFlag(string ConfigPath, string LsPropertyID, string LsForPropertyID, ref string ReturnMessage, ref string CatchMessage)
    {
      // Runs clb_member_package_updateFOTransactionFlag for receipt LsReceiptNo and transaction
      // sequence LiTranSeqNo. It returns true only when @return_status comes back as 1, and it
      // always copies @error_code into ReturnMessage.
      Boolean Lb_Result = false;

      #region ***** Parameter Collection Part *****
      SqlParameter[] paramArray = new SqlParameter[6];

      paramArray[0] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 30);
      paramArray[0].Value = LsReceiptNo.Trim();

      paramArray[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
      // The two property codes are sent untrimmed, unlike most parameters in this class.
      paramArray[1].Value = LsPropertyID;

      paramArray[2] = new SqlParameter("@for_property_id", SqlDbType.NVarChar, 5);
      paramArray[2].Value = LsForPropertyID;

      paramArray[3] = new SqlParameter("@tran_seq_no", SqlDbType.Int);
      paramArray[3].Value = LiTranSeqNo;

      paramArray[4] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
      paramArray[4].Direction = ParameterDirection.Output;

      paramArray[5] = new SqlParameter("@return_status", SqlDbType.Int);
      paramArray[5].Direction = ParameterDirection.Output;

      #endregion

      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_package_updateFOTransactionFlag", paramArray);

        if (Convert.ToInt32(paramArray[5].Value) == 1)
        {
          Lb_Result = true;
        }
        else
        {
          Lb_Result = false;
        }
        ReturnMessage = Convert.ToString(paramArray[4].Value);
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for saving the FO failure transaction record
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyID">Specifies property code</param>
    /// <param name="LsForPropertyID">Specifies for property code</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean SaveFOFailureTransactions(string ConfigPath, string LsPropertyID, string LsForPropertyID, ref string ReturnMessage, ref string CatchMessage)
    {
      // Records an FO posting for receipt LsReceiptNo through clb_savefofailedata. It returns true
      // only when @return_status is 1, and it always copies @error_code into ReturnMessage.
      Boolean Lb_Result = false;
      try
      {
        #region ***** Parameter Collection Part *****
        SqlParameter[] paramArray = new SqlParameter[7];

        // The first argument goes to @tran_property_id and the second to @property_id. Callers
        // must pass them in that order.
        paramArray[0] = new SqlParameter("@tran_property_id", SqlDbType.NChar, 5);
        paramArray[0].Value = LsPropertyID.Trim();

        paramArray[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
        paramArray[1].Value = LsForPropertyID.Trim();

        paramArray[2] = new SqlParameter("@reference", SqlDbType.NVarChar, 30);
        // The receipt number is sent untrimmed as the reference.
        paramArray[2].Value = LsReceiptNo;

        paramArray[3] = new SqlParameter("@post_type", SqlDbType.NChar, 2);
        // The post type is fixed to "FO" for every call.
        paramArray[3].Value = "FO";

        paramArray[4] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
        paramArray[4].Value = LsUserCode.Trim();

        paramArray[5] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
        paramArray[5].Direction = ParameterDirection.Output;

        paramArray[6] = new SqlParameter("@return_status", SqlDbType.Int);
        paramArray[6].Direction = ParameterDirection.Output;

        #endregion
        try
        {
          if (CoreCommon.CONNECTION_STRING == string.Empty)
          {
            CoreCommon.GetConnectionString(ConfigPath);
          }
          DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_savefofailedata", paramArray);

          if (Convert.ToInt32(paramArray[6].Value) == 1)
          {
            Lb_Result = true;
          }
          else
          {
            Lb_Result = false;
          }
          ReturnMessage = Convert.ToString(paramArray[5].Value);
        }
        catch (Exception ex)
        {
          Lb_Result = false;
          CatchMessage = ex.Message;
        }
      }
      catch (Exception ax)
      {
        Lb_Result = false;
        CatchMessage = ax.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fetching the package reversal record
    /// </summary>
    /// <param name="ConfigPath">Specifies config files</param>
    /// <param name="LsPropertyId">Specifies property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean FetchPackageReversalRecord(string ConfigPath, string LsPropertyId, ref DataSet ds,
      ref string ReturnMessage, ref string CatchMessage)
    {
      // Loads one sold package, chosen by package, pricing and usage sequence LiSeq, into fields
      // for a reversal. The effective dates overwrite the package window, the amount overwrites
      // LdblReceivedAmount, and tables 1 and 2 set the default currency and FO flag.
      Boolean Lb_Result = false;
      #region ***** Parameter Collection Part*****

      SqlParameter[] paramArray = new SqlParameter[5];

      paramArray[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[0].Value = LsPropertyId.Trim();

      paramArray[1] = new SqlParameter("@member_id", SqlDbType.NChar, 20);
      paramArray[1].Value = LsMemberID.Trim();

      paramArray[2] = new SqlParameter("@package_id", SqlDbType.NChar, 4);
      paramArray[2].Value = LsPackageID.Trim();

      paramArray[3] = new SqlParameter("@pricing_id", SqlDbType.Int);
      paramArray[3].Value = LiPricingID;

      paramArray[4] = new SqlParameter("@package_user_seq", SqlDbType.Int);
      paramArray[4].Value = LiSeq;

      #endregion

      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchpackagereversalrecords", paramArray);//
        if (ds.Tables.Count > 0)
        {
          // With several rows the last row's values remain. A NULL in a converted column throws
          // and ends in false.
          foreach (DataRow row in ds.Tables[0].Rows)
          {
            LsPackageName = Convert.ToString(row["package_name"]).Trim();
            LsPeriodicityID = Convert.ToString(row["periodicity_id"]).Trim();
            LsPeriodicityName = Convert.ToString(row["period_description"]).Trim();
            LdtPkgStartDate = Convert.ToDateTime(row["effective_start_date"]);
            LdtPkgEndDate = Convert.ToDateTime(row["effective_end_date"]);
            LdblRate = Convert.ToDouble(row["package_rate"]);
            LiQty = Convert.ToInt32(row["quantity"]);
            LdblReceivedAmount = Convert.ToDouble(row["amount"]);
          }

          foreach (DataRow row in ds.Tables[1].Rows)
          {
            LsDefCurr = Convert.ToString(row["default_currency"]).Trim();
          }

          foreach (DataRow row in ds.Tables[2].Rows)
          {
            LsFOInstalled = Convert.ToString(row["fo_installed"]).Trim();
          }

          Lb_Result = true;
        }
        Lb_Result = true;
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method form saving the package reversal record
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyID">Specifies property code</param>
    /// <param name="ReturnMessage">out parameter for returning the acknowledged messages</param>
    /// <param name="CatchMessage">out parameter for returning the exception messages</param>
    /// <returns></returns>
    public Boolean SavePackageReversal(string ConfigPath, string LsPropertyID, ref string ReturnMessage, ref string CatchMessage)
    {
      // Runs clb_member_savepackagereversal using the fields loaded by FetchPackageReversalRecord
      // plus Licancelqty and the remarks. When @return_status is 1, it keeps the trimmed
      // @tran_ref_no in LsTranRefNo. It always copies @error_code into ReturnMessage.
      Boolean Lb_Result = false;
      try
      {
        #region ***** Parameter Collection Part*****

        SqlParameter[] paramArray = new SqlParameter[15];

        paramArray[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        paramArray[0].Value = LsMemberID.Trim();

        paramArray[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
        paramArray[1].Value = LsPropertyID.Trim();

        paramArray[2] = new SqlParameter("@package_id", SqlDbType.NChar, 4);
        paramArray[2].Value = LsPackageID.Trim();

        paramArray[3] = new SqlParameter("@pricing_id", SqlDbType.Int);
        paramArray[3].Value = LiPricingID;

        paramArray[4] = new SqlParameter("@package_user_seq", SqlDbType.Int);
        paramArray[4].Value = LiSeq;

        paramArray[5] = new SqlParameter("@remarks", SqlDbType.NVarChar, 100);
        paramArray[5].Value = LsRemarks.Trim();

        paramArray[6] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 25);
        paramArray[6].Value = LsReceiptNo.Trim();
        
        paramArray[7] = new SqlParameter("@user_code", SqlDbType.NChar, 4);
        paramArray[7].Value = LsUserCode.Trim();

        paramArray[8] = new SqlParameter("@menu_id", SqlDbType.NChar, 10);
        paramArray[8].Value = LsMenuID;

        paramArray[9] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
        paramArray[9].Value = LsTermID.Trim();

        paramArray[10] = new SqlParameter("@rate", SqlDbType.Money);
        paramArray[10].Value = LdblRate;

        paramArray[11] = new SqlParameter("@cancel_quantity", SqlDbType.Int);
        paramArray[11].Value = Licancelqty;

        paramArray[12] = new SqlParameter("@tran_ref_no", SqlDbType.NVarChar, 30);
        paramArray[12].Value = LsTranRefNo.Trim();
        // Declared Output only, so the value assigned just above is not sent to the procedure.
        paramArray[12].Direction = ParameterDirection.Output;

        paramArray[13] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
        paramArray[13].Direction = ParameterDirection.Output;

        paramArray[14] = new SqlParameter("@return_status", SqlDbType.Int);
        paramArray[14].Direction = ParameterDirection.Output;

        #endregion

        try
        {
          if (CoreCommon.CONNECTION_STRING == string.Empty)
          {
            CoreCommon.GetConnectionString(ConfigPath);
          }
          DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_member_savepackagereversal", paramArray);

          // Any status other than 1 gives false and leaves LsTranRefNo as it was.
          if (Convert.ToInt32(paramArray[14].Value) == 1)
          {
            Lb_Result = true;
            LsTranRefNo = Convert.ToString(paramArray[12].Value).Trim();
          }
          else
          {
            Lb_Result = false;
          }
          ReturnMessage = Convert.ToString(paramArray[13].Value);
        }
        catch (Exception ex)
        {
          Lb_Result = false;
          CatchMessage = ex.Message;
        }
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }

      return Lb_Result;
    }

    public Boolean FO_XML_LOG(string ConfigPath)
    {
      // Writes one log row from the business date, source, description, data and PROPERTY_ID
      // fields. It returns true once the procedure completes. Any exception is swallowed, leaving
      // false with no message, because this method has no message parameters.
      bool Lb_Result = false;

      #region ***** Parameter Collection Part *****

      SqlParameter[] paramArray = new SqlParameter[5];

      paramArray[0] = new SqlParameter("@business_date", SqlDbType.DateTime);
      paramArray[0].Value = LdtBusinessDate;

      paramArray[1] = new SqlParameter("@source", SqlDbType.NVarChar, 10);
      paramArray[1].Value = Lssource;

      paramArray[2] = new SqlParameter("@data", SqlDbType.NText);
      paramArray[2].Value = Lsdata;

      paramArray[3] = new SqlParameter("@description", SqlDbType.NVarChar, 10);
      paramArray[3].Value = Lsdesc;

      paramArray[4] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
      // Uses the PROPERTY_ID field, not an argument, so it must be set before calling.
      paramArray[4].Value = LsPropertyID;


      #endregion
      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        { CoreCommon.GetConnectionString(ConfigPath); }

        DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_FOXMLLog", paramArray);

        Lb_Result = true;
      }
      catch (Exception)
      {
      }

      return Lb_Result;
    }

    private Boolean GenerateUsageDatesXML(PackageList[] ArgUsageDatesObj, ref string CatchMessage, ref string ReturnMessage)
    {
      // Builds <main><pkusagedates> XML with one <row> per usage entry, holding usage_from,
      // usage_to, future_post and a 1-based row_id, and stores it in LsXMLUsagedates. A null array
      // sets the XML to empty and returns true. An empty array returns true and keeps the previous
      // XML.
      bool Lb_Result = false;
      bool Balternaterecest = true;

      StringBuilder LsXMLValue = new StringBuilder();
      StringBuilder LsCheckContent = new StringBuilder();
      StringBuilder LsCheckContent_1 = new StringBuilder();
      StringBuilder LsErrorMessage = new StringBuilder();
      try
      {
        if (ArgUsageDatesObj != null)
        {
          if (ArgUsageDatesObj.Length > 0)
          {
            LsXMLValue.Append("<main><pkusagedates>");
            for (int i = 0; i < ArgUsageDatesObj.Length; i++)
            {

              LsXMLValue.Append("<row>");
              // Values are written through Convert.ToString with no CDATA wrapper, so the text
              // goes into the element as it is.
              LsXMLValue.Append("<usage_from>" + Convert.ToString(ArgUsageDatesObj[i].USAGEDATEFROM) + "</usage_from>");
              LsXMLValue.Append("<usage_to>" + Convert.ToString(ArgUsageDatesObj[i].USAGEDATETO) + "</usage_to>");
              LsXMLValue.Append("<future_post>" + Convert.ToString(ArgUsageDatesObj[i].FUTUREPOST) + "</future_post>");
              LsXMLValue.Append("<row_id>" + Convert.ToString(i + 1) + "</row_id>");
              LsXMLValue.Append("</row>");
            }
            LsXMLValue.Append("</pkusagedates></main>");
            LsXMLUsagedates = LsXMLValue.ToString();
            Lb_Result = true;
          }
          Lb_Result = true;
          if (LsErrorMessage.ToString().Trim() != string.Empty)
          {
            Lb_Result = false;
            ReturnMessage = LsErrorMessage.ToString().Trim();
          }
          if (Balternaterecest == false)
          {
            Lb_Result = false;
          }
        }
        else
        {
          // An empty string here makes FetchMemberPackageusageDates send NULL, while
          // ValidateMemberPackageusageDates sends the empty string.
          LsXMLUsagedates = "";
          Lb_Result = true;
        }
      }
      catch (Exception ax)
      {
        CatchMessage = ax.Message;
        Lb_Result = false;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fetching the exclusion dates
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path </param>
    /// <param name="LsPropertyID">Specifies the property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="CatchMessage">Out parameter for returning the catch message</param>
    /// <returns></returns>
    public Boolean LoadExclusionDates(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
    {
      // Fetches exclusion dates for facility LsFacilityID and the given property, and names the
      // first table ExclusionDates. Unlike most fetches here, it returns false when the procedure
      // yields no tables.
      Boolean Lb_Result = false;

      #region ***** Parameter Collection Part *****
      SqlParameter[] paramArray = new SqlParameter[3];

      paramArray[0] = new SqlParameter("@facility_id", SqlDbType.NVarChar, 5);
      paramArray[0].Value = LsFacilityID;

      paramArray[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
      paramArray[1].Value = LsPropertyID;

      paramArray[2] = new SqlParameter("@term_id", SqlDbType.NVarChar, 50);
      // The terminal ID is always sent as an empty string, whatever TERM_ID holds.
      paramArray[2].Value = "";

      #endregion
      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_settings_fetchExclusionDates", paramArray);
        if (ds.Tables.Count > 0)
        {
          ds.Tables[0].TableName = "ExclusionDates";
          Lb_Result = true;
        }
        else
        {
          Lb_Result = false;
        }
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    /// <summary>
    /// Method for fetching the dates (booked,blocked) for the selected facility
    /// </summary>
    /// <param name="ConfigPath">Specifies config file path</param>
    /// <param name="LsPropertyID">Specifies the property code</param>
    /// <param name="ds">Reference parameter for returning the dataset</param>
    /// <param name="CatchMessage">Out parameter for returning the catch message</param>
    /// <returns></returns>
    public Boolean FetchDates(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
    {
      // Fetches calendar dates for facility LsFacilityID in year LiYear, and names the first table
      // Dates. It returns false when no tables come back and on an exception.
      Boolean Lb_Result = false;

      #region ***** Parameter Collection Part *****
      SqlParameter[] paramArray = new SqlParameter[4];
      paramArray[0] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
      paramArray[0].Value = LsPropertyID;
      paramArray[1] = new SqlParameter("@record_id", SqlDbType.NChar, 4);
      // The facility ID is sent in the @record_id parameter.
      paramArray[1].Value = LsFacilityID;
      paramArray[2] = new SqlParameter("@year", SqlDbType.Int);
      paramArray[2].Value = LiYear;
      // To verify whether the facility or member is blocked
      paramArray[3] = new SqlParameter("@fetch_for", SqlDbType.Int);
      // This selector value is fixed for every call from this class.
      paramArray[3].Value = 2;
      #endregion
      try
      {
        if (CoreCommon.CONNECTION_STRING == string.Empty)
        {
          CoreCommon.GetConnectionString(ConfigPath);
        }
        ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_calendar_fetchdates", paramArray);
        if (ds.Tables.Count > 0)
        {
          ds.Tables[0].TableName = "Dates";
          Lb_Result = true;
        }
        else
        {
          Lb_Result = false;
        }
      }
      catch (Exception ex)
      {
        Lb_Result = false;
        CatchMessage = ex.Message;
      }
      return Lb_Result;
    }
    #endregion
  }
}
