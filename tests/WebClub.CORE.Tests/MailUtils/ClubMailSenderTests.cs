/*
 * Checks ClubMailSender against a local SMTP server and reads the delivered mail back through
 * MailBox.Find. The constructor writes the sender settings into SessionVariables, and xUnit runs
 * it again before every test, so each send sees the same server, port and from address. The mail
 * tests record the UTC start time first and pass it to MailBox.Find, so older mail in the Maildir
 * is not matched. The last test builds Triple DES ciphertext in the test itself and checks that
 * both decrypt helpers read it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using WebClub.CORE.Utility;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    public class ClubMailSenderTests
    {
        /// <summary>
        /// The SMTP user name and password are set to empty strings, so the sender works without
        /// credentials.
        /// </summary>
        public ClubMailSenderTests()
        {
            SessionVariables.SetValue("SMTPServer", "127.0.0.1");
            SessionVariables.SetValue("SMTPPort", "2525");
            SessionVariables.SetValue("SMTPEnableSsl", "N");
            SessionVariables.SetValue("SMTPUserName", "");
            SessionVariables.SetValue("SMTPPassword", "");
            SessionVariables.SetValue("MAILFROM", "reports.mailutils@club.test");
        }

        [Fact]
        public void NotificationMailCarriesTheQueueDateAndTheReportUrl()
        {
            DateTime LdtStart = DateTime.UtcNow;

            // The delegate returns its result as "sent|error" text, so one string comparison
            // checks both the flag and that no error text was set.
            string LsResult = WebHost.Run(() =>
            {
                // The sender settings are written again inside the delegate, in addition to the
                // constructor's values, before the send runs under WebHost.Run.
                SessionVariables.SetValue("SMTPServer", "127.0.0.1");
                SessionVariables.SetValue("SMTPPort", "2525");
                SessionVariables.SetValue("MAILFROM", "reports.mailutils@club.test");
                string LsError = "";
                // The two recipients go in as one semicolon-separated string. The assertions below
                // expect both of them in the server's X-RcptTo header, joined by a comma and a
                // space.
                bool LbSent = new ClubMailSender().SendMail("notify1.mailutils@club.test;notify2.mailutils@club.test", "PDF", "Q17", "Member list", "10-Dec-2026", "", ref LsError);
                return LbSent + "|" + LsError;
            });

            Assert.Equal("True|", LsResult);
            string LsMail = MailBox.Find("notify1.mailutils@club.test", "Your club report is ready", LdtStart);
            Assert.Contains("From: reports.mailutils@club.test", LsMail);
            Assert.Contains("X-RcptTo: notify1.mailutils@club.test, notify2.mailutils@club.test", LsMail);
            // The body must carry the queue date exactly as it was passed in, "10-Dec-2026",
            // followed by the reports URL.
            Assert.Contains("The report queued on 10-Dec-2026 is at http://127.0.0.1/webclub/reports", LsMail);
        }

        [Fact]
        public void MailWithCopyAndAttachmentArrivesFromTheSessionsSender()
        {
            DateTime LdtStart = DateTime.UtcNow;
            string LsError = "";
            string LsAttachment = Path.Combine(Path.GetTempPath(), "mailutils-statement.txt");
            File.WriteAllText(LsAttachment, "Statement of M0001");
            // The finally block deletes the temporary attachment even if the send throws. The mail
            // is checked after the file is gone, so its content must already be in the sent
            // message.
            try
            {
                Assert.True(new ClubMailSender().SendMail("member.mailutils@club.test", "copy.mailutils@club.test", "ignored@club.test", "Statement M0001", "<p>Your statement is attached.</p>", "", "PDF", "10-Dec-2026",
                    new object[] { LsAttachment, null }, "desk.mailutils@club.test", ref LsError), LsError);
            }
            finally
            {
                File.Delete(LsAttachment);
            }

            string LsMail = MailBox.Find("member.mailutils@club.test", "Statement M0001", LdtStart);
            // Only the text from the first "From:" onward is searched. The sender must be the
            // session's MAILFROM, while the desk address is expected in Reply-To.
            Assert.Contains("reports.mailutils@club.test", LsMail.Substring(LsMail.IndexOf("From:")));
            Assert.Contains("Reply-To: desk.mailutils@club.test", LsMail);
            Assert.Contains("X-RcptTo: member.mailutils@club.test, copy.mailutils@club.test", LsMail);
            Assert.Contains("<p>Your statement is attached.</p>", LsMail);
            Assert.Contains("mailutils-statement.txt", LsMail);
            Assert.Contains("Statement of M0001", LsMail);
        }

        [Fact]
        public void MailWithoutSubjectOrBodyIsRefused()
        {
            string LsError = "";
            ClubMailSender LobjSender = new ClubMailSender();

            // The subject is a single space, so a whitespace-only subject counts as missing.
            Assert.False(LobjSender.SendMail("member.mailutils@club.test", "", "", " ", "<p>x</p>", "", "PDF", "", null, "", ref LsError));
            Assert.Equal("Subject missing", LsError);
            // LsError is reused; the second refusal overwrites the first message with "Body
            // content missing".
            Assert.False(LobjSender.SendMail("member.mailutils@club.test", "", "", "Statement", "", "", "PDF", "", null, "", ref LsError));
            Assert.Equal("Body content missing", LsError);
        }

        [Fact]
        public void DecryptStringReadsTextEncryptedWithTheProductKeyAndGivesEmptyForBadText()
        {
            // Builds a 24-byte key from a 16-byte MD5 hash: the first 16 bytes are the hash, the
            // next 7 repeat its first 7 bytes, and the last byte stays at its default value.
            byte[] LarrHash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF7.GetBytes("DECRYPTION_KEY_PLACEHOLDER"));
            byte[] LarrKey = new byte[24];
            Array.Copy(LarrHash, 0, LarrKey, 0, 16);
            Array.Copy(LarrHash, 0, LarrKey, 16, 7);
            TripleDESCryptoServiceProvider LobjDes = new TripleDESCryptoServiceProvider { Key = LarrKey, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            byte[] LarrPlain = Encoding.UTF8.GetBytes("smtp-secret");
            string LsEncrypted = Convert.ToBase64String(LobjDes.CreateEncryptor().TransformFinalBlock(LarrPlain, 0, LarrPlain.Length));

            // ClubMailSender.DecryptString is given the Base64 text with every '+' turned into a
            // space and must still return the plain text. CoreCommon.DecryptString gets the
            // unchanged text.
            Assert.Equal("smtp-secret", ClubMailSender.DecryptString(LsEncrypted.Replace("+", " ")));
            Assert.Equal("smtp-secret", CoreCommon.DecryptString(LsEncrypted));
            // Text that is not Base64 gives an empty string, not an exception.
            Assert.Equal("", ClubMailSender.DecryptString("not base64!"));
        }
    }
}
