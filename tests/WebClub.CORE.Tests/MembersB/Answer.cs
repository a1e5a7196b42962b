using System;
using System.IO;
using System.Linq;

namespace WebClub.CORE.Tests.MembersB
{
    /// <summary>Variant answers of a procedure for one call (the original is put back), and the journal's call count.</summary>
    internal static class Answer
    {
        public static void With(string LsProc, string LsXml, Action LobjJob)
        {
            string LsFile = Path.Combine(StandIn.Answers, LsProc + ".xml");
            string LsOriginal = File.Exists(LsFile) ? File.ReadAllText(LsFile) : null;
            if (LsXml == null)
            {
                File.Delete(LsFile);
            }
            else
            {
                File.WriteAllText(LsFile, LsXml);
            }
            try
            {
                LobjJob();
            }
            finally
            {
                if (LsOriginal == null)
                {
                    File.Delete(LsFile);
                }
                else
                {
                    File.WriteAllText(LsFile, LsOriginal);
                }
            }
        }

        public static void Missing(string LsProc, Action LobjJob)
        {
            With(LsProc, null, LobjJob);
        }

        public static string Refusal(string LsErrorCode)
        {
            return "<NewDataSet><Output><return_status>0</return_status><error_code>" + LsErrorCode + "</error_code></Output></NewDataSet>";
        }

        public static int Calls(string LsProc)
        {
            string LsJournal = Path.Combine(StandIn.Answers, "journal.txt");
            return File.Exists(LsJournal) ? File.ReadAllLines(LsJournal).Count(LsLine => LsLine.Trim() == "EXEC " + LsProc) : 0;
        }

        public static string NotFound(string LsProc)
        {
            return "Could not find stored procedure '" + LsProc + "'.";
        }
    }
}
