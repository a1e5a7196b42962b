/*
 * Reads and updates member profile, payment, fee, transaction and log data through SQL Server
 * stored procedures for one member held in instance fields. Most public methods build a
 * SqlParameter array from their arguments and from fields such as LsMemID, LiProfileID and
 * LsClubId. They load the shared CoreCommon.CONNECTION_STRING only while it is still empty, run
 * the procedure through DataHelper, and rename the result tables so callers can find them by name.
 * Some methods also copy values from result rows back into fields such as LsFoInstalled, Lsfourl
 * and LdtBusinessDate, so callers set fields before a call and read them after it. Outcomes come
 * back as a bool plus ref message strings, or through LsResponseCode and LsResponseMessage
 * depending on LsSourceID.
 */
using System;
using System.Linq;

using WebClub.DAL;
using System.Web;
using WebClub.CORE.Members;
using System.Net.Mail;

using System.Text;

using System.Data.SqlClient;
using System.Data;

namespace WebClub.CORE.Members
{
 public partial class MemberCommon
 {
    public bool UpdateMemberview(string ConfigPath,string LsPropertyId, ref string ReturnMessage, ref string CatchMessage)
    {
        bool FblnFlag = false;
        
        if (ValidateViewRecord(ref ReturnMessage))
        {

            // Twenty slots: indexes 0 to 17 are inputs taken from fields and the method argument,
            // and 18 and 19 are outputs. The reads after the call use these exact indexes, so
            // adding a parameter means renumbering those reads as well.
            SqlParameter[] speAddParams = new SqlParameter[20];
            speAddParams[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 30);
            speAddParams[0].Value = LsMemID;
            speAddParams[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
            speAddParams[1].Value = LsPropertyId;
            speAddParams[2] = new SqlParameter("@email_id", SqlDbType.NVarChar, 500);
            speAddParams[2].Value = LsEmailId;
            speAddParams[3] = new SqlParameter("@contact_no", SqlDbType.NVarChar, 40);
            speAddParams[3].Value = LsContactNo;
            speAddParams[4] = new SqlParameter("@address_1", SqlDbType.NVarChar, 50);
            speAddParams[4].Value = Lsaddress_1;
            speAddParams[5] = new SqlParameter("@address_2", SqlDbType.NVarChar, 50);
            speAddParams[5].Value = Lsaddress_2;
            speAddParams[6] = new SqlParameter("@address_3", SqlDbType.NVarChar, 50);
            speAddParams[6].Value = Lsaddress_3;
            speAddParams[7] = new SqlParameter("@Mem_Status", SqlDbType.NVarChar, 30);
            speAddParams[7].Value = LsMemStatus;
            speAddParams[8] = new SqlParameter("@Mem_Since", SqlDbType.DateTime);
            speAddParams[8].Value = LsMemSince;
            speAddParams[9] = new SqlParameter("@Mem_Upto", SqlDbType.DateTime);
            speAddParams[9].Value = LsMemUpto;
            speAddParams[10] = new SqlParameter("@Credit_Limit", SqlDbType.NVarChar, 30);
            speAddParams[10].Value = LsCreditLimit;
            speAddParams[11] = new SqlParameter("@Credit_Status", SqlDbType.NVarChar, 30);
            speAddParams[11].Value = LsCreditStatus;
            speAddParams[12] = new SqlParameter("@Position_In_Club", SqlDbType.NVarChar, 4);
            speAddParams[12].Value = LsPostnInClub;
            speAddParams[13] = new SqlParameter("@Position_Upto", SqlDbType.DateTime);
            speAddParams[13].Value = LdtPositionUpto;
            speAddParams[14] = new SqlParameter("@pref_comm_mode", SqlDbType.NVarChar, 4);
            speAddParams[14].Value = LsModeOfComm;
            speAddParams[15] = new SqlParameter("@Corporate", SqlDbType.NVarChar, 20);
            speAddParams[15].Value = LsCorporate;
            speAddParams[16] = new SqlParameter("@userid", SqlDbType.NVarChar, 30);
            speAddParams[16].Value = LsUserID;
            speAddParams[17] = new SqlParameter("@menu_id", SqlDbType.NVarChar, 10);
            speAddParams[17].Value = LsMenuId;
            speAddParams[18] = new SqlParameter("@error_code", SqlDbType.VarChar, 255);
            // An output parameter has no Value set here; the procedure fills it during
            // ExecuteNonQuery.
            speAddParams[18].Direction = ParameterDirection.Output;
            speAddParams[19] = new SqlParameter("@return_status", SqlDbType.Int);
            speAddParams[19].Direction = ParameterDirection.Output;

            try
            {
                // The connection string is static shared state, loaded only while it is still
                // empty. Once it is set, the ConfigPath passed to any later call has no effect.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_updatememberview", speAddParams);

                // Any status other than 1, such as 0 or 2, counts as failure. If the procedure
                // leaves the output unset, the value is DBNull, Convert.ToInt32 throws, and the
                // catch block returns false.
                if (Convert.ToInt32(speAddParams[19].Value) == 1)//success
                {
                    FblnFlag = true;
                }
                else
                {
                    FblnFlag = false;//error
                }
                // This is read on success too, so a successful call still overwrites
                // ReturnMessage. A DBNull output becomes an empty string through Convert.ToString.
                ReturnMessage = Convert.ToString(speAddParams[18].Value);
            }
            catch (Exception E)
            {
                FblnFlag = false;
                CatchMessage = E.Message;
            }
           
        }
        else
        {
            // No database call is made here; ReturnMessage already holds the codes written by
            // ValidateViewRecord.
            FblnFlag = false;
        }
        return FblnFlag;
    }

    /// <summary>
    /// Checks the first address line, the contact number, the presence of an email and the email's
    /// format. Each failed check adds a fixed code to a pipe-separated list. For example, a blank
    /// address plus a malformed email gives "376|363", while a blank email gives only "045".
    /// Returns false if any check failed.
    /// </summary>
    bool ValidateViewRecord(ref string ReturnMessage)
    {
        bool FblnFlag = true;
        StringBuilder LblnSB = new StringBuilder();

        if (Lsaddress_1.Trim() == string.Empty)
        {
            FblnFlag = false;
            // A separator is added only when a code is already present, so the list never starts
            // with "|".
            if (LblnSB.ToString().Trim() != string.Empty)
                LblnSB.Append("|");
            LblnSB.Append("376");
        }

        if (LsContactNo.Trim() == string.Empty)
        {
            FblnFlag = false;
            if (LblnSB.ToString().Trim() != string.Empty)
                LblnSB.Append("|");
            LblnSB.Append("377");
        }
        if (LsEmailId.Trim() == string.Empty)
        {
            FblnFlag = false;
            if (LblnSB.ToString().Trim() != string.Empty)
                LblnSB.Append("|");
            LblnSB.Append("045");
        }
        // The format check runs only for a non-blank email, so a blank email reports code 045
        // alone and never 363 as well.
        if (LsEmailId.Trim() != string.Empty)
        {
            if (! ValidateEmailID(LsEmailId.Trim()))
            {
                FblnFlag = false;
                if (LblnSB.ToString().Trim() != string.Empty)
                    LblnSB.Append("|");
                LblnSB.Append("363");
            }
        }
        // ReturnMessage is written only on failure; when every check passes, the caller's existing
        // value is left as it was.
        if (!FblnFlag)
        {
            
            ReturnMessage = LblnSB.ToString();
        }
      
        return FblnFlag;
    }

    /// <summary>
    /// Runs clb_profile_member_guest_dtls for LsMemID and the given property and names the first
    /// table "MemGuest". Unlike most methods here, it returns false when the procedure returns no
    /// tables, and in that case CatchMessage is left unchanged.
    /// </summary>
    public bool LoadMemGuestDtls(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
        // Member id is sized 20 here, while UpdateMemberview declares it as 30.
        SqlParameter[] speParam = new SqlParameter[2];
        speParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        speParam[0].Value = LsMemID;
        speParam[1] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar, 5);
        speParam[1].Value = LsPropertyID;

        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_member_guest_dtls", speParam);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "MemGuest";
                FblnFlag = true;
            }
            else
            {
                FblnFlag = false;
            }
        }
        catch (Exception E)
        {
            FblnFlag = false;
            CatchMessage = E.Message;
        }
        return FblnFlag;
    }

    /// <summary>
    /// Runs clb_profile_load_user_field for LsMemID and the given property. The first table is
    /// renamed "UserField", and the method returns true only when at least one table came back.
    /// </summary>
    public bool LoadUserField(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
        SqlParameter[] speParam = new SqlParameter[2];
        speParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        speParam[0].Value = LsMemID;
        speParam[1] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar, 5);
        speParam[1].Value = LsPropertyID;

        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_load_user_field", speParam);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "UserField";
                FblnFlag = true;
            }
            else
            {
                FblnFlag = false;
            }
        }
        catch (Exception E)
        {
            FblnFlag = false;
            CatchMessage = E.Message;
        }
        return FblnFlag;
    }

    /// <summary>
    /// Loads payment data by LiProfileID, pay flag and property. Once any table is returned, it
    /// expects at least seven tables (indexes 0 to 6); fewer makes the index access throw, and the
    /// catch block returns false. It copies header values from table 0, the last status id from
    /// table 3, and the installed flag and URL from tables 4 and 5 into fields. In each loop the
    /// last row wins, and a table with no rows leaves the field's earlier value in place.
    /// </summary>
    public bool LoadPaymentRecordOnLoad(string ConfigPath, string LsPayFlag,string FsProperty_id,ref DataSet LdsOutput, ref string CatchMessage)
    {
        bool FblnFlag = false;

        SqlParameter[] speParam = new SqlParameter[3];
        // Profile id is bound as Int here, but as BigInt in the fee methods below.
        speParam[0] = new SqlParameter("@profile_id", SqlDbType.Int);
        speParam[0].Value = LiProfileID;
        speParam[1] = new SqlParameter("@payflag", System.Data.SqlDbType.NChar, 2);
        speParam[1].Value = LsPayFlag;
        speParam[2] = new SqlParameter("@property_id", System.Data.SqlDbType.NVarChar,5);
        speParam[2].Value = FsProperty_id;
        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchpaymentlist", speParam);
            if (LdsOutput.Tables.Count > 0)
            {
                foreach (DataRow LdrRow in LdsOutput.Tables[0].Rows)
                {
                    LsMemName = Convert.ToString(LdrRow["mem_name"]).Trim();
                    if (Convert.ToString(LdrRow["member_id"]).Trim() != string.Empty)
                    {
                        // The field is replaced with a display form: member_id "M100" becomes "
                        // (M100)". A blank member_id leaves the earlier value. Other methods here
                        // bind LsMemID as @member_id or @code, so if called later on the same
                        // instance they send this bracketed form.
                        LsMemID = " (" + Convert.ToString(LdrRow["member_id"]).Trim() + ")";
                    }
                    LsApplRef = Convert.ToString(LdrRow["application_ref"]).Trim();
                }

                LdsOutput.Tables[1].TableName = "ClubList";
                LdsOutput.Tables[2].TableName = "PaymentMode";

                // Table 3 is read by index only and keeps its default name.
                foreach (DataRow LdrRow in LdsOutput.Tables[3].Rows)
                {
                    LsLastStatusId = Convert.ToString(LdrRow["last_status_id"]).Trim();
                }

                LdsOutput.Tables[4].TableName = "FoInstalled";
                foreach (DataRow LdrRow in LdsOutput.Tables[4].Rows)
                {
                    LsFoInstalled = Convert.ToString(LdrRow["control_value_char"]).Trim();
                }
                LdsOutput.Tables[5].TableName = "FoUrl";
                foreach (DataRow LdrRow in LdsOutput.Tables[5].Rows)
                {
                    Lsfourl = Convert.ToString(LdrRow["control_value_char"]).Trim();
                }

                LdsOutput.Tables[6].TableName = "PostGlFromFo";
            }
            // Reached whether or not any tables came back, so true means only that no exception
            // occurred.
            FblnFlag = true;

            
        }
        catch (Exception E)
        {
            FblnFlag = false;
           
            CatchMessage = E.Message;
        }
        return FblnFlag;
    }



    /// <summary>
    /// Fetches the fee list for LiProfileID, the club in LsClubId and the pay flag, and names the
    /// first table "FeeList". Returns true on any run without an exception, even when no tables are
    /// returned.
    /// </summary>
    public bool FetchFeesList(string ConfigPath, string LsPayFlag, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
        SqlParameter[] speParam = new SqlParameter[3];
        speParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
        speParam[0].Value = LiProfileID;
        speParam[1] = new SqlParameter("@clubid", SqlDbType.NVarChar, 5);
        speParam[1].Value = LsClubId;
        speParam[2] = new SqlParameter("@payflag", System.Data.SqlDbType.NChar, 2);
        speParam[2].Value = LsPayFlag;
        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchFeeslist", speParam);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "FeeList";
            }
            FblnFlag = true;
        }
        catch (Exception E)
        {
            FblnFlag = false;
            CatchMessage = E.Message;
        }
        return FblnFlag;
    }


    /// <summary>
    /// Like FetchFeesList, but it also sends the fee type from LsFee_type and names the first table
    /// "Amount".
    /// </summary>
    public bool FetchFeeAmount(string ConfigPath, string LsPayFlag, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
        SqlParameter[] speParam = new SqlParameter[4];
        speParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
        speParam[0].Value = LiProfileID;
        speParam[1] = new SqlParameter("@clubid", SqlDbType.NVarChar, 5);
        speParam[1].Value = LsClubId;
        speParam[2] = new SqlParameter("@fee_type", SqlDbType.NVarChar, 4);
        speParam[2].Value = LsFee_type;
        speParam[3] = new SqlParameter("@payflag", System.Data.SqlDbType.NChar, 2);
        speParam[3].Value = LsPayFlag;
        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchfeesamount", speParam);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "Amount";
            }
            FblnFlag = true;
        }
        catch (Exception E)
        {
            FblnFlag = false;
            CatchMessage = E.Message;
        }
        return FblnFlag;
    }

    /// <summary>
    /// Fetches fees per property for LiProfileID, pay flag and property. When any table is returned
    /// it names two tables, "PropertyWiseFees" and "TotalAmount". If only one table comes back,
    /// indexing table 1 throws and the method returns false through the catch block.
    /// </summary>
    public bool FetchPaymentFeesDetails(string ConfigPath, string LsPayFlag,string LsPropertyId, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
        try
        {
         
                // The parameters are built inside the try here, unlike in the other methods, so an
                // exception while building them is also turned into a false result.
                SqlParameter[] speParam = new SqlParameter[3];
                speParam[0] = new SqlParameter("@profile_id", SqlDbType.BigInt);
                speParam[0].Value = LiProfileID;
                speParam[1] = new SqlParameter("@payflag", System.Data.SqlDbType.NChar, 2);
                speParam[1].Value = LsPayFlag;
                speParam[2] = new SqlParameter("@property_id", System.Data.SqlDbType.NChar, 5);
                speParam[2].Value = LsPropertyId;

                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_profile_fetchPaymentFeeslist", speParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "PropertyWiseFees";
                    ds.Tables[1].TableName = "TotalAmount";
                }
                FblnFlag = true;
            
        }
        catch (Exception E)
        {
            FblnFlag = false;
            CatchMessage = E.Message;
        }
        return FblnFlag;
    }

    /// <summary>
    /// Loads payment modes for a property, the user in LsUserID and a receipt number. Once any
    /// table is returned it expects at least six tables. Tables 0, 1, 2, 3 and 5 are renamed, while
    /// table 4 is neither renamed nor read. The installed flag, URL, business date and discount
    /// flag are copied into fields, with the last row of each table winning.
    /// </summary>
    public bool LoadPaymentModes(string ConfigPath, string FsProperty_id, ref DataSet LdsOutput, ref string CatchMessage,string LsReceipt)
    {
        bool FblnFlag = false;

        SqlParameter[] speParam = new SqlParameter[3];
        speParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
        speParam[0].Value = FsProperty_id;
        // LsUserID is sent as @user_code with a declared size of 4, while UpdateMemberview sends
        // the same field as @userid sized 30.
        speParam[1] = new SqlParameter("@user_code", SqlDbType.NVarChar, 4);
        speParam[1].Value = LsUserID;
        speParam[2] = new SqlParameter("@receipt_no", SqlDbType.NVarChar, 50);
        speParam[2].Value = LsReceipt;

        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchpaymentmodes", speParam);
            if (LdsOutput.Tables.Count > 0)
            {
                LdsOutput.Tables[0].TableName = "PaymentMode";

                LdsOutput.Tables[1].TableName = "FoInstalled";
                foreach (DataRow LdrRow in LdsOutput.Tables[1].Rows)
                {
                    LsFoInstalled = Convert.ToString(LdrRow["control_value_char"]).Trim();
                }
                LdsOutput.Tables[2].TableName = "FoUrl";
                foreach (DataRow LdrRow in LdsOutput.Tables[2].Rows)
                {
                    Lsfourl = Convert.ToString(LdrRow["control_value_char"]).Trim();
                }
                LdsOutput.Tables[3].TableName = "Datebusiness";
                foreach (DataRow LdrRow in LdsOutput.Tables[3].Rows)
                {
                    // Convert.ToDateTime throws on a DBNull date_business. The catch block then
                    // returns false, after the earlier tables have already been renamed and their
                    // fields already set.
                    LdtBusinessDate = Convert.ToDateTime(LdrRow["date_business"]);
                }
                LdsOutput.Tables[5].TableName = "EnableDiscounts";
                foreach (DataRow LdrRow in LdsOutput.Tables[5].Rows)
                {
                    // Unlike the neighbouring reads, this value is not trimmed, so any padding
                    // from a fixed-length column is kept in Lsenable_discounts.
                    Lsenable_discounts = Convert.ToString(LdrRow["can_appv_disc"]);
                }
            }
            FblnFlag = true;


        }
        catch (Exception E)
        {
            FblnFlag = false;

            CatchMessage = E.Message;
        }
        return FblnFlag;
    }

    /// <summary>
    /// Fetches credit and advance payments for the given property and LsMemID, and names the first
    /// table "PaymentCreditAdvance". Returns true whenever no exception is thrown.
    /// </summary>
    public bool LoadCreditAdvancePayments(string ConfigPath, string FsProperty_id, ref DataSet LdsOutput, ref string CatchMessage)
    {
        bool FblnFlag = false;
        SqlParameter[] speParam = new SqlParameter[2];
        speParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
        speParam[0].Value = FsProperty_id;
        speParam[1] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        speParam[1].Value = LsMemID;

        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            LdsOutput = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_profile_fetchcreditadvancepayments", speParam);
            if (LdsOutput.Tables.Count > 0)
            {
                LdsOutput.Tables[0].TableName = "PaymentCreditAdvance";
            }
            FblnFlag = true;

        }
        catch (Exception E)
        {
            FblnFlag = false;

            CatchMessage = E.Message;
        }
        return FblnFlag;
    }


    /// <summary>
    /// Fetches a member's transactions between two dates. Unlike most methods here, it takes the
    /// member id as an argument instead of reading LsMemID. When any table is returned it names two
    /// tables, the list and its totals, so a single returned table makes the method throw and
    /// return false.
    /// </summary>
    public bool FetchTransactions(string ConfigPath, string Lsproperty_id, string Lsmemberid, DateTime Ldttrans_fromdate, DateTime Ldttrans_todate,
       string Lstrans_flag, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;

        SqlParameter[] speParam = new SqlParameter[5];
        speParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
        speParam[0].Value = Lsproperty_id;
        speParam[1] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        speParam[1].Value = Lsmemberid;
        speParam[2] = new SqlParameter("@transaction_fromdate", SqlDbType.NVarChar, 20);
        // Dates are sent as text in the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, which is 19
        // characters and fits the 20-character parameter. The invariant culture keeps the text the
        // same whatever culture the thread uses.
        speParam[2].Value = Ldttrans_fromdate.ToString("s", System.Globalization.CultureInfo.InvariantCulture);
        speParam[3] = new SqlParameter("@transaction_todate", SqlDbType.NVarChar, 20);
        speParam[3].Value = Ldttrans_todate.ToString("s", System.Globalization.CultureInfo.InvariantCulture);
        // The parameter name has to match the procedure's own declaration exactly. The flag is a
        // single NChar character.
        speParam[4] = new SqlParameter("@transtype_flaf", System.Data.SqlDbType.NChar, 1);
        speParam[4].Value = Lstrans_flag;

        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_fetchMember_Transactions", speParam);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "TransactionList";
                ds.Tables[1].TableName = "TransactionListTotal";
            }
            FblnFlag = true;

        }
        catch (Exception E)
        {
            FblnFlag = false;

            CatchMessage = E.Message;
        }
        return FblnFlag;
    }

   

    /// <summary>
    /// Fetches the status log for LsMemID and the given property and names the first table
    /// "MemberStatusList".
    /// </summary>
    public bool FetchMemStatusLog(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
        SqlParameter[] speParam = new SqlParameter[2];
        speParam[0] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
        speParam[0].Value = LsMemID;
        speParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
        speParam[1].Value = LsPropertyID ;

        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                CoreCommon.GetConnectionString(ConfigPath);
            }

            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_member_fetchStatusViewlog", speParam);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "MemberStatusList";
            }
            FblnFlag = true;
        }
        catch (Exception E)
        {
            FblnFlag = false;
            CatchMessage = E.Message;
        }
        return FblnFlag;
    }

    public bool FetchMemberProfileDetails(string ConfigPath, string LsPropertyID, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
        SqlParameter[] speParam = new SqlParameter[2];
        speParam[0] = new SqlParameter("@code", SqlDbType.NVarChar, 20);
        speParam[0].Value = LsMemID;
        speParam[1] = new SqlParameter("@property_id", SqlDbType.NVarChar, 5);
        speParam[1].Value = LsPropertyID;
        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                if (ConfigPath.Trim() != string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                else
                {
                    // With a blank ConfigPath, the configuration is located from the current HTTP
                    // request's physical application path. This needs HttpContext.Current to be
                    // available, so outside a web request the call ends in the catch block.
                    CoreCommon.GetConnectionString(HttpContext.Current.Request.PhysicalApplicationPath);
                }
            }

            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, "clb_ws_fetchprofiledetails", speParam);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "Profile";
                ds.Tables[1].TableName = "ProfileIdentity";
            }
            LsResponseCode = string.Empty;
            LsResponseMessage = string.Empty;
            FblnFlag = true;
        }
        catch (Exception E)
        {
            FblnFlag = false;
            FblnFlag = false;
            // The comparison is exact and case-sensitive, so any other source value, including
            // "club", takes this branch.
            if (LsSourceID != "CLUB")
            {
                LsResponseCode = "ERR";
                LsResponseMessage = E.Message;
            }
            else
            {
                CatchMessage = E.Message;
            }

        }


        return FblnFlag;
    }

    public bool SaveLog(string ConfigPath, string PropertyID, ref string ReturnMessage, ref string CatchMessage)
    {
        bool FblnFlag = false;
        int LiMessageCode = 0;
        // CobjComm is an instance field created for this call and set back to null in the finally
        // block on every path, so it is usable only while this method runs.
        CobjComm = new CommonFunctions();
        SqlParameter[] speParam = new SqlParameter[5];
        try
        {
            speParam[0] = new SqlParameter("@log_message", SqlDbType.NVarChar, 4000);
            speParam[0].Value = LsLogMessage;
            speParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            speParam[1].Value = PropertyID;
            // No size is given, so SqlParameter infers it from the length of the value.
            speParam[2] = new SqlParameter("@source_id", SqlDbType.NVarChar);
            speParam[2].Value = LsSourceID;
            speParam[3] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10);
            speParam[3].Direction = ParameterDirection.Output;
            speParam[4] = new SqlParameter("@return_status", SqlDbType.Int);
            speParam[4].Direction = ParameterDirection.Output;



            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                if (ConfigPath.Trim() != string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                else
                {
                    CoreCommon.GetConnectionString(HttpContext.Current.Request.PhysicalApplicationPath);
                }
            }
            DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, System.Data.CommandType.StoredProcedure, "clb_ws_log", speParam);
            // Read before any branching; a DBNull status makes Convert.ToInt32 throw, and the
            // catch block reports the exception.
            LiMessageCode = Convert.ToInt32(speParam[4].Value);

            if (LiMessageCode == 0)
            {
                FblnFlag = false;
            }
            else if (LiMessageCode == 1)
            {
                FblnFlag = true;
            }
            else
            {
                FblnFlag = true;
            }

            ReturnMessage = Convert.ToString(speParam[3].Value);
            // With "CLUB" as the source, a failed status is reported only through the false return
            // and ReturnMessage, and the response fields are left untouched.
            if (! FblnFlag)
            {
                if (LsSourceID != "CLUB")
                {
                    string[] arrMessages = new string[1];
                    arrMessages[0] = ReturnMessage;
                    LsResponseCode = ReturnMessage;
                    if (LiMessageCode == 1)
                    {
                        LsResponseMessage = CobjComm.SetErrorResources(arrMessages, "N", false, string.Empty, string.Empty);
                    }
                    else
                    {
                        LsResponseMessage = CobjComm.SetErrorResources(arrMessages, "N", true, string.Empty, string.Empty);
                    }
                }
            }

        }
        catch (Exception E)
        {
            FblnFlag = false;
            if (LsSourceID != "CLUB")
            {
                LsResponseCode = "ERR";
                LsResponseMessage = E.Message;
            }
            else
            {
                CatchMessage = E.Message;
            }
        }
        finally
        {
            CobjComm = null;
        }
        return FblnFlag;
    }

    /// <summary>
    /// Queries clb_ws_fetchlog with a date range, property, trimmed message text and trimmed source
    /// id. The query runs only when CoreCommon.CompareTwoDatesDifference returns false for
    /// (LdtTillDate, LdtFromDate). Otherwise the method sets response code "143" with its resource
    /// text and returns false without touching the database. A successful query names the first
    /// table "Log" and clears the response fields.
    /// </summary>
    public bool FetchLog(string ConfigPath, string PropertyID, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;

        CobjComm = new CommonFunctions();
        SqlParameter[] speParam = new SqlParameter[5];

        speParam[0] = new SqlParameter("@from_date", SqlDbType.DateTime);
        speParam[0].Value = LdtFromDate;
        speParam[1] = new SqlParameter("@till_date", SqlDbType.DateTime);
        speParam[1].Value = LdtTillDate;
        speParam[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
        speParam[2].Value = PropertyID;
        // The message and source are trimmed before being sent, unlike in SaveLog, which sends
        // LsLogMessage as it is.
        speParam[3] = new SqlParameter("@log_message", SqlDbType.NVarChar, 4000);
        speParam[3].Value = LsLogMessage.Trim();
        speParam[4] = new SqlParameter("@source_id", SqlDbType.NVarChar, 5);
        speParam[4].Value = LsSourceID.Trim();



        try
        {
            if (!CoreCommon.CompareTwoDatesDifference(LdtTillDate, LdtFromDate))
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    if (ConfigPath.Trim() != string.Empty)
                    {
                        CoreCommon.GetConnectionString(ConfigPath);
                    }
                    else
                    {
                        CoreCommon.GetConnectionString(HttpContext.Current.Request.PhysicalApplicationPath);
                    }
                }
                ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, System.Data.CommandType.StoredProcedure, "clb_ws_fetchlog", speParam);
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "Log";
                }
                LsResponseCode = string.Empty;
                LsResponseMessage = string.Empty;
                FblnFlag = true;
            }
            else
            {
                // This path sets the response fields whatever LsSourceID holds, unlike the catch
                // block, which routes "CLUB" errors to CatchMessage.
                LsResponseCode = "143";
                string[] arrMessages = new string[1];
                arrMessages[0] = LsResponseCode;
                LsResponseMessage = CobjComm.SetErrorResources(arrMessages, "N", true, string.Empty, string.Empty);
                FblnFlag = false;
            }

        }
        catch (Exception E)
        {
            FblnFlag = false;
            if (LsSourceID != "CLUB")
            {
                LsResponseCode = "ERR";
                LsResponseMessage = E.Message;
            }
            else
            {
                CatchMessage = E.Message;
            }
        }
        finally
        {
            CobjComm = null;
        }



        return FblnFlag;
    }

    /// <summary>
    /// Runs clb_fetchproperties with no parameters and names the first table "Properties". It
    /// clears the response fields on success and routes exceptions by LsSourceID as the other
    /// web-service methods do.
    /// </summary>
    public bool FetchProperties(string ConfigPath, ref DataSet ds, ref string CatchMessage)
    {
        bool FblnFlag = false;
      
        try
        {
            if (CoreCommon.CONNECTION_STRING == string.Empty)
            {
                if (ConfigPath.Trim() != string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }
                else
                {
                    CoreCommon.GetConnectionString(HttpContext.Current.Request.PhysicalApplicationPath);
                }
            }
            // This overload passes no parameter array, as the procedure takes no inputs.
            ds = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, System.Data.CommandType.StoredProcedure, "clb_fetchproperties");
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "Properties";
            }
            LsResponseCode = string.Empty;
            LsResponseMessage = string.Empty;
            FblnFlag = true;
        }
        catch (Exception E)
        {
            FblnFlag = false;
            FblnFlag = false;
            if (LsSourceID != "CLUB")
            {
                LsResponseCode = "ERR";
                LsResponseMessage = E.Message;
            }
            else
            {
                CatchMessage = E.Message;
            }
        }
        

        return FblnFlag;
    }

    /// <summary>
    /// Matches the whole string, anchored at both ends. The part before "@" may contain letters,
    /// digits, underscore, hyphen and dot. The part after it is either a bracketed group of three
    /// dotted numbers or one or more letter, digit or hyphen labels each followed by a dot. It must
    /// then end in 2 to 4 letters or 1 to 3 digits, with an optional closing bracket. A final label
    /// of five or more letters, or a plus sign in the local part, therefore fails. A new Regex is
    /// built on every call.
    /// </summary>
    private bool ValidateEmailID(String inputEmail)
    {
        System.Text.RegularExpressions.Regex EmailRegex = new System.Text.RegularExpressions.Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        if (EmailRegex.IsMatch(inputEmail))
        {
            return true;
        }
        return false;
    }
 }
}
