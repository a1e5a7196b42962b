/*
 * Reads mail that the local SMTP server wrote into its Maildir "new" folder and turns it into
 * searchable plain text. Find filters files by write time, newest first, and returns the first one
 * whose decoded text contains both the recipient and the subject. Decoding unfolds headers,
 * replaces MIME encoded words, appends decoded base64 parts after the original text, and finally
 * resolves quoted-printable escapes across everything.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace WebClub.CORE.Tests.MailUtils
{
    /// <summary>The mails the local SMTP server kept in its Maildir, read as plain text.</summary>
    public static class MailBox
    {
        /// <summary>
        /// The "new" subfolder of the Maildir, where each delivered mail is a separate file.
        /// </summary>
        private const string NewMailDir = "/tmp/webclub-mail/new";

        /// <summary>The newest mail since LdtSince whose envelope names LsRecipient and whose subject holds LsSubject: its headers and decoded body.</summary>
        public static string Find(string LsRecipient, string LsSubject, DateTime LdtSince)
        {
            Assert.True(Directory.Exists(NewMailDir), "no Maildir at " + NewMailDir);
            // Files written up to 2 seconds before LdtSince still count, to allow for timestamp
            // and clock differences. They are checked newest first, so the latest matching mail
            // wins.
            foreach (FileInfo LobjFile in new DirectoryInfo(NewMailDir).GetFiles().Where(f => f.LastWriteTimeUtc >= LdtSince.AddSeconds(-2)).OrderByDescending(f => f.LastWriteTimeUtc))
            {
                string LsMail = Decode(File.ReadAllText(LobjFile.FullName));
                // The recipient match ignores case, but the subject match does not.
                if (LsMail.IndexOf(LsRecipient, StringComparison.OrdinalIgnoreCase) >= 0 && LsMail.Contains(LsSubject))
                {
                    return LsMail;
                }
            }
            // Assert.Fail throws, so the return below it is never reached.
            Assert.Fail("no mail to " + LsRecipient + " with subject " + LsSubject);
            return null;
        }

        /// <summary>Unfolds the headers and decodes encoded words, base64 parts and quoted-printable text.</summary>
        private static string Decode(string LsRaw)
        {
            // Line endings are normalized to "\n", then every line that starts with a space or tab
            // is joined to the line before it. For example, "Subject: a\n b" becomes "Subject: a
            // b".
            string LsText = Regex.Replace(LsRaw.Replace("\r\n", "\n"), "\n[ \t]+", " ");
            // An encoded word "=?charset?B?text?=" is base64-decoded as UTF-8 whatever charset it
            // names. A Q word has '_' turned into a space and then quoted-printable decoding.
            LsText = Regex.Replace(LsText, @"=\?[^?]+\?([BbQq])\?([^?]*)\?=", m => m.Groups[1].Value.ToUpper() == "B"
                ? Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[2].Value))
                : QuotedPrintable(m.Groups[2].Value.Replace('_', ' ')));
            StringBuilder LsbOut = new StringBuilder(LsText);
            // After a "Content-Transfer-Encoding: base64" line, the pattern skips the rest of that
            // part's headers up to the blank line, then captures the run of base64 lines.
            foreach (Match LobjPart in Regex.Matches(LsText, @"Content-Transfer-Encoding: base64[^\n]*\n(?:[^\n]+\n)*\n((?:[A-Za-z0-9+/=]+\n)+)", RegexOptions.IgnoreCase))
            {
                // Decoded parts are appended after the original text, not put in its place, so
                // searches match both the raw and the decoded content.
                LsbOut.Append("\n").Append(Encoding.UTF8.GetString(Convert.FromBase64String(LobjPart.Groups[1].Value.Replace("\n", ""))));
            }
            return QuotedPrintable(LsbOut.ToString());
        }

        private static string QuotedPrintable(string LsText)
        {
            // A soft line break ("=" at the end of a line) is removed, so the split line joins
            // back up.
            LsText = LsText.Replace("=\n", "");
            // Each "=XX" with upper-case hex becomes one character with that code, so "=41" gives
            // "A". Multi-byte UTF-8 sequences stay as separate characters.
            return Regex.Replace(LsText, "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }
    }
}
