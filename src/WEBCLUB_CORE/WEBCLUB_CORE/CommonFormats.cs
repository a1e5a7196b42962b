/*
 * Two helpers live here. clsLicense finds a license file for a property by name pattern, has
 * BELVANO.WLicense turn it into license XML, and then reads that XML to fill its public
 * properties: expiry, grace period, remaining days, basis value and, for license type "C", a
 * chain-id match. The outcome reaches the caller through those properties and the ref message
 * string. CommonFormats copies regional settings from Localize once SetRegionalFormat has run, and
 * it offers null-tolerant helpers that format strings, numbers and dates. It also exposes the
 * record dividers shared by every instance.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BELVANO.WISHC;
using System.Xml;

namespace WebClub.CORE
{
    /// <summary>
    /// Holds the result of one license check, which runs entirely in the constructor; a new
    /// instance is needed for each check.
    /// </summary>
    public class clsLicense
    {
        public string LICENSE_RESPONSE { get; set; }
        public bool LICENSE_IS_VALID { get; set; }
        public bool LICENSE_RUNNING_IN_GRACE_PERIOD { get; set; }
        public string LICENSE_VALID_TILL_VALUE { get; set; }
        public DateTime LICENSE_VALID_TILL_DATE { get; set; }
        public string LICENSE_GRACE_PERIOD_IN_DAY { get; set; }
        public string LICENSE_BASIS_ID { get; set; }
        public string LICENSE_BASIS_VALUE { get; set; }
        public DateTime LICENSE_GRACE_PERIOD_END_DATE { get; set; }
        /// <summary>
        /// Whole days left, truncated toward zero: before expiry it counts to
        /// LICENSE_VALID_TILL_DATE, otherwise to LICENSE_GRACE_PERIOD_END_DATE, so it goes negative
        /// once the grace period is over.
        /// </summary>
        public int LICENSE_REMAINING_DAY { get; set; }
        public string LICENSE_REQUEST_DATA { get; set; }
        public bool   LICENSE_VALID_CHAIN_ID { get; set; }
        public string LICENSE_HOTEL_ID { get; set; }
        private string FsProperty_chain_id = string.Empty;
        private string FsLicense_type=string.Empty;
         /// <summary>
         /// The constructor writes to message only when something fails, so the caller should pass
         /// in an empty string and treat any text left in it as the error.
         /// </summary>
         public  clsLicense(ref string message ,string propertyId,string propertyName,string propertyCity,string productId,string chainId,string moduleId,string xmlFilePath,string LicenseType)  
        {

            // Kept so that the exception message built in ReadLicense can show which property was
            // asked for.
            LICENSE_REQUEST_DATA = propertyId + ", " + propertyName + ", " + propertyCity;
            string lPropertyFileName = string.Empty;
            string lsLicenseFileName=string.Empty;
            BELVANO.WLicense clsWLicense;
            string xx = string.Empty;
            try
            {
                // These are stored in fields first because ReadLicense reads them to decide on the
                // chain-id check.
                FsProperty_chain_id = chainId;
                FsLicense_type = LicenseType;
                // This is a wildcard search pattern: property id "p01" becomes "P01_*_lic.xml",
                // matching any file name between the id and the suffix.
                lPropertyFileName = propertyId.Trim().ToUpper() + "_*_lic.xml";
                // Appended with no separator, so xmlFilePath must already end in a path separator:
                // "C:\app\" becomes "C:\app\LICENSE".
                xmlFilePath = xmlFilePath + "LICENSE";
                // try to get license for the property
                lsLicenseFileName = string.Empty;
                // If the LICENSE folder does not exist, GetFiles throws, and the catch below turns
                // that into the message.
                string[] sLicFiles = System.IO.Directory.GetFiles(xmlFilePath, lPropertyFileName);
                if (sLicFiles.Length > 0)
                {
                    // Property specific license found
                    lsLicenseFileName = sLicFiles[0].ToString();

                        clsWLicense = new BELVANO.WLicense();
                        LICENSE_RESPONSE  = clsWLicense.GetLicenseXml(propertyId.Trim(), propertyName.Trim(), propertyCity.Trim(), productId.Trim(), moduleId.Trim(), lsLicenseFileName.Trim());
                        // ReadLicense's bool result is not kept; its failures show up only in
                        // message and in the LICENSE_* properties.
                        ReadLicense(ref  message);
                }
                else
                {
                    message = "LICENSE ERROR: Couldn't find license";
                }
            }
            catch (Exception ex)
            {
                message = ex.Message + " ||  " + xx;
            }
        }
         /// <summary>
         /// Parses LICENSE_RESPONSE and fills the date, grace, basis and chain properties,
         /// returning false on any failed check. Each failing check overwrites message, so only the
         /// last failure stays: a chain mismatch followed by a zero basis leaves only the basis
         /// error.
         /// </summary>
         private bool ReadLicense(ref string message)
         {
             bool Isvalid = true;
             int Year, Month, Day;
             string lLicensePropertyId = string.Empty;
             DateTime ActualDate = System.DateTime.Now;
             
             XmlDocument XmlDoc = new XmlDocument();
             try
             {
                 // Any missing element makes SelectSingleNode return null, so the InnerText reads
                 // throw and end in the catch block with the license data quoted in the message.
                 XmlDoc.LoadXml(LICENSE_RESPONSE);
                 LICENSE_HOTEL_ID = XmlDoc.DocumentElement.SelectSingleNode("/LICENSE/HOTEL_ID").InnerText.Trim();
                 LICENSE_VALID_TILL_VALUE = XmlDoc.DocumentElement.SelectSingleNode("/LICENSE/PRODUCT/VALID_TILL").InnerText.Trim();
                 LICENSE_GRACE_PERIOD_IN_DAY = XmlDoc.DocumentElement.SelectSingleNode("/LICENSE/PRODUCT/GRACE").InnerText.Trim();
                  // An empty GRACE element is read as zero days, so later Convert.ToInt32 calls
                  // get a number.
                  LICENSE_GRACE_PERIOD_IN_DAY = LICENSE_GRACE_PERIOD_IN_DAY == "" ? "0" :LICENSE_GRACE_PERIOD_IN_DAY;
                 LICENSE_BASIS_ID = XmlDoc.DocumentElement.SelectSingleNode("/LICENSE/PRODUCT/BASIS/BID").InnerText.Trim();
                 LICENSE_BASIS_VALUE = XmlDoc.DocumentElement.SelectSingleNode("/LICENSE/PRODUCT/BASIS/VALUE").InnerText.Trim();
                 // An empty basis becomes "0", which then fails the basis check further down.
                 LICENSE_BASIS_VALUE = LICENSE_BASIS_VALUE == "" ? "0" : LICENSE_BASIS_VALUE;
                 // Starts as true and is cleared only when the file's chain id is blank or
                 // differs; a caller that passes no chain id still sees true here.
                 LICENSE_VALID_CHAIN_ID = true;
                  // Only license type "C" is checked against a chain; other types skip to the date
                  // checks.
                  if (FsLicense_type.Trim() == "C")
                 {
                     if (FsProperty_chain_id == "")
                     {
                         Isvalid = false;
                         message = "1.LICENSE ERROR: Chain Id Not specified";
                     }
                     else
                     {
                         lLicensePropertyId = XmlDoc.DocumentElement.SelectSingleNode("/LICENSE/CHAIN_ID").InnerText.Trim();
                         if (lLicensePropertyId != "")
                         {
                             if (lLicensePropertyId != FsProperty_chain_id)
                             {
                                 Isvalid = false;
                                 message = "2.LICENSE ERROR: Chain Id is not matching";
                                 LICENSE_VALID_CHAIN_ID = false;
                             }
                         }
                         else
                         {
                             Isvalid = false;
                             message = "3.LICENSE ERROR: Chain Id Not specified in the file";
                             LICENSE_VALID_CHAIN_ID = false;
                         }
                     }
                 
                 }
                 // VALID_TILL is read as YYYYMMDD: the first four digits are the year, the next
                 // two the month and the last two the day. The time is set to 23:59:59 so the
                 // whole last day still counts.
                 if (LICENSE_VALID_TILL_VALUE.Trim() != string.Empty)
                 {
                     Year = Convert.ToInt32(LICENSE_VALID_TILL_VALUE.Trim().Substring(0, 4));
                     Month = Convert.ToInt32(LICENSE_VALID_TILL_VALUE.Trim().Substring(4, 2));
                     Day = Convert.ToInt32(LICENSE_VALID_TILL_VALUE.Trim().Substring(6, 2));
                     LICENSE_VALID_TILL_DATE = new DateTime(Year, Month, Day, 23, 59, 59);
                     if (LICENSE_VALID_TILL_DATE >= ActualDate)
                     {
                         LICENSE_IS_VALID = true;
                     }
                     else
                     {
                         LICENSE_IS_VALID = false;
                     }
                 }
                 else
                 {
                     // With no expiry value, LICENSE_IS_VALID keeps its default false and
                     // LICENSE_VALID_TILL_DATE stays at DateTime.MinValue, so the grace test below
                     // also fails.
                     Isvalid = false;
                     message = "LICENSE ERROR: License error";
                 }
                 // LICENSE_IS_VALID reflects only the expiry date; chain and basis failures are
                 // reported through the return value and message instead. With GRACE "5", an
                 // expired license still runs in the grace period until five days after the
                 // valid-till moment.
                 if (!LICENSE_IS_VALID)
                 {
                     if (ActualDate <= LICENSE_VALID_TILL_DATE.AddDays(Convert.ToInt32(LICENSE_GRACE_PERIOD_IN_DAY)))
                     {
                         LICENSE_RUNNING_IN_GRACE_PERIOD = true;
                         LICENSE_GRACE_PERIOD_END_DATE = LICENSE_VALID_TILL_DATE.AddDays(Convert.ToInt32(LICENSE_GRACE_PERIOD_IN_DAY));
                     }
                     else
                     {
                         LICENSE_RUNNING_IN_GRACE_PERIOD = false;
                         LICENSE_GRACE_PERIOD_END_DATE = LICENSE_VALID_TILL_DATE.AddDays(Convert.ToInt32(LICENSE_GRACE_PERIOD_IN_DAY));
                     }

                 }
                 else
                 {
                     LICENSE_RUNNING_IN_GRACE_PERIOD =false;
                     // The grace end date is set in every branch, so callers can show it even
                     // while the license is current.
                     LICENSE_GRACE_PERIOD_END_DATE = LICENSE_VALID_TILL_DATE.AddDays(Convert.ToInt32(LICENSE_GRACE_PERIOD_IN_DAY));
                 }
                 if (LICENSE_IS_VALID)
                 {
                     LICENSE_REMAINING_DAY = (int)(LICENSE_VALID_TILL_DATE - ActualDate).TotalDays;
                 }
                 else
                 {
                     LICENSE_REMAINING_DAY = (int)(LICENSE_GRACE_PERIOD_END_DATE - ActualDate).TotalDays;
                 }

                 // Checking Basis value

                 if (Convert.ToInt32(LICENSE_BASIS_VALUE) <= 0)
                 {
                     Isvalid = false;
                     message = "1.LICENSE ERROR: license Base value is not defined";
                 }
                 

             }
             catch (Exception ex)
             {
                 Isvalid = false;
                 message = "LICENSE ERROR:  License error || Exception: " + ex.Message + "|| License data: " + LICENSE_RESPONSE.Trim() + "|| Requesting data: " + LICENSE_REQUEST_DATA.Trim();
             }
             finally
             {
                 XmlDoc = null;
             }
             return Isvalid;
         }

    }

    /// <summary>
    /// Reading Months, Days, DateSeparator, DateFormat or DecimalDigit before SetRegionalFormat has
    /// run returns null or 0.
    /// </summary>
    public class CommonFormats
    {
        private string[] FarrayMonths;
        private string[] FarrayDays;
        private string FsDateSeparator;
 
        private string FsDateFormat;
      
        private int FiDecDigit;

        private Localize FobjLocalize;
        private ResourceFile FobjResourceFile;

    

        public CommonFormats()
        {

            // The Localize built here is replaced by SetRegionalFormat.
            FobjLocalize = new Localize(System.Configuration.ConfigurationManager.AppSettings["Lang"]);
            FobjResourceFile = new ResourceFile();
       
        }
        public string[] Months
        {

            get { return FarrayMonths; }
        }
        public string[] Days
        {
            get { return FarrayDays; }
        }
        public string DateSeparator
        {

            get { return FsDateSeparator; }
        }
       
        public string DateFormat
        {

            get { return FsDateFormat; }
        }
        
        public int DecimalDigit
        {

            get { return FiDecDigit; }
        }

        private static string GsConnectionString;
        public string DBConnectionString
        {
            get { return GsConnectionString; }
        }

        /// <summary>
        /// These are static, so changing a divider changes it for every instance, and RecordDivider
        /// and SecondaryRecordDivider only read the shared value.
        /// </summary>
        public static char GcDivider = '|';
        public char RecordDivider
        {
            get { return GcDivider; }
        }
        public static string GsSecondoryDivider = "&~&";
        public string SecondaryRecordDivider
        {
            get { return GsSecondoryDivider; }

        }

        #region RegionalFormat
        /// <summary>
        /// Builds a fresh Localize from the "Lang" app setting on each call and copies its values
        /// into the fields; the finally block then drops the Localize reference.
        /// </summary>
        public void SetRegionalFormat()
        {
            try
            {
                
                 FobjLocalize = new Localize(System.Configuration.ConfigurationManager.AppSettings["Lang"]);
                 FarrayMonths = FobjLocalize.AbbreviatedMonthNames;
                 FarrayDays = FobjLocalize.AbbreviatedDayNames;
                 FiDecDigit =   FobjLocalize.DecimalDigits;
                 FsDateSeparator = FobjLocalize.DateSeparator;
                 // Lowercased so that "dd/MM/yyyy" becomes "dd/mm/yyyy", the lowercase tokens that
                 // PFDateFormat and PFDateTimeFormat expect.
                 FsDateFormat = FobjLocalize.ShortDateFormat.ToLower().ToString();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                FobjLocalize = null;
            }
        }
        #endregion RegionalFormat


        #region PFFunction
        /// <summary>
        /// Null and DBNull both become "", so callers never get null back.
        /// </summary>
        public string PFString(object LobjValue)
        {
            string rvalue = null;
            try
            {
                if (LobjValue != DBNull.Value && LobjValue != null)
                {
                    rvalue = Convert.ToString(LobjValue).Trim();
                }
                else
                {
                    rvalue = "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return rvalue;
        }


        public string PFDBString(object LobjValue)
        {
            // Doubles each single quote so the text can sit inside a single-quoted SQL literal:
            // O'Neil becomes O''Neil.
            return PFString(LobjValue).Replace("'", "''");
        }

        /// <summary>
        /// Returns "" for null, DBNull or any conversion failure, and "0" for an empty string.
        /// </summary>
        public string PFNumeric(object LobjValue, int LiDecimalDigit)
        {
            string lvalue = "";
            try
            {
                if (LobjValue != DBNull.Value && LobjValue != null)
                {
                    if (LobjValue.ToString().Length == 0)
                    {
                        lvalue = "0";
                    }
                    else if (LiDecimalDigit == 0)
                    {
                        // With zero decimal digits, text containing "." is rounded and grouped
                        // with N0, so "1234.56" gives "1,235" under a culture that uses comma
                        // grouping. Text without "." goes through double and is not grouped, so
                        // "1234" stays "1234".
                        if (Convert.ToString(LobjValue).Contains("."))
                            lvalue = Convert.ToDecimal(LobjValue).ToString("N" + LiDecimalDigit.ToString());
                        else
                            lvalue = Convert.ToDouble(LobjValue).ToString();
                    }
                    else
                    {
                        // N uses the current culture: with 2 digits, 1234.5 becomes "1,234.50"
                        // where comma grouping applies.
                        lvalue = Convert.ToDecimal(LobjValue).ToString("N" + LiDecimalDigit.ToString());
                    }
                }
                else
                {
                    lvalue = "";
                }
            }
            catch
            {
                lvalue = "";
            }
            return lvalue;
        }

        /// <summary>
        /// The parameter hides the field of the same name, and the format is lowercased first, so
        /// "MM" means month; no minutes token exists here.
        /// </summary>
        public string PFDateFormat(object LobjValue, string FsDateFormat)
        {
            try
            {
                string lvalue = "";
                FsDateFormat = FsDateFormat.ToLower().ToString();
                if (LobjValue != DBNull.Value && LobjValue != null && Convert.ToString(LobjValue) != "")
                {
                    int li_Day, li_Month, li_Year;
                    DateTime lddateTime;
                    // This local list of full month names hides the abbreviated Months field, so
                    // "mmm" yields a full name such as "March".
                    string[] FarrayMonths = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

                    lddateTime = Convert.ToDateTime(LobjValue);
                    li_Day = lddateTime.Day;
                    li_Month = lddateTime.Month;
                    li_Year = lddateTime.Year;

                    lvalue = FsDateFormat;
                    // The placeholders protect the day and month values from the replacements that
                    // follow, and the longer tokens are swapped before the shorter ones. With
                    // format "dd-mm", day 5 and month 3, "dd" becomes "05" and "mm" becomes "03",
                    // giving "05-03".
                    lvalue = lvalue.Replace("dd", "<e>");
                    lvalue = lvalue.Replace("d", "<d>");
                    lvalue = lvalue.Replace("<e>", padZero(li_Day));
                    lvalue = lvalue.Replace("<d>", Convert.ToString(li_Day));

                    lvalue = lvalue.Replace("mmm", "<o>");
                    lvalue = lvalue.Replace("mm", "<n>");
                    lvalue = lvalue.Replace("m", "<m>");
                    lvalue = lvalue.Replace("<m>", Convert.ToString(li_Month));
                    lvalue = lvalue.Replace("<n>", padZero(li_Month));
                    lvalue = lvalue.Replace("<o>", FarrayMonths[li_Month - 1]);
                    // Only "yyyy" is replaced; "yy" stays as literal text.
                    lvalue = lvalue.Replace("yyyy", Convert.ToString(li_Year));
                }
                return lvalue;
            }
            catch
            {
                // A value that cannot be converted to a date, or any other error, yields ""
                // instead of an exception.
                return "";
            }
        }
        public string PFDateTimeFormat(object LobjValue, string FsDateFormat)
        {
            try
            {
                string lvalue = "";
                FsDateFormat = FsDateFormat.ToLower().ToString();
                if (LobjValue != DBNull.Value && LobjValue != null && Convert.ToString(LobjValue) != "")
                {
                    int li_Day, li_Month, li_Year;
                    DateTime lddateTime;
                    string[] FarrayMonths = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

                    lddateTime = Convert.ToDateTime(LobjValue);
                    li_Day = lddateTime.Day;
                    li_Month = lddateTime.Month;
                    li_Year = lddateTime.Year;

                    lvalue = FsDateFormat;
                    lvalue = lvalue.Replace("dd", "<e>");
                    lvalue = lvalue.Replace("d", "<d>");
                    lvalue = lvalue.Replace("<e>", padZero(li_Day));
                    lvalue = lvalue.Replace("<d>", Convert.ToString(li_Day));

                    lvalue = lvalue.Replace("mmm", "<o>");
                    lvalue = lvalue.Replace("mm", "<n>");
                    lvalue = lvalue.Replace("m", "<m>");
                    lvalue = lvalue.Replace("<m>", Convert.ToString(li_Month));
                    lvalue = lvalue.Replace("<n>", padZero(li_Month));
                    lvalue = lvalue.Replace("<o>", FarrayMonths[li_Month - 1]);
                    lvalue = lvalue.Replace("yyyy", Convert.ToString(li_Year));
                    // Adds the short time in the current culture's pattern after the formatted
                    // date.
                    lvalue = lvalue + " " + lddateTime.ToShortTimeString();
                }
                return lvalue;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Pads to two digits for day and month tokens: 7 becomes "07", 12 stays "12".
        /// </summary>
        public string padZero(int LiNum)
        {
            if (LiNum >= 10)
            {
                return Convert.ToString(LiNum);
            }
            else
            {
                return "0" + Convert.ToString(LiNum);
            }
        }

        /// <summary>
        /// Builds an unpadded day, an English three-letter month and the year with no separators,
        /// so day 5 of March becomes "5Mar" followed by the year. A null value converts to
        /// DateTime.MinValue and gives "1Jan1"; DBNull throws instead.
        /// </summary>
        public string PFDBDateFormat(object LobjDateTimeValue)
        {
            string lvalue = "";
            try
            {
                DateTime ldDateTime = Convert.ToDateTime(LobjDateTimeValue);
                string[] FarrayMonths = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
                lvalue = ldDateTime.Day.ToString() + FarrayMonths[ldDateTime.Month - 1] + ldDateTime.Year.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return lvalue;
        }

        /// <summary>
        /// Doubles single and double quotes and deletes every "%", so "50% O'Neil" becomes "50
        /// O''Neil". A null input throws on the Length check, and an empty string is returned
        /// unchanged.
        /// </summary>
        public string SanitizeInput(string LsInput)
        {
            if (LsInput.Length > 0)
            {
                LsInput = LsInput.Replace("'", "''");
                LsInput = LsInput.Replace("\"", "\"\"");
                LsInput = LsInput.Replace("%", "");
            }
            return LsInput;
        }
        #endregion PFfunction
    }

 }
