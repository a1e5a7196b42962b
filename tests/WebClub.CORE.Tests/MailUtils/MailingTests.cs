/*
 * Runs the Mailing generators and checks three kinds of result: the return code handed back by
 * ref, the parameters StandIn recorded for the content procedure, and the text of the mail that
 * MailBox finds by recipient and subject. NewMailing gives every test a fresh Mailing with the
 * same profile, chain, property and user, and points both the template and logo paths at the
 * MailTemplates folder under StandIn.ConfigPath. Tests that need a different procedure result run
 * the generator inside StandIn.WithAnswer with an edited answer. Regional builds expected dates
 * through CommonFormats, so they follow the application's regional date format rather than a fixed
 * pattern.
 */
using System;
using System.Data;
using System.IO;
using WebClub.CORE.Accounting;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class MailingTests
    {
        private static Mailing NewMailing()
        {
            Mailing LobjMailing = new Mailing();
            LobjMailing.PROFILE_ID = 17;
            LobjMailing.CHAIN_ID = "C01";
            LobjMailing.PROPERTY_ID = "P0001";
            LobjMailing.USER_ID = "U01";
            // The path is built by concatenation and ends with a separator, so a file name
            // appended to it lands inside the folder; template and logo share that folder.
            LobjMailing.MAIL_TEMPLATE_PATH = StandIn.ConfigPath + "MailTemplates" + Path.DirectorySeparatorChar;
            LobjMailing.MAIL_LOGO_PATH = StandIn.ConfigPath + "MailTemplates" + Path.DirectorySeparatorChar;
            return LobjMailing;
        }

        /// <summary>
        /// SetRegionalFormat is called first, then PFDateFormat applies the resulting DateFormat,
        /// giving the same date text the generators are expected to produce.
        /// </summary>
        private static string Regional(DateTime LdtDate)
        {
            CommonFormats LobjFormats = new CommonFormats();
            LobjFormats.SetRegionalFormat();
            return LobjFormats.PFDateFormat(LdtDate, LobjFormats.DateFormat);
        }

        [Fact]
        public void ConfirmationMailArrivesWithTheMemberItsRelationsAndFacilities()
        {
            // Captured in UTC before the send and handed to MailBox.Find together with the
            // recipient and subject that identify this mail.
            DateTime LdtStart = DateTime.UtcNow;
            string LsReturn = "", LsCatch = "";

            // LsCatch is the assert message, so a failure shows the caught error text.
            Assert.True(NewMailing().GenerateConfirmationMail(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);

            // On this path the generator hands back code 104; the interview and payment mails
            // below expect the same code.
            Assert.Equal("104", LsReturn);
            Assert.Equal("17", StandIn.LastCall("clb_mail_fetchconfmailcontent")["@profile_id"]);
            // CHAIN_ID arrives as @server_name; the recorded value is trimmed before comparing, so
            // padding does not fail the check.
            Assert.Equal("C01", StandIn.LastCall("clb_mail_fetchconfmailcontent")["@server_name"].Trim());
            // The subject carries a member ID and an application reference that NewMailing never
            // sets, so they come from the procedure's answer.
            string LsMail = MailBox.Find("conf.mailutils@club.test", "Membership Confirmation at Sunrise Club, Member ID:M0001, Application Reference:APP01", LdtStart);
            Assert.Contains("club.mailutils@club.test", LsMail);
            // The mail's date paragraph is the current local date, formatted through Regional.
            Assert.Contains("<p>" + Regional(DateTime.Today) + "</p>", LsMail);
            Assert.Contains("Dear Ms Asha Rao,", LsMail);
            Assert.Contains("Sunrise Club (Ref. No. APP01) is confirmed. Membership ID: M0001", LsMail);
            Assert.Contains("Life Member</td>", LsMail);
            // Relations and facilities are checked as fragments of the rendered HTML, including
            // the closing td tags.
            Assert.Contains("<p>Dependent(s)</p>", LsMail);
            Assert.Contains("Ravi Rao</td>", LsMail);
            Assert.Contains("Facilities: ,Swimming Pool", LsMail);
            Assert.Contains("Phone 020-5550100, e-mail desk.mailutils@club.test", LsMail);
        }

        [Fact]
        public void InterviewMailCarriesTheInterviewDate()
        {
            DateTime LdtStart = DateTime.UtcNow;
            string LsReturn = "", LsCatch = "";

            // The interview date is passed as text and appears unchanged in both the subject and
            // the body.
            Assert.True(NewMailing().GenerateInterviewMail(StandIn.ConfigPath, "12-Mar-2024", ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("104", LsReturn);
            Assert.Equal("17", StandIn.LastCall("clb_mail_fetchconfmailcontentforInterview")["@profile_id"]);
            string LsMail = MailBox.Find("intv.mailutils@club.test", "Members interview on:12-Mar-2024 at Sunrise Club for Application:APP01", LdtStart);
            Assert.Contains("Dear Ms Asha Rao,", LsMail);
            Assert.Contains("Sunrise Club (Ref. No. APP01) is called for interview on 12-Mar-2024.", LsMail);
        }

        [Fact]
        public void PaymentReceivedMailCarriesTheAmountInTheClubsCurrency()
        {
            DateTime LdtStart = DateTime.UtcNow;
            string LsCurrency = "", LsReturn = "", LsCatch = "";

            // Amount and date are passed as preformatted text and copied into the body as given.
            // The currency is not an input; it comes back by ref.
            Assert.True(NewMailing().GeneratePaymentRecievedMail(StandIn.ConfigPath, "INV0042", "1,500.00", "05/03/2024", ref LsCurrency, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("104", LsReturn);
            Assert.Equal("INR", LsCurrency);
            Assert.Equal("P0001", StandIn.LastCall("clb_mail_fetchconfmailcontentforPaymentreceived")["@property_id"].Trim());
            string LsMail = MailBox.Find("pmt.mailutils@club.test", "Paymemnt Received  Sunrise Club", LdtStart);
            Assert.Contains("Sunrise Club received INR 1,500.00 on 05/03/2024 for membership ID M0001.", LsMail);
            Assert.Contains("Phone 020-5550100, e-mail desk.mailutils@club.test", LsMail);
        }

        [Fact]
        public void RejectionMailTellsTheApplicantOfTheClub()
        {
            DateTime LdtStart = DateTime.UtcNow;
            string LsReturn = "", LsCatch = "";

            Assert.True(NewMailing().GenerateRejectionCancelMail(StandIn.ConfigPath, ref LsReturn, ref LsCatch), LsCatch);

            // The rejection mail returns 432, not the 104 of the confirmation, interview and
            // payment mails.
            Assert.Equal("432", LsReturn);
            Assert.Equal("17", StandIn.LastCall("clb_mail_fetchrejectionmailcontent")["@profile_id"]);
            string LsMail = MailBox.Find("rejt.mailutils@club.test", "Membership Application of  Sunrise Club!! (Ref:APP01)", LdtStart);
            Assert.Contains("Dear Ms Asha Rao,", LsMail);
            Assert.Contains("We regret that Sunrise Club cannot accept", LsMail);
        }

        [Fact]
        public void InvoiceMailOfOneMemberIsSentWithItsBill()
        {
            DateTime LdtStart = DateTime.UtcNow;
            string LsReturn = "", LsCatch = "";
            // Each InvoiceList entry becomes one row of the XML checked below.
            InvoiceList[] LarrInvoices = { new InvoiceList { INVOICE_NO = "INV0042", PROPERTY_ID = "P0001" } };

            Assert.True(NewMailing().GenerateInvoiceMail(StandIn.ConfigPath, "P0001", LarrInvoices, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("132", LsReturn);
            // Invoices go to the procedure as XML: a main/invoice wrapper, one row per entry,
            // string fields in CDATA and row_id counting from 1.
            Assert.Equal("<main><invoice><row><invoice_no><![CDATA[INV0042]]></invoice_no><property_id><![CDATA[P0001]]></property_id><row_id>1</row_id></row></invoice></main>",
                StandIn.LastCall("clb_mail_fetchinvoicemailcontent")["@xml_invoice_no"]);
            string LsMail = MailBox.Find("bill.mailutils@club.test", "Your Bill For Club Sunrise Club", LdtStart);
            Assert.Contains("Asha Rao (M0001)", LsMail);
            // City and state are joined by a comma with no space.
            Assert.Contains("Pune,MH", LsMail);
            Assert.Contains("Bill INV0042 of 05-Mar-2024 for Mar 2024", LsMail);
            Assert.Contains("Monthly Subscription", LsMail);
            Assert.Contains("Ravi Rao [M0001-1]", LsMail);
            // The total shows a thousands separator and two decimals.
            Assert.Contains("Total: 1,750.50", LsMail);
        }

        [Fact]
        public void InvoiceMailsOfSeveralMembersAreQueuedAndNamesWithoutEmailListed()
        {
            // Reads the recorded answer for the invoice content procedure from StandIn.Answers, so
            // the test can extend it instead of writing it from scratch.
            string LsOriginal = File.ReadAllText(Path.Combine(StandIn.Answers, "clb_mail_fetchinvoicemailcontent.xml"));
            string LsReturn = "", LsCatch = "";
            InvoiceList[] LarrInvoices = { new InvoiceList { INVOICE_NO = "INV0042", PROPERTY_ID = "P0001" }, new InvoiceList { INVOICE_NO = "INV0043", PROPERTY_ID = "P0001" } };
            Mailing LobjMailing = NewMailing();
            // Adds two Table1 rows before the closing NewDataSet tag: one member with an email_id
            // and one with an empty email_id. WithAnswer runs the lambda with this answer, and
            // LbQueued takes what WithAnswer returns.
            bool LbQueued = StandIn.WithAnswer("clb_mail_fetchinvoicemailcontent", LsOriginal.Replace("</NewDataSet>",
                "  <Table1><member_id>M0002</member_id><name>Kiran Das</name><property_id>P0001</property_id><property_name>Sunrise Club</property_name><email_id>kiran.mailutils@club.test</email_id><address1>2 Hill Road</address1><address2></address2><address3></address3><city>Pune</city><state>MH</state><country>India</country><zip>411002</zip></Table1>\n" +
                "  <Table1><member_id>M0003</member_id><name>Neel Shah</name><property_id>P0001</property_id><property_name>Sunrise Club</property_name><email_id></email_id><address1>3 Lake Road</address1><address2></address2><address3></address3><city>Pune</city><state>MH</state><country>India</country><zip>411003</zip></Table1>\n</NewDataSet>"),
                () => LobjMailing.GenerateInvoiceMail(StandIn.ConfigPath, "P0001", LarrInvoices, ref LsReturn, ref LsCatch));

            Assert.True(LbQueued, LsCatch);
            // Mail for the member who has an address goes through clb_mail_saveemaillog. The last
            // log entry is that member's, with mail type INV and the rendered bill as its content.
            var LobjLog = StandIn.LastCall("clb_mail_saveemaillog");
            Assert.Equal("kiran.mailutils@club.test", LobjLog["@email_id"]);
            Assert.Equal("Your Bill For Club Sunrise Club", LobjLog["@email_subject"]);
            Assert.Equal("INV", LobjLog["@mail_type"].Trim());
            Assert.Contains("Kiran Das (M0002)", LobjLog["@email_content"]);
            // The member with an empty email_id is collected in MEMBER_WITH_BLANK_EMAIL_ID as the
            // name followed by the member id in brackets; Trim drops the surrounding separators.
            Assert.Equal("Neel Shah [M0003]", LobjMailing.MEMBER_WITH_BLANK_EMAIL_ID.Trim());
        }

        [Fact]
        public void StatusChangeSummaryIsLoggedAndSentToTheClub()
        {
            DateTime LdtStart = DateTime.UtcNow;
            string LsReturn = "", LsCatch = "";
            // The status DataSet is built by hand in table order: Status, Hdr with the mail body,
            // To with the recipient, two empty tables, Members and Server. The empty tables keep
            // Members at index 5 and Server at index 6.
            DataSet LdsStatus = new DataSet();
            LdsStatus.Tables.Add("Status");
            DataTable LdtHdr = LdsStatus.Tables.Add("Hdr");
            LdtHdr.Columns.Add("mail_body");
            LdtHdr.Rows.Add("These memberships were suspended today.");
            DataTable LdtTo = LdsStatus.Tables.Add("To");
            LdtTo.Columns.Add("email_id");
            LdtTo.Rows.Add("status.mailutils@club.test");
            LdsStatus.Tables.Add("Unused1");
            LdsStatus.Tables.Add("Unused2");
            DataTable LdtMembers = LdsStatus.Tables.Add("Members");
            foreach (string LsColumn in new[] { "member_id", "member_name", "membership_type", "contact_no", "email_id", "expiry_date", "membership_status_old", "membership_status_new", "remarks" })
            {
                LdtMembers.Columns.Add(LsColumn);
            }
            LdtMembers.Rows.Add("M0007", "Dev Joshi", "Life", "98450", "dev@club.test", "2024-01-31", "Active", "Suspended", "Dues unpaid");
            DataTable LdtServer = LdsStatus.Tables.Add("Server");
            foreach (string LsColumn in new[] { "property_name", "mail_server_name", "server_port_no", "mail_sent_from", "mail_cc", "mail_server_authentic_userid", "mail_server_authentic_userpwd", "ssl_enabled" })
            {
                LdtServer.Columns.Add(LsColumn);
            }
            // Server row with ssl_enabled N and empty credentials, using the same host and port
            // that the recorded interview answer carries (see the replacement below).
            LdtServer.Rows.Add("Sunrise Club", "127.0.0.1", "2525", "club.mailutils@club.test", "", "", "", "N");

            Assert.True(NewMailing().GenerateMemberStatusMail(StandIn.ConfigPath, "P0001", LdsStatus, ref LsReturn, ref LsCatch), LsCatch);

            // The summary is logged as well as sent; the log entry records the To address and the
            // property id that was passed in.
            var LobjLog = StandIn.LastCall("clb_mail_saveemaillog");
            Assert.Equal("status.mailutils@club.test", LobjLog["@email_id"]);
            Assert.Equal("P0001", LobjLog["@property_id"]);
            // The subject is built from the property id argument, not from the property name.
            string LsMail = MailBox.Find("status.mailutils@club.test", "Membership Status Update for P0001", LdtStart);
            Assert.Contains("<p>Sunrise Club</p>", LsMail);
            Assert.Contains("These memberships were suspended today.", LsMail);
            // Member cells follow the Members column order, and the expiry text is reformatted
            // through Regional; remarks is not part of the checked fragment.
            Assert.Contains("<td>M0007</td><td>Dev Joshi</td><td>Life</td><td>98450</td><td>dev@club.test</td><td>" + Regional(new DateTime(2024, 1, 31)) + "</td><td>Active</td><td>Suspended</td>", LsMail);
        }

        [Fact]
        public void InvoiceMailWithoutInvoicesIsRefusedAndMailWithoutServerIsNotSent()
        {
            string LsReturn = "", LsCatch = "";
            // An empty invoice array is refused, and the generator returns false with code 188.
            Assert.False(NewMailing().GenerateInvoiceMail(StandIn.ConfigPath, "P0001", new InvoiceList[0], ref LsReturn, ref LsCatch));
            Assert.Equal("188", LsReturn);

            string LsOriginal = File.ReadAllText(Path.Combine(StandIn.Answers, "clb_mail_fetchconfmailcontentforInterview.xml"));
            // LsReturn is reset so that 105 can only come from the interview call.
            LsReturn = "";
            // The first Replace inserts port 1 after the server name and the second removes port
            // 2525, so the answer carries port 1 only. The mail is then not sent, and the
            // generator returns false with 105.
            StandIn.WithAnswer("clb_mail_fetchconfmailcontentforInterview", LsOriginal.Replace("<mail_server_name>127.0.0.1</mail_server_name>", "<mail_server_name>127.0.0.1</mail_server_name><server_port_no>1</server_port_no>").Replace("<server_port_no>2525</server_port_no>", ""), () =>
            {
                Assert.False(NewMailing().GenerateInterviewMail(StandIn.ConfigPath, "12-Mar-2024", ref LsReturn, ref LsCatch));
            });
            Assert.Equal("105", LsReturn);
        }
    }
}
