/*
 * Builds one System.Net.Mail message from properties set beforehand and sends it synchronously.
 * SendMail reads every setting only when it is called. The body can go out plain, or as an HTML
 * alternate view with linked images. The client gets credentials only when a user id is set.
 * SendMail returns true or throws; no failure is caught here.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace WebClub.CORE
{
    /// <summary>
    /// Sends one HTML mail over SMTP with the server settings its caller gives. With EmbedContent, each
    /// image the body names as src="cid:NAME" is embedded from the folder of PropertyFilePath.
    /// </summary>
    public class MailSender
    {
        public string SMTPServer { get; set; }
        public int MailServerPortNo { get; set; }
        public string MailFrom { get; set; }
        public string MailTo { get; set; }
        public string MailCC { get; set; }
        public string MailSubject { get; set; }
        public string MailBody { get; set; }
        public bool EmbedContent { get; set; }
        public string MailServerUserId { get; set; }
        public string MailServerPassword { get; set; }
        public string PropertyFilePath { get; set; }
        public bool MailServerSSLEnabled { get; set; }
        public string PATH { get; set; }
        public string PROPERTY_ID { get; set; }
        public string USER_ID { get; set; }

        public bool SendMail()
        {
            using (MailMessage LobjMailMessage = new MailMessage())
            {
                LobjMailMessage.From = new MailAddress(MailFrom);
                LobjMailMessage.To.Add(MailTo.Replace(';', ','));
                if (!string.IsNullOrEmpty(MailCC))
                {
                    LobjMailMessage.CC.Add(MailCC.Replace(';', ','));
                }
                LobjMailMessage.Subject = MailSubject;
                LobjMailMessage.IsBodyHtml = true;
                LobjMailMessage.Body = MailBody;
                if (EmbedContent)
                {
                    // The body is repeated in an alternate view because linked resources can only
                    // be attached to a view.
                    AlternateView LobjView = AlternateView.CreateAlternateViewFromString(MailBody, null, "text/html");
                    // PropertyFilePath may be the folder itself or a file inside it: for
                    // "/site/p1/setup.cfg", when that is not a folder, images are looked up in
                    // "/site/p1".
                    string LsDir = Directory.Exists(PropertyFilePath) ? PropertyFilePath : Path.GetDirectoryName(PropertyFilePath);
                    // Each cid: reference such as src="cid:logo.png" is matched. LsDir/logo.png is
                    // attached with ContentId "logo.png", so the reference resolves inside the
                    // mail. A named file that does not exist is skipped.
                    foreach (Match LobjMatch in Regex.Matches(MailBody, "src=\"cid:([^\"]+)\"", RegexOptions.IgnoreCase))
                    {
                        string LsFile = Path.Combine(LsDir, LobjMatch.Groups[1].Value);
                        if (File.Exists(LsFile))
                        {
                            LinkedResource LobjResource = new LinkedResource(LsFile);
                            LobjResource.ContentId = LobjMatch.Groups[1].Value;
                            LobjView.LinkedResources.Add(LobjResource);
                        }
                    }
                    LobjMailMessage.AlternateViews.Add(LobjView);
                }

                SmtpClient LobjSmtpClient = new SmtpClient(SMTPServer, MailServerPortNo);
                if (!string.IsNullOrEmpty(MailServerUserId))
                {
                    LobjSmtpClient.Credentials = new System.Net.NetworkCredential(MailServerUserId, MailServerPassword);
                }
                LobjSmtpClient.EnableSsl = MailServerSSLEnabled;
                LobjSmtpClient.Send(LobjMailMessage);
            }
            return true;
        }
    }
}
