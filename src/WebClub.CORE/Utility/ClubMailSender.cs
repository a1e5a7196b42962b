/*
 * Sends HTML e-mail over SMTP. GetSMTPSetting supplies the server, port, SSL flag, credentials and
 * sender from SessionVariables, with the password passed through CoreCommon.DecryptString, plus a
 * subject, URL and body template from AppSettings. The first SendMail fills the template's [DATE]
 * and [URL] markers. The other SendMail forwards to SendMail_SMTP, which takes the subject, body,
 * CC list and attachment paths from the caller. Both build one message whose first non-blank
 * recipient is the primary To and whose later recipients join To, send it once, and return true
 * only after Send completes. DecryptString is a standalone Base64 Triple DES decoder.
 */
using System;
using System.Configuration;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;

namespace WebClub.CORE.Utility
{
    public class ClubMailSender
    {
        public ClubMailSender()
        {
        }

        public bool SendMail(string argMailTO, string argFileType, string argQueueID, string argReportDesc, string argCreatedDate, string LsUserMail, ref string LsErrorMsg)
        {
            System.Net.Mail.MailMessage LobjMailMessage = null;
            System.Net.Mail.MailAddress LobjMailSend = null;
            System.Net.Mail.MailAddress LobjMailReceive = null;
            System.Net.Mail.SmtpClient LobjSmtpClient = null;

            string LsBody = null;
            string LsURL = null;
            string[] LsMailTO = null;
            // Set true only after SmtpClient.Send returns, so it doubles as the method's success
            // result.
            bool LbError = false;
            // Set true before the recipient loop. While it is true, the message carries every
            // later recipient and the loop stops after the first send.
            bool LbCC = false;
            string LsMailFrom = null;

            try
            {
                string LsSMTPServer = "";
                string LsSMTPPort = "";
                string LsSMTPEnableSsl = "";
                string LsSMTPUserName = "";
                string LsSMTPPassword = "";
                string LsMAILFROM = "";
                string LsMAILSUBJECT = "";
                string LsMAILURL = "";
                string LsMAILBODY = "";
                string LsProduct = "";
                string LsModule = "";
                string LsForm = "";

                // Keys that GetSMTPSetting finds empty or missing leave the empty-string defaults
                // above in place.
                GetSMTPSetting(ref LsSMTPServer, ref LsSMTPPort, ref LsSMTPEnableSsl, ref LsSMTPUserName, ref LsSMTPPassword, ref LsMAILFROM, ref LsMAILSUBJECT, ref LsMAILURL, ref LsMAILBODY, ref LsProduct, ref LsModule, ref LsForm);
                LsURL = LsMAILURL;

                LsMailFrom = LsMAILFROM;

                // An empty LsUserMail falls back to the configured sender, which also gives the
                // From address below no display name.
                if (LsUserMail == "")
                {
                    LsUserMail = LsMailFrom;
                }

                LbCC = true;
                // When the user's address differs, mail still goes From the configured address,
                // with the user's address as its display name. ReplyTo below sends answers to the
                // user.
                if (LsMailFrom == LsUserMail)
                {
                    LobjMailSend = new System.Net.Mail.MailAddress(LsMailFrom);
                }
                else
                {
                    LobjMailSend = new System.Net.Mail.MailAddress(LsMailFrom, LsUserMail);
                }

                // A ';' selects the split path. Otherwise the whole string is one address, and an
                // empty string makes the MailAddress constructor throw, which ends in the catch.
                if (argMailTO.Contains(";"))
                {
                    LsMailTO = new string[0];
                    LsMailTO = argMailTO.Split(';');
                    for (int i = 0; i < LsMailTO.Length; i++)
                    {
                        // Blank entries, such as the empty one after a trailing ';', are skipped.
                        // The first non-blank entry becomes the primary recipient.
                        if (LsMailTO[i].ToString().Trim() != "")
                        {
                            LobjMailReceive = new System.Net.Mail.MailAddress(LsMailTO[i].ToString().Trim());

                            LobjMailMessage = new System.Net.Mail.MailMessage(LobjMailSend, LobjMailReceive);
                            LobjMailMessage.ReplyTo = new System.Net.Mail.MailAddress(LsUserMail);
                            if ((LbCC))
                            {
                                // Adds every later non-blank entry as another To recipient, so one
                                // message reaches all addresses rather than one message per
                                // address.
                                for (int j = i + 1; j < LsMailTO.Length; j++)
                                {
                                    if (LsMailTO[j].ToString().Trim() != "")
                                    {
                                        LobjMailMessage.To.Add(new System.Net.Mail.MailAddress(LsMailTO[j].ToString().Trim()));
                                    }
                                }
                            }

                            LobjMailMessage.IsBodyHtml = true;
                            LobjMailMessage.Subject = LsMAILSUBJECT;
                            LsBody = LsMAILBODY;
                            // Replace is case-sensitive and swaps every occurrence. A null
                            // argCreatedDate or URL simply removes the matching markers.
                            LsBody = LsBody.Replace("[DATE]", argCreatedDate).Replace("[URL]", LsURL);
                            LobjMailMessage.Body = LsBody;

                            string LsErrorMessage = "";
                            // These checks run after the message is built but before any SMTP
                            // connection. If both subject and body are empty, the body message
                            // overwrites the subject one.
                            if (LsMAILSUBJECT == null || LsMAILSUBJECT.Trim() == "")
                            {
                                LsErrorMessage = "Subject missing";
                            }

                            if (LsBody == null || LsBody.Trim() == "")
                            {
                                LsErrorMessage = "Body content missing";
                            }

                            // Returning here still runs finally, which disposes the built message.
                            if (LsErrorMessage != "")
                            {
                                LsErrorMsg = LsErrorMessage;
                                return false;
                            }

                            LobjMailMessage.Priority = System.Net.Mail.MailPriority.Normal;

                            LobjSmtpClient = new System.Net.Mail.SmtpClient(LsSMTPServer);
                            // With no configured user name, the process's default network
                            // credentials are sent. Otherwise the configured name and decrypted
                            // password are used.
                            if (LsSMTPUserName == "")
                            {
                                LobjSmtpClient.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                            }
                            else
                            {
                                LobjSmtpClient.Credentials = new System.Net.NetworkCredential(LsSMTPUserName, LsSMTPPassword);
                            }

                            LobjSmtpClient.EnableSsl = false;
                            // Only the exact, case-sensitive value "Y" turns SSL on. "y", "Yes" or
                            // an empty setting leave it off.
                            if (LsSMTPEnableSsl == "Y")
                            {
                                LobjSmtpClient.EnableSsl = true;
                            }

                            // The port must parse as a 16-bit integer. An empty setting throws
                            // FormatException and a value above 32767 throws OverflowException,
                            // and either one ends in the catch with a false return.
                            LobjSmtpClient.Port = Convert.ToInt16(LsSMTPPort);

                            // Send is synchronous. Connection or rejection errors from the server
                            // land in the catch with LbError still false.
                            LobjSmtpClient.Send(LobjMailMessage);
                            LbError = true;

                            // LbCC is always true here, so the loop ends after this first message,
                            // whose To list already holds the later entries.
                            if ((LbCC))
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // This whole-string address is not trimmed, unlike the entries on the split
                    // path.
                    LobjMailReceive = new System.Net.Mail.MailAddress(argMailTO);

                    LobjMailMessage = new System.Net.Mail.MailMessage(LobjMailSend, LobjMailReceive);
                    LobjMailMessage.ReplyTo = new System.Net.Mail.MailAddress(LsUserMail);
                    LobjMailMessage.IsBodyHtml = true;
                    LobjMailMessage.Subject = LsMAILSUBJECT;
                    LsBody = LsMAILBODY;
                    LsBody = LsBody.Replace("[DATE]", argCreatedDate).Replace("[URL]", LsURL);
                    LobjMailMessage.Body = LsBody;

                    // Same validation as the split path: when subject and body are both empty,
                    // "Body content missing" is the one reported.
                    string LsErrorMessage = "";
                    if (LsMAILSUBJECT == null || LsMAILSUBJECT.Trim() == "")
                    {
                        LsErrorMessage = "Subject missing";
                    }

                    if (LsBody == null || LsBody.Trim() == "")
                    {
                        LsErrorMessage = "Body content missing";
                    }

                    if (LsErrorMessage != "")
                    {
                        LsErrorMsg = LsErrorMessage;
                        return false;
                    }

                    LobjMailMessage.Priority = System.Net.Mail.MailPriority.Normal;

                    LobjSmtpClient = new System.Net.Mail.SmtpClient(LsSMTPServer);
                    if (LsSMTPUserName == "")
                    {
                        LobjSmtpClient.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                    }
                    else
                    {
                        LobjSmtpClient.Credentials = new System.Net.NetworkCredential(LsSMTPUserName, LsSMTPPassword);
                    }

                    LobjSmtpClient.EnableSsl = false;
                    if (LsSMTPEnableSsl == "Y")
                    {
                        LobjSmtpClient.EnableSsl = true;
                    }

                    // Same port rule as above: the setting must fit a 16-bit integer or the catch
                    // returns false.
                    LobjSmtpClient.Port = Convert.ToInt16(LsSMTPPort);

                    LobjSmtpClient.Send(LobjMailMessage);
                    LbError = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. The message, plus the inner exception's message
                // after ", " when present, goes to LsErrorMsg, and false is returned because
                // LbError was never set.
                LsErrorMsg = ex.Message.ToString();
                if (ex.InnerException != null)
                {
                    LsErrorMsg = LsErrorMsg + ", " + ex.InnerException.Message.ToString();
                }
            }
            finally
            {
                // Runs on every exit, including the early validation returns and the catch.
                if (LobjMailMessage != null)
                {
                    LobjMailMessage.Dispose();
                }
                LobjMailMessage = null;
                LobjMailSend = null;
                LobjMailReceive = null;
                LobjSmtpClient = null;
                LsMailTO = null;
                LsBody = null;
            }
            return LbError;
        }


        /// <param name="argMailTO">Email To, use (;) for multiple email address.</param>
        public bool SendMail(string argMailTO, string argMailCC, string argMailForm, string argSubject, string argMailBody, string argSMTPServer, string argFileType, string argCreatedDate, object[] LobjFileLists, string LsUserMail, ref string LsErrorMsg)
        {
            // Forwards with empty product, module and form IDs. Exceptions from SendMail_SMTP
            // reach the caller after LsErrorMsg has been filled.
            return SendMail_SMTP(argMailTO, argMailCC, argMailForm, argSubject, argMailBody, argSMTPServer, argFileType, argCreatedDate, LobjFileLists, LsUserMail, "", "", "", ref LsErrorMsg);
        }

        /// <summary>
        /// Subject and body come from the arguments, and CC addresses and file attachments are
        /// added. If argMailTO holds no non-blank entry, nothing is sent and false is returned with
        /// LsErrorMsg untouched.
        /// </summary>
        public bool SendMail_SMTP(string argMailTO, string argMailCC, string argMailForm, string argSubject, string argMailBody, string argSMTPServer, string argFileType, string argCreatedDate, object[] LobjFileLists, string LsUserMail, string LsProductID, string LsModuleID, string LsFormID, ref string LsErrorMsg)
        {
            System.Net.Mail.MailMessage LobjMailMessage = null;
            System.Net.Mail.MailAddress LobjMailSend = null;
            System.Net.Mail.MailAddress LobjMailReceive = null;
            System.Net.Mail.SmtpClient LobjSmtpClient = null;

            string[] LsMailTO = null;
            string[] LsMailCC = null;
            bool LbError = false;
            bool LbCC = false;

            try
            {
                string LsSMTPServer = "";
                string LsSMTPPort = "";
                string LsSMTPEnableSsl = "";
                string LsSMTPUserName = "";
                string LsSMTPPassword = "";
                string LsMAILFROM = "";
                string LsMAILSUBJECT = "";
                string LsMAILURL = "";
                string LsMAILBODY = "";

                GetSMTPSetting(ref LsSMTPServer, ref LsSMTPPort, ref LsSMTPEnableSsl, ref LsSMTPUserName, ref LsSMTPPassword, ref LsMAILFROM, ref LsMAILSUBJECT, ref LsMAILURL, ref LsMAILBODY, ref LsProductID, ref LsModuleID, ref LsFormID);

                // argSMTPServer is a fallback, used only when the session supplies no server.
                if (LsSMTPServer == "" && argSMTPServer != "")
                    LsSMTPServer = argSMTPServer;

                // The sender is always the configured MAILFROM. Whatever the caller passed in
                // argMailForm is overwritten before use.
                argMailForm = LsMAILFROM;

                if (LsUserMail == "")
                {
                    LsUserMail = argMailForm;
                }

                if (argMailForm == LsUserMail)
                {
                    LobjMailSend = new System.Net.Mail.MailAddress(argMailForm);
                }
                else
                {
                    LobjMailSend = new System.Net.Mail.MailAddress(argMailForm, LsUserMail);
                }

                LbCC = true;

                // Split runs even without a ';', so a single address becomes a one-entry array and
                // a null argMailTO throws into the catch.
                LsMailTO = argMailTO.Split(';');

                for (int i = 0; i < LsMailTO.Length; i++)
                {
                    if (LsMailTO[i].ToString().Trim() != "")
                    {
                        LobjMailReceive = new System.Net.Mail.MailAddress(LsMailTO[i].ToString().Trim());
                        LobjMailMessage = new System.Net.Mail.MailMessage(LobjMailSend, LobjMailReceive);
                        LobjMailMessage.ReplyTo = new System.Net.Mail.MailAddress(LsUserMail);
                        if ((LbCC))
                        {
                            for (int j = i + 1; j < LsMailTO.Length; j++)
                            {
                                if (LsMailTO[j].ToString().Trim() != "")
                                {
                                    LobjMailMessage.To.Add(new System.Net.Mail.MailAddress(LsMailTO[j].ToString().Trim()));
                                }
                            }
                        }

                        if (argMailCC == null)
                        {
                            argMailCC = "";
                        }

                        if (argMailCC != "")
                        {
                            LsMailCC = argMailCC.Split(';');

                            for (int j = 0; j < LsMailCC.Length; j++)
                            {
                                if (LsMailCC[j].ToString().Trim() != "")
                                {
                                    LobjMailMessage.CC.Add(new System.Net.Mail.MailAddress(LsMailCC[j].ToString().Trim()));
                                }
                            }
                        }

                        LobjMailMessage.IsBodyHtml = true;
                        LobjMailMessage.Subject = argSubject;
                        LobjMailMessage.Body = argMailBody;

                        string LsErrorMessage = "";
                        // When both subject and body are missing, the body message overwrites the
                        // subject one. This check runs before attachments are opened.
                        if (argSubject == null || argSubject.Trim() == "")
                        {
                            LsErrorMessage = "Subject missing";
                        }

                        if (argMailBody == null || argMailBody.Trim() == "")
                        {
                            LsErrorMessage = "Body content missing";
                        }

                        if (LsErrorMessage != "")
                        {
                            LsErrorMsg = LsErrorMessage;
                            return false;
                        }

                        // Entries become paths through ToString. Null entries and paths that do
                        // not exist at this moment are skipped without error, so the mail can go
                        // out with fewer attachments than were passed.
                        if (LobjFileLists != null)
                        {
                            for (int j = 0; j < LobjFileLists.Length; j++)
                            {
                                if (LobjFileLists[j] != null)
                                {
                                    if (System.IO.File.Exists(LobjFileLists[j].ToString()))
                                    {
                                        // Each Attachment opens its file. Disposing the message in
                                        // finally releases those files.
                                        LobjMailMessage.Attachments.Add(new System.Net.Mail.Attachment(LobjFileLists[j].ToString()));
                                    }
                                }
                            }
                        }

                        LobjMailMessage.IsBodyHtml = true;
                        LobjMailMessage.Priority = System.Net.Mail.MailPriority.Normal;

                        LobjSmtpClient = new System.Net.Mail.SmtpClient(LsSMTPServer);
                        if (LsSMTPUserName == "")
                        {
                            LobjSmtpClient.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                        }
                        else
                        {
                            LobjSmtpClient.Credentials = new System.Net.NetworkCredential(LsSMTPUserName, LsSMTPPassword);
                        }
                        LobjSmtpClient.EnableSsl = false;
                        // Only the exact value "Y" enables SSL.
                        if (LsSMTPEnableSsl == "Y")
                        {
                            LobjSmtpClient.EnableSsl = true;
                        }
                        // An empty or out-of-range port throws here, and the catch then rethrows
                        // it.
                        LobjSmtpClient.Port = Convert.ToInt16(LsSMTPPort);
                        LobjSmtpClient.Send(LobjMailMessage);
                        LbError = true;

                        // LbCC is always true, so only one message is sent, carrying all
                        // recipients.
                        if ((LbCC))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // LsErrorMsg is a ref parameter, so the caller keeps this text even though the
                // exception is rethrown.
                LsErrorMsg = ex.Message.ToString();
                if (ex.InnerException != null)
                {
                    LsErrorMsg = LsErrorMsg + ", " + ex.InnerException.Message.ToString();
                }

                throw ex;
            }
            finally
            {
                if (LobjMailMessage != null)
                {
                    LobjMailMessage.Dispose();
                }
                LobjMailMessage = null;
                LobjMailSend = null;
                LobjMailReceive = null;
                LobjSmtpClient = null;
                LsMailTO = null;
                LsMailCC = null;
            }
            return LbError;
        }

        /// <summary>
        /// Each session value overwrites its ref parameter only when non-null and non-empty, so the
        /// caller's initial values act as defaults. The password is stored encrypted and decrypted
        /// here through CoreCommon.DecryptString.
        /// </summary>
        private bool GetSMTPSetting(ref string LsSMTPServer, ref string LsSMTPPort, ref string LsSMTPEnableSsl, ref string LsSMTPUserName, ref string LsSMTPPassword, ref string LsMAILFROM, ref string LsMAILSUBJECT, ref string LsMAILURL, ref string LsMAILBODY, ref string LsProduct, ref string LsModule, ref string LsForm)
        {
            if (!string.IsNullOrEmpty(SessionVariables.SMTPServer()))
            {
                LsSMTPServer = SessionVariables.SMTPServer();
            }
            if (!string.IsNullOrEmpty(SessionVariables.SMTPPort()))
            {
                LsSMTPPort = SessionVariables.SMTPPort();
            }
            if (!string.IsNullOrEmpty(SessionVariables.SMTPEnableSsl()))
            {
                LsSMTPEnableSsl = SessionVariables.SMTPEnableSsl();
            }
            if (!string.IsNullOrEmpty(SessionVariables.SMTPUserName()))
            {
                LsSMTPUserName = SessionVariables.SMTPUserName();
            }
            if (!string.IsNullOrEmpty(SessionVariables.SMTPPassword()))
            {
                LsSMTPPassword = CoreCommon.DecryptString(SessionVariables.SMTPPassword());
            }
            if (!string.IsNullOrEmpty(SessionVariables.MAILFROM()))
            {
                LsMAILFROM = SessionVariables.MAILFROM();
            }
            // An AppSettings key that exists with an empty value still overwrites its parameter,
            // unlike the session values above, which must be non-empty.
            if (System.Configuration.ConfigurationManager.AppSettings["MAILSUBJECT"] != null)
            {
                LsMAILSUBJECT = System.Configuration.ConfigurationManager.AppSettings["MAILSUBJECT"].ToString();
            }
            if (System.Configuration.ConfigurationManager.AppSettings["MAILURL"] != null)
            {
                LsMAILURL = System.Configuration.ConfigurationManager.AppSettings["MAILURL"].ToString();
            }
            if (System.Configuration.ConfigurationManager.AppSettings["MAILBODY"] != null)
            {
                LsMAILBODY = System.Configuration.ConfigurationManager.AppSettings["MAILBODY"].ToString();
            }

            return true;
        }

        /// <summary>
        /// Decodes Base64, decrypts it with Triple DES keyed from keyPhrase, and returns UTF-8
        /// text. Any failure, including null input, invalid Base64 or bad padding, is swallowed and
        /// yields "", so callers cannot tell a failure from empty plaintext.
        /// </summary>
        public static string DecryptString(string toDecryptString)
        {
            string decryptedText = "";
            try
            {
                // Restores '+' signs that became spaces, as happens when Base64 passes through URL
                // form decoding. Valid Base64 never contains spaces.
                toDecryptString = toDecryptString.Replace(" ", "+");
	            System.Byte[] keyHash;
	            System.Byte[] encryptedBytes = Convert.FromBase64String(toDecryptString);
	            string keyPhrase = "DECRYPTION_KEY_PLACEHOLDER";
                MD5CryptoServiceProvider MD5CSP = new MD5CryptoServiceProvider();
                // The key phrase's UTF-7 bytes are hashed with MD5 into 16 bytes. Decryption only
                // recovers the text if the same phrase and encoding produced the encryption key.
                keyHash = MD5CSP.ComputeHash(Encoding.UTF7.GetBytes(keyPhrase));
                MD5CSP.Clear();
                System.Byte[] TDESKey = new System.Byte[24];
                System.Byte[] TBuffer;

	            int index = 0;
                // The 24-byte key is hash bytes 0–15, then hash bytes 0–6 in positions 16–22.
                // Position 23 is never assigned and keeps its zero default.
                for (index = 0; index < 16; index++)
                {
                    TDESKey[index] = keyHash[index];
                }
                for (index = 0; index < 7; index++)
                {
                    TDESKey[index + 16] = keyHash[index];
                }
                keyHash = null;
                TripleDESCryptoServiceProvider TDESAlgo = new TripleDESCryptoServiceProvider();
                TDESAlgo.Key = TDESKey;
                // ECB decrypts each 8-byte block on its own with no IV. TransformFinalBlock strips
                // the PKCS7 padding and throws when it is invalid.
                TDESAlgo.Mode = CipherMode.ECB;
                TDESAlgo.Padding = PaddingMode.PKCS7;
                TBuffer = TDESAlgo.CreateDecryptor().TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                TDESAlgo.Clear();
                encryptedBytes = null;
                decryptedText = new UTF8Encoding().GetString(TBuffer);
                TBuffer = null;
                keyPhrase = null;
            }
            catch { }
            return decryptedText;
        }

    }
}
