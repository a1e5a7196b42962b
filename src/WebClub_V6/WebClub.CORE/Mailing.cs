/*
 * Builds and sends HTML e-mails for club members: confirmation, interview, payment receipt,
 * rejection, invoice and membership-status mails. Each mail loads an HTML template file, swaps
 * bracketed tokens such as [FIRSTNAME] for values from stored-procedure results, and hands the
 * finished body to a MailSender. The confirmation, interview, payment and rejection methods send
 * @profile_id, @server_name and @property_id from instance properties, name the returned tables by
 * position, copy member values into fields, call a private content builder and then SendMail. The
 * body, recipient and template path travel between these steps through instance fields rather than
 * arguments, so the builder has to run before SendMail, and values left by one call can carry into
 * the next on the same instance. Invoice and status mails can instead write the body to an e-mail
 * log procedure, and every method reports through a bool, a ReturnMessage code and CatchMessage
 * text.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using WebClub.DAL;
using System.IO;
using WebClub.CORE.Accounting;

namespace WebClub.CORE
{
    /// <summary>
    /// Calls on one instance share its fields: caller settings set through the properties, and
    /// working state that each mail method overwrites, namely the body, recipient, member and
    /// property values.
    /// </summary>
    public class Mailing
    {
        #region "Class Declarations"
        /// <summary>
        /// A new sender is created at the start of each SendMail call and set back to null when it
        /// ends, so this field holds a sender only while a send is in progress.
        /// </summary>
        private MailSender FobjMail;

        /// <summary>
        /// Holds either the full path of a template file or a prefix. When it isn't an existing
        /// file, a content builder appends its own template name and stores the result back here,
        /// so the value changes after the first build.
        /// </summary>
        private string LsMailTemplatePath = string.Empty;
        /// <summary>
        /// Given to the sender as PropertyFilePath whenever the property id passed to SendMail is
        /// non-empty.
        /// </summary>
        private string LsMailLogoPath = string.Empty;

        private string LsMailTemplatePath1 = string.Empty;
        private string LsMailTemplatePath2 = string.Empty;
        /// <summary>
        /// Filled from the application_ref column. It feeds [APPLICATION_REF] and the subject lines
        /// of the confirmation and rejection mails.
        /// </summary>
        private string LsApplicationRef = string.Empty;

        private string LsMemberID = string.Empty;
        /// <summary>
        /// The finished mail body, written by whichever content builder ran last and read by
        /// SendMail and SaveInvoiceMail. It keeps its value until the next build overwrites it.
        /// </summary>
        private string LsMailContent = string.Empty;
        /// <summary>
        /// Recipient address used as MailTo by SendMail and as the log address by SaveInvoiceMail.
        /// When it is empty, the mail methods report "109" instead of sending.
        /// </summary>
        private string LsReceipientMailID = string.Empty;
        /// <summary>
        /// Compared against "INDIVIDUAL" to choose between dependent and nominee wording in the
        /// confirmation template.
        /// </summary>
        private string LsProfileType = string.Empty;
        private string LsChainID = string.Empty;
        private string LsInvXML = string.Empty;
        /// <summary>
        /// Newline-separated "name [id]" lines for members who were skipped because they had no
        /// address. It is assigned only when at least one such member is found, so otherwise it
        /// keeps its earlier value.
        /// </summary>
        private string LsMemEmailBlank = string.Empty;
        private string LsUserID = string.Empty;
        private int LiProfileID = 0;
        /// <summary>
        /// Currency code from the Totals table of the rejection fetch. It is inserted as [FX_CODE]
        /// in the accountant template.
        /// </summary>
        private string LsFx_Code = string.Empty;
        /// <summary>
        /// Accountant name and address, read from control_value_char in the AccountantName and
        /// AccountEmail tables of the rejection fetch.
        /// </summary>
        private string LsAccountantName = string.Empty;
        private string LsAccountantEmail = string.Empty;

        /// <summary>
        /// Read from the remarks column of the RejectionReason table and inserted as
        /// [REJECTION_REASON].
        /// </summary>
        private string LsRejectionReason = string.Empty;

        private string LsProperty_id = string.Empty;
        private string LsPropertyName = string.Empty;
        private string LsOperationPh = string.Empty;
        private string LsOperationEmail = string.Empty;
        private string LsinterviewDate = string.Empty;
        /// <summary>
        /// Refund total read from the Total column of the Totals table. It is formatted into
        /// [TOTAL_REFUND] with the configured number of decimal digits.
        /// </summary>
        private double LdblTotal = 0;

        #endregion

        /// <summary>
        /// The constructor does no setup. The template and logo paths, the ids and USER_ID have to
        /// be set through the properties before any Generate method is called.
        /// </summary>
        public Mailing()
        {
        }

        #region "Class Properties"

        /// <summary>
        /// Reading this back after a call can return the path with a template file name appended,
        /// because the content builders write to the same field.
        /// </summary>
        public string MAIL_TEMPLATE_PATH
        {
            get { return (LsMailTemplatePath); }
            set { LsMailTemplatePath = value; }
        }

        /// <summary>
        /// The logo path takes the place of the template path as the sender's PropertyFilePath
        /// whenever a property id is passed to SendMail.
        /// </summary>
        public string MAIL_LOGO_PATH
        {
            get { return (LsMailLogoPath); }
            set { LsMailLogoPath = value; }
        }

        public int PROFILE_ID
        {
            get { return (LiProfileID); }
            set { LiProfileID = value; }
        }

        public string CHAIN_ID
        {
            get { return (LsChainID); }
            set { LsChainID = value; }
        }

        /// <summary>
        /// After GenerateInvoiceMail or GenerateMemberStatusMail, this lists the members that had
        /// no e-mail address, one "name [id]" per line.
        /// </summary>
        public string MEMBER_WITH_BLANK_EMAIL_ID
        {
            get { return (LsMemEmailBlank); }
            set { LsMemEmailBlank = value; }
        }

        public string USER_ID
        {
            get { return (LsUserID); }
            set { LsUserID = value; }
        }

        public string PROPERTY_ID
        {
            get { return (LsProperty_id); }
            set { LsProperty_id = value; }
        }

        public string MAIL_TEMPLATE_PATH2
        {
            get { return (LsMailTemplatePath2); }
            set { LsMailTemplatePath2 = value; }
        }

        #endregion

        #region "Generate Confirmation Mail"
        /// <summary>
        /// Returns true only when the mail is sent ("104"). It returns false with "110" when the
        /// server-settings table is empty, "109" when the member has no address and "105" when
        /// sending fails. If the fetch returns no tables or the body can't be built, ReturnMessage
        /// is left as it came in; in the second case CatchMessage carries the error.
        /// </summary>
        public bool GenerateConfirmationMail(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturnValue = false;
            DataSet LdsDataSet = new DataSet();

            string LsAccountSummaryXml = string.Empty;

            // All three parameter values come from instance properties, so PROFILE_ID, CHAIN_ID
            // and PROPERTY_ID need to be set before this call.
            SqlParameter[] LSqlParam = new SqlParameter[3];

            LSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            LSqlParam[0].Value = LiProfileID;

            LSqlParam[1] = new SqlParameter("@server_name", SqlDbType.NChar, 40);
            LSqlParam[1].Value = LsChainID;

            LSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            LSqlParam[2].Value = LsProperty_id;
            try
            {
                // The connection string is read from ConfigPath only while the shared CoreCommon
                // value is empty. After that, every later call in the process reuses it.
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                LdsDataSet = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_mail_fetchconfmailcontent", LSqlParam);
                // With zero tables nothing below runs and the method returns false. With fewer
                // than seven tables the renaming by position throws, and the catch puts the
                // message in CatchMessage.
                if (LdsDataSet.Tables.Count > 0)
                {
                    // Naming the tables lets the content builder look them up by name. The result
                    // sets of the procedure have to come back in exactly this order.
                    LdsDataSet.Tables[0].TableName = "ServerDetails";
                    LdsDataSet.Tables[1].TableName = "MemberName";
                    LdsDataSet.Tables[2].TableName = "PropertyDetails";
                    LdsDataSet.Tables[3].TableName = "Relations";
                    LdsDataSet.Tables[4].TableName = "Facilities";
                    LdsDataSet.Tables[5].TableName = "OperationPh";
                    LdsDataSet.Tables[6].TableName = "OperationEmail";
                    // Each row overwrites these fields, so with several rows the last row's values
                    // remain. With no rows the fields keep whatever an earlier call on this
                    // instance left in them.
                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[1].Rows)
                    {
                        LsMemberID = Convert.ToString(LdrDataRow["member_id"]).Trim();
                        LsApplicationRef = Convert.ToString(LdrDataRow["application_ref"]).Trim();
                        LsReceipientMailID = Convert.ToString(LdrDataRow["email_id"]).Trim();
                        LsProfileType = Convert.ToString(LdrDataRow["profile_type_desc"]).Trim();
                    }

                    // The property name is needed here for the subject line; the content builder
                    // reads the same table again for the body.
                    foreach (DataRow LdrDataRow1 in LdsDataSet.Tables[2].Rows)
                    {
                        LsPropertyName = Convert.ToString(LdrDataRow1["property_name"]).Trim();
                    }

                    // The server-settings table is checked before the address, so an application
                    // without mail settings reports "110" even when it also has no address.
                    if (LdsDataSet.Tables["ServerDetails"].Rows.Count > 0)
                    {
                        // This variable carries the subject line that is passed to SendMail.
                        LsAccountSummaryXml = "";
                        if (LsReceipientMailID.Trim() != string.Empty)
                        {
                            // When the builder returns false, neither branch below sets
                            // ReturnMessage. The method then returns false with the template or
                            // data error in CatchMessage.
                            if (GenerateConfirmationMailContent(LdsDataSet, ref CatchMessage))
                            {
                                // Example: property "Lakeside", member "M001" and reference "A12"
                                // give "Membership Confirmation at Lakeside, Member ID:M001,
                                // Application Reference:A12".
                                LsAccountSummaryXml = "Membership Confirmation at " + LsPropertyName + ", Member ID:" + LsMemberID + ", Application Reference:" + LsApplicationRef;
                                // SendMail reads the body and recipient from the fields filled
                                // just above. Because a non-empty property id is passed, the logo
                                // path is used as the sender's file path.
                                if (SendMail(LdsDataSet.Tables["ServerDetails"], LsAccountSummaryXml, LsProperty_id, true, ConfigPath, LsProperty_id, LsUserID, ref ReturnMessage, ref CatchMessage))
                                {
                                    ReturnMessage = "104";//Records Saved and Mail Sent
                                    LbReturnValue = true;
                                }
                                else
                                {
                                    ReturnMessage = "105";//Email Not Sent
                                    LbReturnValue = false;
                                }
                            }
                        }
                        else
                        {
                            LbReturnValue = false;
                            ReturnMessage = "109";//E Mail not available
                        }
                    }
                    else
                    {
                        LbReturnValue = false;
                        ReturnMessage = "110";//Application is not generated
                    }
                }
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }

            finally
            {
                // Disposes the DataSet returned by ExecuteDataset, which replaced the one created
                // at the start of the method.
                LdsDataSet.Dispose();
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Fills the confirmation template from the named tables and the member fields, then stores
        /// the result in LsMailContent. It returns false only when an exception occurs, for example
        /// when the template file can't be opened or a column is missing.
        /// </summary>
        private bool GenerateConfirmationMailContent(DataSet Lds, ref string CatchMessage)
        {
            StringBuilder LsbMailContent = new StringBuilder();

            StreamReader LstrmFileReader = null;
            string LsLine = null;
            bool LbReturnValue = true;
            string LsFacilitiesString = string.Empty;
            // SetRegionalFormat is called before any formatting, so [DATE] follows the date format
            // this object is configured with.
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            try
            {
                #region "Load And Replace Mail Template"
                // A path that isn't an existing file is treated as a prefix. Example: "Templates/"
                // becomes "Templates/CONF.htm". Because the result is written back to the field, a
                // later interview or payment call on the same instance finds CONF.htm existing and
                // reads it instead of appending its own name.
                if (!File.Exists(LsMailTemplatePath))
                {
                    LsMailTemplatePath = LsMailTemplatePath + "CONF.htm";
                }

                // OpenText throws when the combined path doesn't exist either. The catch below
                // then returns false with the message.
                LstrmFileReader = File.OpenText(LsMailTemplatePath);

                // The template is read line by line, and AppendLine ends each line with
                // Environment.NewLine, whatever line endings the file uses.
                while ((LsLine = LstrmFileReader.ReadLine()) != null)
                {
                    LsbMailContent.AppendLine(LsLine);
                }
                LstrmFileReader.Close();

                // StringBuilder.Replace changes every occurrence, so a token that appears more
                // than once in the template is filled everywhere.
                LsbMailContent.Replace("[DATE]", objCommonFormats.PFDateFormat(DateTime.Today, objCommonFormats.DateFormat));

                // Replace uses up each token on the first row, so when several member rows come
                // back only the first row's names reach the body. Example: rows A then B put A's
                // name in the mail, while the caller's loop left B's member id in LsMemberID.
                foreach (DataRow LdrDataRow in Lds.Tables["MemberName"].Rows)
                {
                    LsbMailContent.Replace("[TITLE]", Convert.ToString(LdrDataRow["title"]).Trim());
                    LsbMailContent.Replace("[FIRSTNAME]", Convert.ToString(LdrDataRow["name_first"]).Trim());
                    LsbMailContent.Replace("[LASTNAME]", Convert.ToString(LdrDataRow["name_last"]).Trim());
                }

                // When the OperationPh table has no rows, [PHONE] stays in the body unchanged. The
                // same holds for [EMAIL] below.
                foreach (DataRow LdrDataRow in Lds.Tables["OperationPh"].Rows)
                {
                    LsbMailContent.Replace("[PHONE]", Convert.ToString(LdrDataRow["OperationPh"]).Trim());
                }

                foreach (DataRow LdrDataRow in Lds.Tables["OperationEmail"].Rows)
                {
                    LsbMailContent.Replace("[EMAIL]", Convert.ToString(LdrDataRow["OperationEmail"]).Trim());
                }

                foreach (DataRow LdrDataRow in Lds.Tables["PropertyDetails"].Rows)
                {
                    LsbMailContent.Replace("[PROPERTY_NAME]", Convert.ToString(LdrDataRow["property_name"]).Trim());
                }

                // An empty reference removes the whole "(Ref. No. [APPLICATION_REF])" phrase. This
                // works only if the template contains that exact text; otherwise the bare token
                // remains.
                if (LsApplicationRef.Trim() != string.Empty)
                {
                    LsbMailContent.Replace("[APPLICATION_REF]", LsApplicationRef);
                }
                else
                {
                    LsbMailContent.Replace("(Ref. No. [APPLICATION_REF])", "");
                }
                LsbMailContent.Replace("[MEMBERSHIP_ID]", LsMemberID);

                // With property rows the token becomes an HTML table of club and membership type;
                // with none it becomes "NOT APPLICABLE".
                if (Lds.Tables["PropertyDetails"].Rows.Count > 0)
                {
                    LsbMailContent.Replace("[PROPERTY_DETAILS]", GenerateConfirmationMailClubDetails(Lds.Tables["PropertyDetails"]));
                }
                else
                {
                    LsbMailContent.Replace("[PROPERTY_DETAILS]", "NOT APPLICABLE");
                }

                // The comparison is exact and case-sensitive, so any other value, including an
                // empty one, selects the nominee wording.
                if (LsProfileType == "INDIVIDUAL")
                {
                    LsbMailContent.Replace("[DEP_NOM]", "Dependent(s)");
                }
                else
                {
                    LsbMailContent.Replace("[DEP_NOM]", "Nominee(s)");
                }

                // Relation rows become a three-column HTML table of name, relation and member id.
                if (Lds.Tables["Relations"].Rows.Count > 0)
                {
                    LsbMailContent.Replace("[DEP_NOM_DETAILS]", GenerateConfirmationMailRelations(Lds.Tables["Relations"]));
                }
                else
                {
                    LsbMailContent.Replace("[DEP_NOM_DETAILS]", "NOT APPLICABLE");
                }

                // Facility names are joined in row order, and each name is preceded by a comma.
                if (Lds.Tables["Facilities"].Rows.Count > 0)
                {
                    foreach (DataRow LdrDataRow in Lds.Tables["Facilities"].Rows)
                    {
                        LsFacilitiesString = LsFacilitiesString + "," + Convert.ToString(LdrDataRow["facility_name"]).Trim();
                    }
                    LsbMailContent.Replace("[FACILITIES]", LsFacilitiesString);
                }
                else
                {
                    LsbMailContent.Replace("[FACILITIES]", "NOT APPLICABLE");
                }

                // Trim drops leading and trailing whitespace, including the newline added after
                // the last template line. The result is the body that SendMail sends.
                LsMailContent = LsbMailContent.ToString().Trim();
                #endregion
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                objCommonFormats = null;
            }
            return LbReturnValue;
        }
        #endregion

        #region "Generate Interview Mail"
        /// <summary>
        /// Works like GenerateConfirmationMail and uses the same return codes, but runs the
        /// interview procedure, expects only three tables and builds its subject from the interview
        /// date given by the caller.
        /// </summary>
        public bool GenerateInterviewMail(string ConfigPath, string interviewdate, ref string ReturnMessage, ref string CatchMessage)
        {

            bool LbReturnValue = false;
            DataSet LdsDataSet = new DataSet();
            SqlParameter[] LSqlParam = new SqlParameter[3];
            string LsInterviewString = string.Empty;

            LSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            LSqlParam[0].Value = LiProfileID;

            LSqlParam[1] = new SqlParameter("@server_name", SqlDbType.NChar, 40);
            LSqlParam[1].Value = LsChainID;

            LSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            LSqlParam[2].Value = LsProperty_id;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                // Only three tables are named here. A result with fewer tables throws during
                // renaming and is reported through CatchMessage.
                LdsDataSet = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_mail_fetchconfmailcontentforInterview", LSqlParam);
                if (LdsDataSet.Tables.Count > 0)
                {
                    LdsDataSet.Tables[0].TableName = "ServerDetails";
                    LdsDataSet.Tables[1].TableName = "MemberName";
                    LdsDataSet.Tables[2].TableName = "PropertyDetails";
                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[1].Rows)
                    {
                        LsMemberID = Convert.ToString(LdrDataRow["member_id"]).Trim();
                        LsApplicationRef = Convert.ToString(LdrDataRow["application_ref"]).Trim();
                        LsinterviewDate = Convert.ToString(LdrDataRow["application_ref"]).Trim();
                        LsReceipientMailID = Convert.ToString(LdrDataRow["email_id"]).Trim();
                        LsProfileType = Convert.ToString(LdrDataRow["profile_type_desc"]).Trim();
                    }

                    foreach (DataRow LdrDataRow1 in LdsDataSet.Tables[2].Rows)
                    {
                        LsPropertyName = Convert.ToString(LdrDataRow1["property_name"]).Trim();
                    }

                    if (LdsDataSet.Tables["ServerDetails"].Rows.Count > 0)
                    {
                        // The subject is built before the address check and uses interviewdate
                        // exactly as the caller passed it, without any date formatting.
                        LsInterviewString = "Members interview on:" + interviewdate + " at " + LsPropertyName + " for Application:" + LsApplicationRef;
                        if (LsReceipientMailID.Trim() != string.Empty)
                        {
                            // The interview date is handed to the builder, which inserts it as
                            // [INTERVIEW_DATE].
                            if (GenerateInterviewMailContent(LdsDataSet, interviewdate, ref CatchMessage))
                            {
                                if (SendMail(LdsDataSet.Tables["ServerDetails"], LsInterviewString, LsProperty_id, true, ConfigPath, LsProperty_id, LsUserID, ref ReturnMessage, ref CatchMessage))
                                {
                                    ReturnMessage = "104";//Records Saved and Mail Sent
                                    LbReturnValue = true;
                                }
                                else
                                {
                                    ReturnMessage = "105";//Email Not Sent
                                    LbReturnValue = false;
                                }
                            }
                        }
                        else
                        {
                            LbReturnValue = false;
                            ReturnMessage = "109";//E Mail not available
                        }
                    }
                    else
                    {
                        LbReturnValue = false;
                        ReturnMessage = "110";//Application is not generated
                    }

                }
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }

            finally
            {
                LdsDataSet.Dispose();
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Fills the interview template with the date, the member's names, the property name, the
        /// application reference and the interview date. No phone or e-mail tables are used here,
        /// so such tokens in this template stay as written.
        /// </summary>
        private bool GenerateInterviewMailContent(DataSet Lds, string interview_date, ref string CatchMessage)
        {
            StringBuilder LsbMailContent = new StringBuilder();

            StreamReader LstrmFileReader = null;
            string LsLine = null;
            bool LbReturnValue = true;
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            try
            {
                #region "Load And Replace Mail Template"
                if (!File.Exists(LsMailTemplatePath))
                {
                    // The same prefix rule as in the confirmation builder applies: the appended
                    // name is stored back, so it depends on the path the field holds at this
                    // point.
                    LsMailTemplatePath = LsMailTemplatePath + "INTV.htm";
                }

                LstrmFileReader = File.OpenText(LsMailTemplatePath);

                while ((LsLine = LstrmFileReader.ReadLine()) != null)
                {
                    LsbMailContent.AppendLine(LsLine);
                }
                LstrmFileReader.Close();

                LsbMailContent.Replace("[DATE]", objCommonFormats.PFDateFormat(DateTime.Today, objCommonFormats.DateFormat));

                foreach (DataRow LdrDataRow in Lds.Tables["MemberName"].Rows)
                {
                    LsbMailContent.Replace("[TITLE]", Convert.ToString(LdrDataRow["title"]).Trim());
                    LsbMailContent.Replace("[FIRSTNAME]", Convert.ToString(LdrDataRow["name_first"]).Trim());
                    LsbMailContent.Replace("[LASTNAME]", Convert.ToString(LdrDataRow["name_last"]).Trim());
                }

                foreach (DataRow LdrDataRow in Lds.Tables["PropertyDetails"].Rows)
                {
                    LsbMailContent.Replace("[PROPERTY_NAME]", Convert.ToString(LdrDataRow["property_name"]).Trim());
                }

                if (LsApplicationRef.Trim() != string.Empty)
                {
                    LsbMailContent.Replace("[APPLICATION_REF]", LsApplicationRef);
                }
                else
                {
                    LsbMailContent.Replace("(Ref. No. [APPLICATION_REF])", "");
                }
                // The caller's string is inserted verbatim, unlike [DATE], which goes through the
                // regional date format.
                LsbMailContent.Replace("[INTERVIEW_DATE]", Convert.ToString(interview_date));

                LsMailContent = LsbMailContent.ToString().Trim();
                #endregion
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                objCommonFormats = null;
            }
            return LbReturnValue;
        }
        #endregion

        #region "Generate Payment Received Mail"
        /// <summary>
        /// Sends a payment-received mail using seven positional tables. Lscurrency is a ref
        /// parameter: when the Currency table has rows it is overwritten with the stored currency
        /// and handed back to the caller; otherwise it keeps the caller's value and is used as
        /// given.
        /// </summary>
        public bool GeneratePaymentRecievedMail(string ConfigPath, string LsInvNo, string Lsamount, string Lsdate_payment, ref string Lscurrency, ref string ReturnMessage, ref string CatchMessage)
        {

            bool LbReturnValue = false;
            DataSet LdsDataSet = new DataSet();
            SqlParameter[] LSqlParam = new SqlParameter[3];

            LSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            LSqlParam[0].Value = LiProfileID;

            LSqlParam[1] = new SqlParameter("@server_name", SqlDbType.NChar, 40);
            LSqlParam[1].Value = LsChainID;

            LSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            LSqlParam[2].Value = LsProperty_id;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                LdsDataSet = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_mail_fetchconfmailcontentforPaymentreceived", LSqlParam);
                if (LdsDataSet.Tables.Count > 0)
                {
                    LdsDataSet.Tables[0].TableName = "ServerDetails";
                    LdsDataSet.Tables[1].TableName = "MemberName";
                    LdsDataSet.Tables[2].TableName = "PropertyDetails";
                    LdsDataSet.Tables[3].TableName = "Relations";
                    LdsDataSet.Tables[4].TableName = "OperationPh";
                    LdsDataSet.Tables[5].TableName = "OperationEmail";
                    LdsDataSet.Tables[6].TableName = "Currency";
                    // The same column reads as in the other fetches apply here; the last row wins,
                    // and an empty table keeps the earlier field values.
                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[1].Rows)
                    {
                        LsMemberID = Convert.ToString(LdrDataRow["member_id"]).Trim();
                        LsApplicationRef = Convert.ToString(LdrDataRow["application_ref"]).Trim();
                        LsinterviewDate = Convert.ToString(LdrDataRow["application_ref"]).Trim();
                        LsReceipientMailID = Convert.ToString(LdrDataRow["email_id"]).Trim();
                        LsProfileType = Convert.ToString(LdrDataRow["profile_type_desc"]).Trim();
                    }

                    foreach (DataRow LdrDataRow1 in LdsDataSet.Tables[2].Rows)
                    {
                        LsPropertyName = Convert.ToString(LdrDataRow1["property_name"]).Trim();
                    }

                    // With several currency rows the last one wins. The value is written straight
                    // into the caller's ref variable.
                    foreach (DataRow LdrDataRow2 in LdsDataSet.Tables[6].Rows)
                    {
                        Lscurrency = Convert.ToString(LdrDataRow2["currency"]).Trim();
                    }

                    if (LdsDataSet.Tables["ServerDetails"].Rows.Count > 0)
                    {
                        if (LsReceipientMailID.Trim() != string.Empty)
                        {
                            // The amount, payment date and currency reach the template as the
                            // caller's strings.
                            if (GeneratePaymentRecievedMailContent(LdsDataSet, LsInvNo, Lsamount, Lsdate_payment, Lscurrency, ref CatchMessage))
                            {
                                // The subject is fixed text followed by the property name read
                                // above.
                                if (SendMail(LdsDataSet.Tables["ServerDetails"], "Paymemnt Received  " + LsPropertyName, LsProperty_id, true, ConfigPath, LsProperty_id, LsUserID, ref ReturnMessage, ref CatchMessage))
                                {
                                    ReturnMessage = "104";//Records Saved and Mail Sent
                                    LbReturnValue = true;
                                }
                                else
                                {
                                    ReturnMessage = "105";//Email Not Sent
                                    LbReturnValue = false;
                                }
                            }
                        }
                        else
                        {
                            LbReturnValue = false;
                            ReturnMessage = "109";//E Mail not available
                        }
                    }
                    else
                    {
                        LbReturnValue = false;
                        ReturnMessage = "110";//Application is not generated
                    }

                }
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }

            finally
            {
                LdsDataSet.Dispose();
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Public builder for the payment template. It needs a DataSet whose tables are already
        /// named MemberName, OperationPh, OperationEmail and PropertyDetails, as
        /// GeneratePaymentRecievedMail names them. The amount, date and currency are inserted
        /// without any formatting.
        /// </summary>
        public bool GeneratePaymentRecievedMailContent(DataSet Lds, string LsInvNo, string Lsamount, string Lsdate_payment, string Lscurrency, ref string CatchMessage)
        {
            StringBuilder LsbMailContent = new StringBuilder();

            StreamReader LstrmFileReader = null;
            string LsLine = null;
            bool LbReturnValue = true;
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            try
            {
                #region "Load And Replace Mail Template"
                if (!File.Exists(LsMailTemplatePath))
                {
                    // The file name is appended only when the current path isn't an existing file,
                    // and the combined path is stored back into the field.
                    LsMailTemplatePath = LsMailTemplatePath + "PMTRECV.htm";
                }

                LstrmFileReader = File.OpenText(LsMailTemplatePath);

                while ((LsLine = LstrmFileReader.ReadLine()) != null)
                {
                    LsbMailContent.AppendLine(LsLine);
                }
                LstrmFileReader.Close();

                LsbMailContent.Replace("[DATE]", objCommonFormats.PFDateFormat(DateTime.Today, objCommonFormats.DateFormat));

                foreach (DataRow LdrDataRow in Lds.Tables["MemberName"].Rows)
                {
                    LsbMailContent.Replace("[TITLE]", Convert.ToString(LdrDataRow["title"]).Trim());
                    LsbMailContent.Replace("[FIRSTNAME]", Convert.ToString(LdrDataRow["name_first"]).Trim());
                    LsbMailContent.Replace("[LASTNAME]", Convert.ToString(LdrDataRow["name_last"]).Trim());
                }

                foreach (DataRow LdrDataRow in Lds.Tables["OperationPh"].Rows)
                {
                    LsbMailContent.Replace("[PHONE]", Convert.ToString(LdrDataRow["OperationPh"]).Trim());
                }

                foreach (DataRow LdrDataRow in Lds.Tables["OperationEmail"].Rows)
                {
                    LsbMailContent.Replace("[EMAIL]", Convert.ToString(LdrDataRow["OperationEmail"]).Trim());
                }

                foreach (DataRow LdrDataRow in Lds.Tables["PropertyDetails"].Rows)
                {
                    LsbMailContent.Replace("[PROPERTY_NAME]", Convert.ToString(LdrDataRow["property_name"]).Trim());
                }

                // LsMemberID comes from the field set by the calling method. When this builder is
                // called directly, the field holds whatever an earlier call left in it.
                LsbMailContent.Replace("[MEMBERSHIP_ID]", LsMemberID);

                LsbMailContent.Replace("[MEMBERSHIP_ID]", LsMemberID);
                LsbMailContent.Replace("[AMOUNT]", Lsamount);
                LsbMailContent.Replace("[PAYMENT_DATE]", Lsdate_payment);
                LsbMailContent.Replace("[CURRENCY]", Lscurrency);

                // Reuses the club-details table helper from the confirmation mail. With no
                // property rows it writes "NOT APPLICABLE".
                if (Lds.Tables["PropertyDetails"].Rows.Count > 0)
                {
                    LsbMailContent.Replace("[PROPERTY_DETAILS]", GenerateConfirmationMailClubDetails(Lds.Tables["PropertyDetails"]));
                }
                else
                {
                    LsbMailContent.Replace("[PROPERTY_DETAILS]", "NOT APPLICABLE");
                }

                LsMailContent = LsbMailContent.ToString().Trim();
                #endregion
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                objCommonFormats = null;
            }
            return LbReturnValue;
        }
        #endregion

        /// <summary>
        /// Builds a two-column HTML table of property name and membership type. Every row except
        /// the last gets a bottom border. Example: three rows give borders under rows 1 and 2 only,
        /// so the table ends without a trailing rule.
        /// </summary>
        private string GenerateConfirmationMailClubDetails(DataTable Ldtbl)
        {
            StringBuilder LstrBuild = new StringBuilder();
            int LiRecordNo = 0;

            LstrBuild.Append("<table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\">");
            foreach (DataRow LdrRow in Ldtbl.Rows)
            {
                LiRecordNo = LiRecordNo + 1;
                LstrBuild.Append("<tr>");
                // LiRecordNo counts from 1, so it equals Rows.Count only on the final row.
                if (LiRecordNo == Ldtbl.Rows.Count)
                {
                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-left:2px;border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["property_name"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:550px;line-height: 17px;padding-left:2px;\"  align=\"left\">" + Convert.ToString(LdrRow["membership_type_desc"]).Trim() + "</td>");
                }
                else
                {
                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc; border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["property_name"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:550px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc;\"  align=\"left\">" + Convert.ToString(LdrRow["membership_type_desc"]).Trim() + "</td>");
                }
                LstrBuild.Append("</tr>");
            }
            LstrBuild.Append("</table>");
            return LstrBuild.ToString();
        }

        /// <summary>
        /// Builds a three-column HTML table of name, relation type and member id. As in the club
        /// table, the last row is drawn without a bottom border.
        /// </summary>
        private string GenerateConfirmationMailRelations(DataTable Ldtbl)
        {
            StringBuilder LstrBuild = new StringBuilder();
            int LiRecordNo = 0;
            LstrBuild.Append("<table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\">");
            foreach (DataRow LdrRow in Ldtbl.Rows)
            {
                LiRecordNo = LiRecordNo + 1;
                LstrBuild.Append("<tr>");
                if (LiRecordNo == Ldtbl.Rows.Count)
                {
                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-left:2px;border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["name"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:150px;line-height: 17px;padding-left:2px;border-right: groove 1px #ccc;\"  align=\"left\">" + Convert.ToString(LdrRow["relation_type_desc"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:400px;line-height: 17px;padding-left:2px;\"  align=\"left\">" + Convert.ToString(LdrRow["member_id"]).Trim() + "</td>");
                }
                else
                {
                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc; border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["name"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:150px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc;border-right: groove 1px #ccc;\"  align=\"left\">" + Convert.ToString(LdrRow["relation_type_desc"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:400px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc;\"  align=\"left\">" + Convert.ToString(LdrRow["member_id"]).Trim() + "</td>");
                }
                LstrBuild.Append("</tr>");
            }
            LstrBuild.Append("</table>");
            return LstrBuild.ToString();
        }

        /// <summary>
        /// Builds a seven-column facility table. Before the first row and whenever property_id
        /// differs from the previous row, it inserts a shaded "For Club" header row, so rows need
        /// to be ordered by property for each club to get a single header.
        /// </summary>
        private string GenerateConfirmationFacilities(DataTable Ldtbl)
        {
            StringBuilder LstrBuild = new StringBuilder();
            int LiRecordNo = 0;
            string LsPropertyID = string.Empty;
            string LsSavePropertyID = string.Empty;

            LstrBuild.Append("<table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\">");
            foreach (DataRow LdrRow in Ldtbl.Rows)
            {
                LiRecordNo = LiRecordNo + 1;

                LsSavePropertyID = Convert.ToString(LdrRow["property_id"]).Trim();

                // LsPropertyID starts empty, so the first row gets a header unless its own
                // property_id is empty.
                if (LsSavePropertyID != LsPropertyID)
                {
                    LsPropertyID = LsSavePropertyID;
                    LstrBuild.Append("<tr>");
                    // The colspan of 7 matches the seven cells each facility row contains.
                    LstrBuild.Append("<td colspan=\"7\" style=\"background-color: #eee;font-weight:bold;line-height:20px;\"><i>For Club : " + Convert.ToString(LdrRow["property_name"]).Trim() + "</i></td>");
                    LstrBuild.Append("</tr>");
                }

                LstrBuild.Append("<tr>");
                // As in the other table helpers, only the final row drops the bottom border.
                if (LiRecordNo == Ldtbl.Rows.Count)
                {
                    LstrBuild.Append("<td style=\"width:200px;line-height:17px;padding-left:2px;border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["facility_rate_desc"]).Trim() + "</td>");

                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["member_available"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["member_chargeable"]).Trim() + "</td>");

                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["dpdt_available"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["dpdt_chargeable"]).Trim() + "</td>");

                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["guest_available"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;\"  align=\"center\">" + Convert.ToString(LdrRow["guest_chargeable"]).Trim() + "</td>");
                }
                else
                {
                    LstrBuild.Append("<td style=\"width:200px;line-height:17px;padding-left:2px;border-bottom: groove 1px #ccc; border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["facility_rate_desc"]).Trim() + "</td>");

                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-bottom: groove 1px #ccc;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["member_available"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-bottom: groove 1px #ccc;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["member_chargeable"]).Trim() + "</td>");

                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-bottom: groove 1px #ccc;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["dpdt_available"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-bottom: groove 1px #ccc;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["dpdt_chargeable"]).Trim() + "</td>");

                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-bottom: groove 1px #ccc;border-right: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["guest_available"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:100px;line-height:17px;border-bottom: groove 1px #ccc;\"  align=\"center\">" + Convert.ToString(LdrRow["guest_chargeable"]).Trim() + "</td>");
                }
                LstrBuild.Append("</tr>");
            }
            LstrBuild.Append("</table>");
            return LstrBuild.ToString();
        }

        /// <summary>
        /// Builds a two-column table of account description and discount value, grouped under "For
        /// Club" headers in the same way as the facility table. The header's colspan of 2 matches
        /// the two cells.
        /// </summary>
        private string GenerateConfirmationDiscount(DataTable Ldtbl)
        {
            StringBuilder LstrBuild = new StringBuilder();
            int LiRecordNo = 0;
            string LsPropertyID = string.Empty;
            string LsSavePropertyID = string.Empty;

            LstrBuild.Append("<table cellpadding=\"0\" cellspacing=\"0\"  width=\"100%\">");
            foreach (DataRow LdrRow in Ldtbl.Rows)
            {
                LiRecordNo = LiRecordNo + 1;

                LsSavePropertyID = Convert.ToString(LdrRow["property_id"]).Trim();

                if (LsSavePropertyID != LsPropertyID)
                {
                    LsPropertyID = LsSavePropertyID;
                    LstrBuild.Append("<tr>");
                    LstrBuild.Append("<td colspan=\"2\" style=\"background-color: #eee;font-weight:bold;line-height:20px;\"><i>For Club : " + Convert.ToString(LdrRow["property_name"]).Trim() + "</i></td>");
                    LstrBuild.Append("</tr>");
                }

                LstrBuild.Append("<tr>");
                if (LiRecordNo == Ldtbl.Rows.Count)
                {
                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-left:2px;border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["account_desc"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:550px;line-height: 17px;padding-left:2px;\"  align=\"left\">" + Convert.ToString(LdrRow["discount_val"]).Trim() + "</td>");
                }
                else
                {
                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc; border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["account_desc"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:550px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc;\"  align=\"left\">" + Convert.ToString(LdrRow["discount_val"]).Trim() + "</td>");
                }
                LstrBuild.Append("</tr>");
            }
            LstrBuild.Append("</table>");
            return LstrBuild.ToString();
        }

        #region "Generate Rejection/Cancel Mail"
        /// <summary>
        /// Sends the member-facing rejection or cancellation mail from eight positional tables. It
        /// returns "432" on success and uses the same "105", "109" and "110" codes as the other
        /// mails.
        /// </summary>
        public bool GenerateRejectionCancelMail(string ConfigPath, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturnValue = false;
            DataSet LdsDataSet = new DataSet();

            SqlParameter[] LSqlParam = new SqlParameter[3];

            LSqlParam[0] = new SqlParameter("@profile_id", SqlDbType.Int);
            LSqlParam[0].Value = LiProfileID;

            LSqlParam[1] = new SqlParameter("@server_name", SqlDbType.NChar, 40);
            LSqlParam[1].Value = LsChainID;

            LSqlParam[2] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
            LSqlParam[2].Value = LsProperty_id;
            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                LdsDataSet = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_mail_fetchrejectionmailcontent", LSqlParam);
                if (LdsDataSet.Tables.Count > 0)
                {
                    LdsDataSet.Tables[0].TableName = "ServerDetails";
                    LdsDataSet.Tables[1].TableName = "MemberName";
                    LdsDataSet.Tables[2].TableName = "FeesDetails";
                    LdsDataSet.Tables[3].TableName = "Totals";
                    LdsDataSet.Tables[4].TableName = "AccountantName";
                    LdsDataSet.Tables[5].TableName = "AccountEmail";
                    LdsDataSet.Tables[6].TableName = "RejectionReason";
                    LdsDataSet.Tables[7].TableName = "PropertyName";

                    // Unlike the other fetches, this loop doesn't read member_id, so LsMemberID
                    // keeps its earlier value.
                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[1].Rows)
                    {
                        LsApplicationRef = Convert.ToString(LdrDataRow["application_ref"]).Trim();
                        LsReceipientMailID = Convert.ToString(LdrDataRow["email_id"]).Trim();
                        LsProfileType = Convert.ToString(LdrDataRow["profile_type_desc"]).Trim();
                    }

                    // The property name for the subject comes from the eighth table.
                    foreach (DataRow LdrDataRow1 in LdsDataSet.Tables[7].Rows)
                    {
                        LsPropertyName = Convert.ToString(LdrDataRow1["property_name"]).Trim();
                    }

                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[3].Rows)
                    {
                        LdblTotal = Convert.ToDouble(LdrDataRow["Total"]);
                        LsFx_Code = Convert.ToString(LdrDataRow["fx_code"]).Trim();
                    }

                    // The accountant name and address are both taken from the control_value_char
                    // column of their own one-row tables.
                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[4].Rows)
                    {
                        LsAccountantName = Convert.ToString(LdrDataRow["control_value_char"]).Trim();
                    }

                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[5].Rows)
                    {
                        LsAccountantEmail = Convert.ToString(LdrDataRow["control_value_char"]).Trim();
                    }

                    foreach (DataRow LdrDataRow in LdsDataSet.Tables[6].Rows)
                    {
                        LsRejectionReason = Convert.ToString(LdrDataRow["remarks"]).Trim();
                    }

                    if (LdsDataSet.Tables["ServerDetails"].Rows.Count > 0)
                    {
                        if (LsReceipientMailID.Trim() != string.Empty)
                        {
                            // GenerateCancellationContent builds the member-facing body from the
                            // REJT template.
                            if (GenerateCancellationContent(LdsDataSet, ref CatchMessage))
                            {
                                // Example subject: property "Lakeside" and reference "A12" give
                                // "Membership Application of  Lakeside!! (Ref:A12)".
                                if (SendMail(LdsDataSet.Tables["ServerDetails"], "Membership Application of  " + LsPropertyName + "!! (Ref:" + LsApplicationRef + ")", LsProperty_id, true, ConfigPath, LsProperty_id, LsUserID, ref ReturnMessage, ref CatchMessage))
                                {
                                    ReturnMessage = "432";//Records Saved and Email Sent
                                    LbReturnValue = true;
                                }
                                else
                                {
                                    ReturnMessage = "105";//Email Not Sent
                                    LbReturnValue = false;
                                }
                            }
                        }
                        else
                        {
                            LbReturnValue = false;
                            ReturnMessage = "109";//E Mail not available
                        }
                    }
                    else
                    {
                        LbReturnValue = false;
                        ReturnMessage = "110";//Application is not generated
                    }
                }

            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }

            finally
            {
                LdsDataSet.Dispose();
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Fills the member rejection template with the date, the member's names and the property
        /// name only. The reason and refund values are not placed in this body.
        /// </summary>
        private bool GenerateCancellationContent(DataSet Lds, ref string CatchMessage)
        {
            StringBuilder LsbMailContent = new StringBuilder();

            StreamReader LstrmFileReader = null;
            string LsLine = null;
            bool LbReturnValue = true;
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            try
            {
                #region "Load And Replace Mail Template For Member"
                if (!File.Exists(LsMailTemplatePath))
                {
                    LsMailTemplatePath = LsMailTemplatePath + "REJT.htm";
                }

                LstrmFileReader = File.OpenText(LsMailTemplatePath);

                while ((LsLine = LstrmFileReader.ReadLine()) != null)
                {
                    LsbMailContent.AppendLine(LsLine);
                }
                LstrmFileReader.Close();

                LsbMailContent.Replace("[DATE]", objCommonFormats.PFDateFormat(DateTime.Today, objCommonFormats.DateFormat));

                foreach (DataRow LdrDataRow in Lds.Tables["MemberName"].Rows)
                {
                    LsbMailContent.Replace("[TITLE]", Convert.ToString(LdrDataRow["title"]).Trim());
                    LsbMailContent.Replace("[FIRSTNAME]", Convert.ToString(LdrDataRow["name_first"]).Trim());
                    LsbMailContent.Replace("[LASTNAME]", Convert.ToString(LdrDataRow["name_last"]).Trim());
                }
                foreach (DataRow LdrDataRow in Lds.Tables["PropertyName"].Rows)
                {
                    LsbMailContent.Replace("[PROPERTY_NAME]", Convert.ToString(LdrDataRow["property_name"]).Trim());
                }
                LsMailContent = LsbMailContent.ToString().Trim();
                #endregion
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                objCommonFormats = null;
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Fills the accountant rejection template from fields that GenerateRejectionCancelMail
        /// sets: the accountant name, the rejection reason, the refund total and the currency code.
        /// Those fields hold meaningful values only after that fetch has run.
        /// </summary>
        private bool GenerateCancellationContentAccountant(DataSet Lds, ref string CatchMessage)
        {
            StringBuilder LsbMailContent = new StringBuilder();

            StreamReader LstrmFileReader = null;
            string LsLine = null;
            bool LbReturnValue = true;
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            try
            {
                #region "Load And Replace Mail Template For Accountant"
                if (!File.Exists(LsMailTemplatePath))
                {
                    LsMailTemplatePath = LsMailTemplatePath + "REJA.htm";
                }

                LstrmFileReader = File.OpenText(LsMailTemplatePath);

                while ((LsLine = LstrmFileReader.ReadLine()) != null)
                {
                    LsbMailContent.AppendLine(LsLine);
                }
                LstrmFileReader.Close();

                LsbMailContent.Replace("[DATE]", objCommonFormats.PFDateFormat(DateTime.Today, objCommonFormats.DateFormat));

                // [ACCOUNTANT_NAME] is filled only when the application reference is non-empty.
                // Otherwise the token stays in the body.
                if (LsApplicationRef.Trim() != string.Empty)
                {
                    LsbMailContent.Replace("[ACCOUNTANT_NAME]", LsAccountantName);
                }

                if (LsApplicationRef.Trim() != string.Empty)
                {
                    LsbMailContent.Replace("[APPLICATION_REF]", LsApplicationRef);
                }
                else
                {
                    LsbMailContent.Replace("(Ref. No. [APPLICATION_REF])", "");
                }

                LsbMailContent.Replace("[REJECTION_REASON]", LsRejectionReason);

                // Fee rows become a table of description and paid amount; with none the token
                // becomes "NOT APPLICABLE".
                if (Lds.Tables["FeesDetails"].Rows.Count > 0)
                {
                    LsbMailContent.Replace("[REFUND_DETAILS]", GenerateRefundFeesDetails(Lds.Tables["FeesDetails"]));
                }
                else
                {
                    LsbMailContent.Replace("[REFUND_DETAILS]", "NOT APPLICABLE");
                }

                // With Totals rows the stored total is formatted with DecimalDigit; with none a
                // zero is formatted the same way. [FX_CODE] is filled in both cases, possibly with
                // an empty string.
                if (Lds.Tables["Totals"].Rows.Count > 0)
                {
                    LsbMailContent.Replace("[TOTAL_REFUND]", objCommonFormats.PFNumeric(LdblTotal, objCommonFormats.DecimalDigit));
                    LsbMailContent.Replace("[FX_CODE]", LsFx_Code);
                }
                else
                {
                    LsbMailContent.Replace("[TOTAL_REFUND]", objCommonFormats.PFNumeric(0, objCommonFormats.DecimalDigit));
                    LsbMailContent.Replace("[FX_CODE]", LsFx_Code);
                }

                LsMailContent = LsbMailContent.ToString().Trim();
                #endregion
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                objCommonFormats = null;
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Builds a two-column table of fee description and right-aligned paid amount, with numbers
        /// formatted through PFNumeric at the configured decimal digits. As in the other helpers,
        /// the last row has no bottom border.
        /// </summary>
        private string GenerateRefundFeesDetails(DataTable Ldtbl)
        {
            StringBuilder LstrBuild = new StringBuilder();
            int LiRecordNo = 0;
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            LstrBuild.Append("<table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\">");
            foreach (DataRow LdrRow in Ldtbl.Rows)
            {
                LiRecordNo = LiRecordNo + 1;
                LstrBuild.Append("<tr>");
                if (LiRecordNo == Ldtbl.Rows.Count)
                {
                    LstrBuild.Append("<td style=\"width:550px;line-height: 17px;padding-left:2px;border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["fee_desc"]).Trim() + "</td>");

                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-right:2px;\"  align=\"right\">" + objCommonFormats.PFNumeric(LdrRow["paid"], objCommonFormats.DecimalDigit) + "</td>");
                }
                else
                {
                    LstrBuild.Append("<td style=\"width:550px;line-height: 17px;padding-left:2px;border-bottom: groove 1px #ccc; border-right: groove 1px #ccc;\" align=\"left\">" + Convert.ToString(LdrRow["fee_desc"]).Trim() + "</td>");
                    LstrBuild.Append("<td style=\"width:250px;line-height: 17px;padding-right:2px;border-bottom: groove 1px #ccc;\"  align=\"right\">" + objCommonFormats.PFNumeric(LdrRow["paid"], objCommonFormats.DecimalDigit) + "</td>");
                }
                LstrBuild.Append("</tr>");
            }
            LstrBuild.Append("</table>");
            objCommonFormats = null;
            return LstrBuild.ToString();
        }
        #endregion

        #region "Generate Invoice Mail"
        /// <summary>
        /// Validates the invoice list, turns it into XML, fetches member, bill header and bill
        /// detail tables, and builds one body per member. When exactly one member comes back the
        /// mail is sent directly and "132" is returned. With several members each body is written
        /// to the e-mail log instead, and the return value reflects the last save attempted.
        /// </summary>
        public bool GenerateInvoiceMail(string ConfigPath, string PropertyID, InvoiceList[] ArgsObj, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturnValue = false;
            DataSet LdsDataSet = new DataSet();

            SqlParameter[] LSqlParam = new SqlParameter[2];

            // These locals hide the fields of the same name, so member and property values read in
            // the loop don't reach those fields. LsReceipientMailID has no local copy, so it does
            // update the field that SendMail reads.
            string LsMemberID = string.Empty;
            string LsMemberName = string.Empty;
            string LsPropertyID = string.Empty;
            string LsPropertyName = string.Empty;
            string LsEmailSubject = string.Empty;

            DataView LdvMemberDtls;
            DataView LdvBillHdr;
            DataView LdvBillDtls;

            StringBuilder LstMemBlankEmail = new StringBuilder();

            try
            {
                // An empty list stops here with "188" in ReturnMessage and no database call.
                if (ValidateInvoiceList(ArgsObj, ref ReturnMessage))
                {
                    // When the XML can't be built, the method returns false with the error in
                    // CatchMessage.
                    if (GenerateInvoiceXML(ArgsObj, ref CatchMessage))
                    {
                        // The list goes to the procedure as XML text, and the property id is the
                        // PropertyID argument rather than the PROPERTY_ID property.
                        LSqlParam[0] = new SqlParameter("@xml_invoice_no", SqlDbType.NText);
                        LSqlParam[0].Value = LsInvXML;

                        LSqlParam[1] = new SqlParameter("@property_id", SqlDbType.NChar, 5);
                        LSqlParam[1].Value = PropertyID;

                        if (CoreCommon.CONNECTION_STRING == string.Empty)
                        {
                            CoreCommon.GetConnectionString(ConfigPath);
                        }

                        LdsDataSet = DataHelper.ExecuteDataset(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_mail_fetchinvoicemailcontent", LSqlParam);
                        if (LdsDataSet.Tables.Count > 0)
                        {
                            LdsDataSet.Tables[0].TableName = "ServerDetails";
                            LdsDataSet.Tables[1].TableName = "MemberDetails";
                            LdsDataSet.Tables[2].TableName = "BillHdr";
                            LdsDataSet.Tables[3].TableName = "BillDtls";

                            // Each member row is handled on its own: its three views are filtered
                            // to that member, and its body is built before it is sent or saved.
                            foreach (DataRow LdrRow in LdsDataSet.Tables["MemberDetails"].Rows)
                            {
                                LsMemberID = Convert.ToString(LdrRow["member_id"]).Trim();
                                LsMemberName = Convert.ToString(LdrRow["name"]).Trim();
                                LsPropertyID = Convert.ToString(LdrRow["property_id"]).Trim();
                                LsPropertyName = Convert.ToString(LdrRow["property_name"]).Trim();
                                LsReceipientMailID = Convert.ToString(LdrRow["email_id"]).Trim();

                                LdvMemberDtls = new DataView(LdsDataSet.Tables["MemberDetails"]);
                                LdvBillHdr = new DataView(LdsDataSet.Tables["BillHdr"]);
                                LdvBillDtls = new DataView(LdsDataSet.Tables["BillDtls"]);


                                // Example: member "M1" gives the filter member_id='M1'. ToTable
                                // then copies only that member's rows, so the builder sees a
                                // single member's data.
                                LdvMemberDtls.RowFilter = "member_id='" + LsMemberID + "'";
                                LdvBillHdr.RowFilter = "member_id='" + LsMemberID + "'";
                                LdvBillDtls.RowFilter = "member_id='" + LsMemberID + "'";

                                // When a member's body can't be built, that member is skipped
                                // without a ReturnMessage and the loop moves on; CatchMessage
                                // keeps the last error.
                                if (GenerateInvoiceContent(LsPropertyID, LdvMemberDtls.ToTable(), LdvBillHdr.ToTable(), LdvBillDtls.ToTable(), ref CatchMessage))
                                {
                                    // A single member row means a direct send. Any other count
                                    // takes the logging path below.
                                    if (LdsDataSet.Tables["MemberDetails"].Rows.Count == 1)
                                    {
                                        if (LsReceipientMailID.Trim() != string.Empty)
                                        {
                                            if (LdsDataSet.Tables["ServerDetails"].Rows.Count > 0)
                                            {
                                                // The member row's property id is passed as the
                                                // property id, which decides whether the logo path
                                                // is used.
                                                if (SendMail(LdsDataSet.Tables["ServerDetails"], "Your Bill For Club " + LsPropertyName, LsPropertyID, true, ConfigPath, LsProperty_id, LsUserID, ref ReturnMessage, ref CatchMessage))
                                                {
                                                    ReturnMessage = "132";//Records Saved and Mail Sent
                                                    LbReturnValue = true;
                                                }
                                                else
                                                {
                                                    ReturnMessage = "105";//Email Not Sent
                                                    LbReturnValue = false;
                                                }
                                            }
                                            else
                                            {
                                                LbReturnValue = false;
                                                ReturnMessage = "110";//Application is not generated
                                            }
                                        }
                                        else
                                        {
                                            LbReturnValue = false;
                                            ReturnMessage = "109";//E Mail not available
                                        }
                                    }
                                    else
                                    {
                                        if (LsReceipientMailID.Trim() != string.Empty)
                                        {
                                            LsEmailSubject = "Your Bill For Club " + LsPropertyName;
                                            // Stores the recipient, subject and the body just
                                            // built through the e-mail log procedure, with mail
                                            // type "INV", instead of sending it now.
                                            LbReturnValue = SaveInvoiceMail(ConfigPath, LsPropertyID, LsReceipientMailID, LsEmailSubject, "INV", ref ReturnMessage, ref CatchMessage);
                                            if (!LbReturnValue)
                                            {
                                                // The first failed save ends the loop. Members
                                                // already saved stay saved, and the remaining ones
                                                // are not processed.
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // Members without an address are collected as "Name
                                            // [ID]" lines, and the list is exposed through
                                            // MEMBER_WITH_BLANK_EMAIL_ID.
                                            LstMemBlankEmail.AppendLine(LsMemberName + " [" + LsMemberID + "]");
                                            LsMemEmailBlank = LstMemBlankEmail.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }

            finally
            {
                LdsDataSet.Dispose();
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Fills the bill template for one member: address and header tokens, an itemised block for
        /// the member's own charges, one block per dependent, and a grand total. The result is
        /// stored in LsMailContent.
        /// </summary>
        private bool GenerateInvoiceContent(string LsPropertyID, DataTable LdtblMemberDtls, DataTable LdtblBillHdr, DataTable LdtblBillDtls, ref string CatchMessage)
        {
            bool LbReturnValue = true;

            StringBuilder LsbInvoiceContent = new StringBuilder();
            StringBuilder LsbBillDtlsFirst = new StringBuilder();
            StringBuilder LsbBillDtlsSecond = new StringBuilder();

            DataView LdvBillDtlsFirst;
            DataView LdvBillDtlsSecond;
            DataView Ldv;

            double LdblBillAmount = 0;
            double LdblFirstBillAmountTotal = 0;
            double LdblSecondBillAmountTotal = 0;
            double LdblTotalBillAmount = 0;

            string LsTemp = string.Empty;
            int LiSecondRowCount = 0;
            int LiIndex = 0;

            StreamReader LstrmFileReader = null;
            string LsLine = null;
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            try
            {
                #region "Load And Replace Mail Template"
                if (!File.Exists(LsMailTemplatePath))
                {
                    LsMailTemplatePath = LsMailTemplatePath + "Bill.htm";
                }

                LstrmFileReader = File.OpenText(LsMailTemplatePath);

                while ((LsLine = LstrmFileReader.ReadLine()) != null)
                {
                    LsbInvoiceContent.AppendLine(LsLine);
                }
                LstrmFileReader.Close();
                LsMailTemplatePath1 = string.Empty;

                foreach (DataRow LdrDataRow in LdtblMemberDtls.Rows)
                {
                    LsbInvoiceContent.Replace("[MEMBER_ID]", Convert.ToString(LdrDataRow["member_id"]).Trim());
                    LsbInvoiceContent.Replace("[MEMBER_NAME]", Convert.ToString(LdrDataRow["name"]).Trim());
                    LsbInvoiceContent.Replace("[ADDRESS1]", Convert.ToString(LdrDataRow["address1"]).Trim());
                    LsbInvoiceContent.Replace("[ADDRESS2]", Convert.ToString(LdrDataRow["address2"]).Trim());
                    LsbInvoiceContent.Replace("[ADDRESS3]", Convert.ToString(LdrDataRow["address3"]).Trim());
                    // City and state are replaced as one token, "[CITY],[STATE]", so the template
                    // has to contain that exact text, comma included.
                    LsbInvoiceContent.Replace("[CITY],[STATE]", (Convert.ToString(LdrDataRow["city"]).Trim()) + "," + (Convert.ToString(LdrDataRow["state"]).Trim()));
                    LsbInvoiceContent.Replace("[COUNTRY]", Convert.ToString(LdrDataRow["country"]).Trim());
                    LsbInvoiceContent.Replace("[ZIP]", Convert.ToString(LdrDataRow["zip"]).Trim());
                }

                // Replace uses up each token, so with several header rows only the first row's
                // date, number and period appear.
                foreach (DataRow LdrDataRow in LdtblBillHdr.Rows)
                {
                    LsbInvoiceContent.Replace("[BILL_DATE]", Convert.ToString(LdrDataRow["invoice_date"]).Trim());
                    LsbInvoiceContent.Replace("[BILL_NO]", Convert.ToString(LdrDataRow["invoice_no"]).Trim());
                    LsbInvoiceContent.Replace("[BILL_PERIOD]", Convert.ToString(LdrDataRow["billing_period"]).Trim());
                }

                LdvBillDtlsFirst = new DataView(LdtblBillDtls);
                LdvBillDtlsSecond = new DataView(LdtblBillDtls);

                // Rows with an empty dependent_id are the member's own charges. Rows with any
                // other value belong to dependents and are grouped below.
                LdvBillDtlsFirst.RowFilter = "dependent_id=''";
                LdvBillDtlsSecond.RowFilter = "dependent_id<>''";

                if (LdvBillDtlsFirst.ToTable().Rows.Count > 0)
                {
                    LsbBillDtlsFirst.Append("<table cellspacing=\"2\" cellpadding=\"0\" border=\"0\" width=\"100%\" border=\"none\">");
                    foreach (DataRow LdrDataRow in LdvBillDtlsFirst.ToTable().Rows)
                    {
                        LiIndex++;

                        // LiIndex starts at 0, so the member's name header is written once, above
                        // the first charge.
                        if (LiIndex == 1)
                        {
                            LsbBillDtlsFirst.Append("<tr><td colspan=\"4\" style=\"font-weight:bold;\">" + Convert.ToString(LdrDataRow["member_name"]).Trim() + "</td></tr>");
                        }

                        LsbBillDtlsFirst.Append("<tr>");
                        LsbBillDtlsFirst.Append("<td style=\"width:15%;padding-left:2px;line-height:20px;\" align=\"left\">" + objCommonFormats.PFDateFormat(LdrDataRow["trans_date"], objCommonFormats.DateFormat) + "</td>");
                        LsbBillDtlsFirst.Append("<td style=\"width:45%;padding-left:2px;line-height:20px;\" align=\"left\">" + Convert.ToString(LdrDataRow["charge_desc"]).Trim() + "</td>");
                        LsbBillDtlsFirst.Append("<td style=\"width:15%;padding-left:2px;font-weight:bold;line-height:20px;\" align=\"left\">" + Convert.ToString(LdrDataRow["reference"]).Trim() + "</td>");
                        LsbBillDtlsFirst.Append("<td style=\"width:25%;padding-right:2px;font-weight:bold;line-height:20px;\" align=\"right\">" + objCommonFormats.PFNumeric(LdrDataRow["amount"], objCommonFormats.DecimalDigit) + "</td>");
                        LsbBillDtlsFirst.Append("</tr>");

                        // The subtotal adds the raw amounts, while each cell shows its amount
                        // formatted through PFNumeric.
                        LdblBillAmount = Convert.ToDouble(LdrDataRow["amount"]);
                        LdblFirstBillAmountTotal = LdblFirstBillAmountTotal + LdblBillAmount;
                    }

                    LsbBillDtlsFirst.Append("<tr>");
                    LsbBillDtlsFirst.Append("<td colspan=\"3\" style=\"background-color:#eee;padding-right:2px;font-weight:bold;line-height:20px;\" align=\"right\">Total :</td>");
                    LsbBillDtlsFirst.Append("<td style=\"background-color:#eee;padding-right:2px;font-weight:bold;line-height:20px;border-top:solid 1px #333;border-bottom:solid 1px #333;\" align=\"right\">" + objCommonFormats.PFNumeric(LdblFirstBillAmountTotal, objCommonFormats.DecimalDigit) + "</td>");
                    LsbBillDtlsFirst.Append("</tr>");
                    LsbBillDtlsFirst.Append("</table>");
                }
                LdvBillDtlsFirst.Dispose();

                // Dependent rows are walked in groups. Example: rows D1, D1, D2 give index 0
                // (group D1, 2 rows), then index 2 (group D2, 1 row), then index 3, which ends the
                // loop. A group's rows need to be adjacent for each dependent to be listed once.
                if (LdvBillDtlsSecond.ToTable().Rows.Count > 0)
                {
                    int LiRowIndex = 0;
                    while (LiRowIndex < LdvBillDtlsSecond.ToTable().Rows.Count)
                    {
                        LsTemp = Convert.ToString(LdvBillDtlsSecond.ToTable().Rows[LiRowIndex]["dependent_id"]);
                        // Ldv narrows a fresh copy of the dependent rows down to the one dependent
                        // found at the current index.
                        Ldv = new DataView(LdvBillDtlsSecond.ToTable());
                        Ldv.RowFilter = "dependent_id='" + LsTemp + "'";
                        LiSecondRowCount = Ldv.ToTable().Rows.Count;

                        // The index is reset so that each dependent's block opens with its own
                        // "name [id]" header.
                        LiIndex = 0;

                        LsbBillDtlsSecond.Append("<table cellspacing=\"2\" cellpadding=\"0\" border=\"0\" width=\"100%\" border=\"none\">");
                        LsbBillDtlsSecond.Append("<tr><td colspan=\"4\" style=\"line-height:20px;\">&nbsp;</td></tr>");
                        foreach (DataRow LdrDataRow in Ldv.ToTable().Rows)
                        {
                            LiIndex++;

                            if (LiIndex == 1)
                            {
                                LsbBillDtlsSecond.Append("<tr><td colspan=\"4\" style=\"font-weight:bold;\">" + Convert.ToString(LdrDataRow["dependent_name"]).Trim() + " [" + Convert.ToString(LdrDataRow["dependent_id"]).Trim() + "]</td></tr>");
                            }

                            LsbBillDtlsSecond.Append("<tr>");
                            LsbBillDtlsSecond.Append("<td style=\"width:15%;padding-left:2px;line-height:20px;\" align=\"left\">" + objCommonFormats.PFDateFormat(LdrDataRow["trans_date"], objCommonFormats.DateFormat) + "</td>");
                            LsbBillDtlsSecond.Append("<td style=\"width:45%;padding-left:2px;line-height:20px;\" align=\"left\">" + Convert.ToString(LdrDataRow["charge_desc"]).Trim() + "</td>");
                            LsbBillDtlsSecond.Append("<td style=\"width:15%;padding-left:2px;font-weight:bold;line-height:20px;\" align=\"left\">" + Convert.ToString(LdrDataRow["reference"]).Trim() + "</td>");
                            LsbBillDtlsSecond.Append("<td style=\"width:25%;padding-right:2px;font-weight:bold;line-height:20px;\" align=\"right\">" + objCommonFormats.PFNumeric(LdrDataRow["amount"], objCommonFormats.DecimalDigit) + "</td>");
                            LsbBillDtlsSecond.Append("</tr>");

                            LdblBillAmount = Convert.ToDouble(LdrDataRow["amount"]);
                            LdblSecondBillAmountTotal = LdblSecondBillAmountTotal + LdblBillAmount;
                            // Each dependent amount is added both to that dependent's subtotal and
                            // to the running total of all dependents.
                            LdblTotalBillAmount = LdblTotalBillAmount + LdblBillAmount;
                        }

                        LsbBillDtlsSecond.Append("<tr>");
                        LsbBillDtlsSecond.Append("<td colspan=\"3\" style=\"background-color:#eee;padding-right:2px;font-weight:bold;line-height:20px;\" align=\"right\">Total :</td>");
                        LsbBillDtlsSecond.Append("<td style=\"background-color:#eee;padding-right:2px;font-weight:bold;line-height:20px;border-top:solid 1px #333;border-bottom:solid 1px #333;\" align=\"right\">" + objCommonFormats.PFNumeric(LdblSecondBillAmountTotal, objCommonFormats.DecimalDigit) + "</td>");
                        LsbBillDtlsSecond.Append("</tr>");
                        LsbBillDtlsSecond.Append("</table>");

                        // The subtotal is cleared so the next dependent's block starts from zero,
                        // while LdblTotalBillAmount keeps accumulating.
                        LdblSecondBillAmountTotal = 0;

                        Ldv.Dispose();
                        // The index jumps past the whole group just printed, by the number of rows
                        // the filter matched.
                        LiRowIndex = LiRowIndex + LiSecondRowCount;
                    }
                    LdvBillDtlsSecond.Dispose();
                }



                // The member block comes first, then the dependent blocks; either part can be an
                // empty string.
                LsbInvoiceContent.Replace("[BILL_DETAILS]", LsbBillDtlsFirst.ToString() + LsbBillDtlsSecond.ToString());

                // Example: member charges of 100 and 50 with one dependent charge of 30 give 150 +
                // 30 = 180 in [TOTAL].
                LdblTotalBillAmount = LdblFirstBillAmountTotal + LdblTotalBillAmount;
                LsbInvoiceContent.Replace("[TOTAL]", objCommonFormats.PFNumeric(LdblTotalBillAmount, objCommonFormats.DecimalDigit));

                LsMailContent = LsbInvoiceContent.ToString().Trim();
                #endregion
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                objCommonFormats = null;
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Builds &lt;main&gt;&lt;invoice&gt; with one &lt;row&gt; per non-empty invoice number,
        /// holding the number and property id in CDATA sections plus a row_id. Row ids come from
        /// the array position plus one, so skipped entries leave gaps: ["A", "", "B"] gives row ids
        /// 1 and 3.
        /// </summary>
        private bool GenerateInvoiceXML(InvoiceList[] ArgsObj, ref string CatchMessage)
        {
            bool LbReturnValue = true;

            StringBuilder LsbXml = new StringBuilder();

            try
            {
                // An empty array leaves LsInvXML as an empty string.
                if (ArgsObj.Length > 0)
                {
                    LsbXml.Append("<main>");
                    LsbXml.Append("<invoice>");

                    for (int LiRecordNo = 0; LiRecordNo < ArgsObj.Length; LiRecordNo++)
                    {
                        if (ArgsObj[LiRecordNo].INVOICE_NO != "")
                        {
                            LsbXml.Append("<row>");
                            LsbXml.Append("<invoice_no><![CDATA[" + Convert.ToString(ArgsObj[LiRecordNo].INVOICE_NO) + "]]></invoice_no>");
                            LsbXml.Append("<property_id><![CDATA[" + Convert.ToString(ArgsObj[LiRecordNo].PROPERTY_ID) + "]]></property_id>");
                            LsbXml.Append("<row_id>" + Convert.ToString(LiRecordNo + 1) + "</row_id>");
                            LsbXml.Append("</row>");
                        }
                    }
                    LsbXml.Append("</invoice>");
                    LsbXml.Append("</main>");
                }

                LsInvXML = LsbXml.ToString();
            }
            catch (Exception LexErr)
            {
                CatchMessage = LexErr.Message;
                LbReturnValue = false;
            }
            return LbReturnValue;
        }
        #endregion

        #region "Generate Auto Suspension/Reinstatement"
        /// <summary>
        /// Fills the status template with the mail_body text from the header rows, the property
        /// name, and one table row per member whose status changed. Only &lt;tr&gt; rows are
        /// produced, so the template itself has to supply the surrounding table and its headings.
        /// </summary>
        private bool GenerateMemberAutoStatusContent(string LsPropertyID, string PropertyName, DataTable LdtblMemberDtls, DataTable LdtblBillHdr, ref string CatchMessage)
        {
            bool LbReturnValue = true;

            DataView LdvMemberStatus;

            StringBuilder LsbMemberStatus = new StringBuilder();
            StringBuilder LsbMemberStatusDet = new StringBuilder();


            StreamReader LstrmFileReader = null;
            string LsLine = null;
            CommonFormats objCommonFormats = new CommonFormats();
            objCommonFormats.SetRegionalFormat();

            try
            {
                #region "Load And Replace Mail Template"
                if (!File.Exists(LsMailTemplatePath))
                {
                    // The file name is appended only when the current path isn't an existing file,
                    // and the combined path is kept in the field.
                    LsMailTemplatePath = LsMailTemplatePath + "AUSUP.htm";
                }

                LstrmFileReader = File.OpenText(LsMailTemplatePath);

                while ((LsLine = LstrmFileReader.ReadLine()) != null)
                {
                    LsbMemberStatus.AppendLine(LsLine);
                }
                LstrmFileReader.Close();
                LsMailTemplatePath1 = string.Empty;

                // With several header rows only the first one's mail_body is used, because Replace
                // uses up the token.
                foreach (DataRow LdrDataRow in LdtblBillHdr.Rows)
                {
                    LsbMemberStatus.Replace("[Mail Body]", objCommonFormats.PFString(LdrDataRow["mail_body"]).Trim());
                }

                LsbMemberStatus.Replace("[PROPERTYNAME]", PropertyName.Trim());

                LdvMemberStatus = new DataView(LdtblMemberDtls);

                if (LdvMemberStatus.ToTable().Rows.Count > 0)
                {
                    // Each member row becomes nine cells: id, name, type, contact number, address,
                    // expiry date, old status, new status and remarks. Only the expiry date goes
                    // through the date format.
                    foreach (DataRow LdrDataRow in LdvMemberStatus.ToTable().Rows)
                    {
                        LsbMemberStatusDet.Append("<tr>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["member_id"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["member_name"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["membership_type"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["contact_no"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["email_id"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFDateFormat(LdrDataRow["expiry_date"], objCommonFormats.DateFormat) + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["membership_status_old"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["membership_status_new"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("<td>" + objCommonFormats.PFString(LdrDataRow["remarks"]).Trim() + "</td>");
                        LsbMemberStatusDet.Append("</tr>");
                    }
                }
                LdvMemberStatus.Dispose();

                LsbMemberStatus.Replace("[MEMBERSTATUS_DETAILS]", LsbMemberStatusDet.ToString());
                LsMailContent = LsbMemberStatus.ToString().Trim();
                #endregion
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                objCommonFormats = null;
            }
            return LbReturnValue;
        }
        #endregion

        /// <summary>
        /// The only check is for an empty array, which yields code "188". A null array throws, and
        /// the caller's catch reports it.
        /// </summary>
        private bool ValidateInvoiceList(InvoiceList[] ArgsObj, ref string ReturnMessage)
        {
            bool LbReturnValue = true;
            StringBuilder LsbErr = new StringBuilder();

            if (ArgsObj.Length == 0)
            {
                LbReturnValue = false;
                LsbErr.Append("188");
            }

            if (!LbReturnValue)
            {
                ReturnMessage = LsbErr.ToString();
            }
            return LbReturnValue;
        }

        private bool SaveInvoiceMail(string ConfigPath, string PropertyID, string LsEmailID, string LsMailSubject, string LsMailType, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturnValue = false;

            SqlParameter[] LSqlParam = new SqlParameter[15];

            LSqlParam[0] = new SqlParameter("@property_id", SqlDbType.NVarChar, 05);
            LSqlParam[0].Value = PropertyID;

            LSqlParam[1] = new SqlParameter("@email_id", SqlDbType.NVarChar, 50);
            LSqlParam[1].Value = LsEmailID;

            LSqlParam[2] = new SqlParameter("@email_subject", SqlDbType.NVarChar, 255);
            LSqlParam[2].Value = LsMailSubject;

            LSqlParam[3] = new SqlParameter("@email_content", SqlDbType.NText);
            LSqlParam[3].Value = LsMailContent;

            LSqlParam[4] = new SqlParameter("@mail_type", SqlDbType.NChar, 04);
            LSqlParam[4].Value = LsMailType;

            LSqlParam[5] = new SqlParameter("@user_id", SqlDbType.NChar, 04);
            LSqlParam[5].Value = LsUserID;

            LSqlParam[6] = new SqlParameter("@member_id", SqlDbType.NVarChar, 20);
            LSqlParam[6].Value = null;

            LSqlParam[7] = new SqlParameter("@dependent_id", SqlDbType.NVarChar, 20);
            LSqlParam[7].Value = null;

            LSqlParam[8] = new SqlParameter("@pkg_id", SqlDbType.NVarChar, 20);
            LSqlParam[8].Value = null;

            LSqlParam[9] = new SqlParameter("@profile_id", SqlDbType.Int);
            LSqlParam[9].Value = null;

            LSqlParam[10] = new SqlParameter("@date_business", SqlDbType.DateTime);
            LSqlParam[10].Value = null;

            LSqlParam[11] = new SqlParameter("@attachment_file_path", SqlDbType.NVarChar, 150);
            LSqlParam[11].Value = null;

            LSqlParam[12] = new SqlParameter("@member_list", SqlDbType.NVarChar, 255);
            LSqlParam[12].Value = LsEmailID;

            // Both output parameters are read after the call: the error code goes into
            // ReturnMessage and the status decides the result.
            LSqlParam[13] = new SqlParameter("@error_code", SqlDbType.NVarChar, 10);
            LSqlParam[13].Direction = ParameterDirection.Output;

            LSqlParam[14] = new SqlParameter("@return_status", SqlDbType.Int);
            LSqlParam[14].Direction = ParameterDirection.Output;

            try
            {
                if (CoreCommon.CONNECTION_STRING == string.Empty)
                {
                    CoreCommon.GetConnectionString(ConfigPath);
                }

                DataHelper.ExecuteNonQuery(CoreCommon.CONNECTION_STRING, CommandType.StoredProcedure, "clb_mail_saveemaillog", LSqlParam);
                // Only a status of 1 counts as success; any other value returns false.
                if (Convert.ToInt32(LSqlParam[14].Value) == 1)
                {
                    LbReturnValue = true;
                }
                else
                {
                    LbReturnValue = false;
                }


                // The error code is copied whether or not the save succeeded, so ReturnMessage
                // always shows what the procedure returned.
                ReturnMessage = Convert.ToString(LSqlParam[13].Value);
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }

            return LbReturnValue;
        }

        /// <summary>
        /// Builds a membership-status mail from a DataSet the caller supplies. It uses tables 0, 1,
        /// 2, 5 and 6, so at least seven tables are needed. The body is logged first and sent only
        /// if the log write succeeds. The caller's DataSet is disposed when the method ends.
        /// </summary>
        public bool GenerateMemberStatusMail(string ConfigPath, string PropertyID, DataSet ds, ref string ReturnMessage, ref string CatchMessage)
        {
            bool LbReturnValue = false;

            string LsMemberID = string.Empty;
            string LsMemberName = string.Empty;
            string LsPropertyID = string.Empty;
            string LsEmailSubject = string.Empty;
            string LsPropName;

            DataView LdvBillHdr;
            DataView dv;

            StringBuilder LstMemBlankEmail = new StringBuilder();

            LsPropertyID = PropertyID;

            try
            {
                if (ds.Tables.Count > 0)
                {
                    ds.Tables[0].TableName = "MemberStatus";
                    ds.Tables[1].TableName = "MemberStatusHdr";
                    ds.Tables[2].TableName = "Receipantemailaddress";
                    ds.Tables[5].TableName = "StatusChangedMembers";
                    ds.Tables[6].TableName = "MailServerInfo";

                    // The recipient is the first cell of the first row of table 2. When that table
                    // is empty, the field keeps whatever address an earlier call left.
                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        LsReceipientMailID = System.Convert.ToString(ds.Tables["Receipantemailaddress"].Rows[0][0]);
                    }

                    dv = new DataView(ds.Tables["StatusChangedMembers"]);
                    LdvBillHdr = new DataView(ds.Tables["MemberStatusHdr"]);

                    // Reads the property name from the first MailServerInfo row. An empty table
                    // throws, and the catch reports it.
                    LsPropName = System.Convert.ToString(ds.Tables["MailServerInfo"].Rows[0]["property_name"]);

                    // Changed members come from StatusChangedMembers and the body text from
                    // MemberStatusHdr.
                    if (GenerateMemberAutoStatusContent(LsPropertyID, LsPropName, dv.ToTable(), LdvBillHdr.ToTable(), ref CatchMessage))
                    {
                        if (LsReceipientMailID.Trim() != string.Empty)
                        {
                            // The subject names the property id, not the property name read above.
                            LsEmailSubject = "Membership Status Update for " + LsPropertyID;

                            // The record is saved with type "INV". When the save fails, nothing is
                            // sent and the method returns false with the procedure's code in
                            // ReturnMessage.
                            if (SaveInvoiceMail(ConfigPath, LsPropertyID, LsReceipientMailID, LsEmailSubject, "INV", ref ReturnMessage, ref CatchMessage))
                            {
                                // MailServerInfo serves as the server-settings table, so it has to
                                // carry the columns that SendMail reads.
                                LbReturnValue = SendMail(ds.Tables["MailServerInfo"], LsEmailSubject, LsPropertyID, true, ConfigPath, LsPropertyID, LsUserID, ref ReturnMessage, ref CatchMessage);
                            }
                        }
                        else
                        {
                            LstMemBlankEmail.AppendLine(LsMemberName + " [" + LsMemberID + "]");
                            LsMemEmailBlank = LstMemBlankEmail.ToString();
                        }
                    }
                }
            }
            catch (Exception LexErr)
            {
                LbReturnValue = false;
                CatchMessage = LexErr.Message;
            }
            finally
            {
                // Disposing here means the DataSet the caller passed in can't be relied on after
                // this call.
                ds.Dispose();
            }
            return LbReturnValue;
        }

        /// <summary>
        /// Copies the server settings from the table onto a new MailSender, adds the recipient and
        /// body from the fields, and sends once. It returns the sender's result, or false on an
        /// empty table or an exception.
        /// </summary>
        private bool SendMail(DataTable Ldtbl, string LsMailSubject, string LsPropertyID, bool LbEmbedContent, string ConfigPath, string LsProperty_id, string LsUserID, ref string ReturnMessage, ref string CatchMessage)
        {
            FobjMail = new MailSender();

            bool LbReturnVal = true;

            try
            {
                // An empty settings table sends nothing and returns "105".
                if (Ldtbl.Rows.Count > 0)
                {
                    // Every row overwrites the same sender settings, so with several rows the last
                    // row's server, port, addresses and credentials are the ones used.
                    foreach (DataRow LdrRow in Ldtbl.Rows)
                    {
                        FobjMail.SMTPServer = Convert.ToString(LdrRow["mail_server_name"]).Trim();
                        // Convert.ToInt32 throws on a DBNull or non-numeric port, which ends in
                        // the catch below.
                        FobjMail.MailServerPortNo = Convert.ToInt32(LdrRow["server_port_no"]);
                        FobjMail.MailFrom = Convert.ToString(LdrRow["mail_sent_from"]).Trim();
                        FobjMail.MailTo = LsReceipientMailID;
                        FobjMail.MailCC = Convert.ToString(LdrRow["mail_cc"]).Trim();
                        FobjMail.MailSubject = LsMailSubject;
                        FobjMail.EmbedContent = LbEmbedContent;
                        FobjMail.MailServerUserId = Convert.ToString(LdrRow["mail_server_authentic_userid"]).Trim();

                        // The untrimmed value is checked for empty. A value of only spaces passes
                        // the check and is trimmed to empty before decryption. An empty value
                        // leaves the sender's password unset.
                        if (Convert.ToString(LdrRow["mail_server_authentic_userpwd"]) != "")
                        {
                            FobjMail.MailServerPassword = CoreCommon.DecryptString(Convert.ToString(LdrRow["mail_server_authentic_userpwd"]).Trim());
                        }

                        // A non-empty property id points the sender at the logo path; otherwise it
                        // gets the template path, which may already include an appended file name.
                        if (LsPropertyID.Trim() != string.Empty)
                        {
                            FobjMail.PropertyFilePath = LsMailLogoPath;
                        }
                        else
                        {
                            FobjMail.PropertyFilePath = LsMailTemplatePath;
                        }

                        // Only an exact "Y" turns SSL on. Values such as "y", "N" or an empty
                        // string leave it off.
                        if (Convert.ToString(LdrRow["ssl_enabled"]).Trim() == "Y")
                        {
                            FobjMail.MailServerSSLEnabled = true;
                        }
                        else
                        {
                            FobjMail.MailServerSSLEnabled = false;
                        }
                    }

                    // The body is whatever the last content builder stored, trimmed once more
                    // before it is handed to the sender.
                    FobjMail.MailBody = LsMailContent.Trim();

                    FobjMail.PATH = ConfigPath;
                    // PROPERTY_ID and USER_ID are taken from this instance's properties.
                    FobjMail.PROPERTY_ID = PROPERTY_ID;
                    FobjMail.USER_ID = USER_ID;

                    // One send happens per call, whatever the number of setting rows.
                    LbReturnVal = FobjMail.SendMail();
                }
                else
                {
                    LbReturnVal = false;
                    ReturnMessage = "105";//Email Not Sent
                }
            }
            catch (Exception)
            {
                LbReturnVal = false;
            }

            finally
            {
                // The sender reference is dropped after every call, whether the send succeeded or
                // failed.
                FobjMail = null;
            }
            return LbReturnVal;
        }
    }
}
