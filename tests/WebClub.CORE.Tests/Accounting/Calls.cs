using System;
using System.IO;
using System.Linq;

namespace WebClub.CORE.Tests.Accounting
{
    /// <summary>Counts calls in the stand-in's journal, and swaps a procedure's answer for one call.</summary>
    internal static class Calls
    {
        public static int Count(string LsProcedure)
        {
            string LsJournal = Path.Combine(StandIn.Answers, "journal.txt");
            return File.Exists(LsJournal) ? File.ReadAllLines(LsJournal).Count(LsLine => LsLine == "EXEC " + LsProcedure) : 0;
        }

        /// <summary>Runs the job with the procedure answering LsAnswer (no file at all when null), then puts the file back.</summary>
        public static T WithAnswer<T>(string LsProcedure, string LsAnswer, Func<T> LobjJob)
        {
            string LsFile = Path.Combine(StandIn.Answers, LsProcedure + ".xml");
            string LsOriginal = File.Exists(LsFile) ? File.ReadAllText(LsFile) : null;
            try
            {
                if (LsAnswer == null) { File.Delete(LsFile); } else { File.WriteAllText(LsFile, LsAnswer); }
                return LobjJob();
            }
            finally
            {
                if (LsOriginal == null) { File.Delete(LsFile); } else { File.WriteAllText(LsFile, LsOriginal); }
            }
        }

        public static string Refusal(string LsErrorCode)
        {
            return "<NewDataSet><Output><error_code>" + LsErrorCode + "</error_code><return_status>0</return_status></Output></NewDataSet>";
        }
    }
}
