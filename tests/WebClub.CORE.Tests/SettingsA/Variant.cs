using System;
using System.IO;

namespace WebClub.CORE.Tests.SettingsA
{
    /// <summary>Puts a variant answer (or none, when LsXml is null) in place of a procedure's answer file until disposed.</summary>
    public sealed class Variant : IDisposable
    {
        private readonly string LsPath;
        private readonly string LsOriginal;

        public Variant(string LsProcedure, string LsXml)
        {
            LsPath = Path.Combine(StandIn.Answers, LsProcedure + ".xml");
            LsOriginal = File.Exists(LsPath) ? File.ReadAllText(LsPath) : null;
            if (LsXml == null)
                File.Delete(LsPath);
            else
                File.WriteAllText(LsPath, LsXml);
        }

        /// <summary>An answer that refuses a save: return_status 0 with the error code.</summary>
        public static Variant Refusal(string LsProcedure, string LsErrorCode)
        {
            return new Variant(LsProcedure, "<NewDataSet><Output><return_status>0</return_status><error_code>" + LsErrorCode + "</error_code></Output></NewDataSet>");
        }

        /// <summary>How many calls of a procedure the journal holds so far.</summary>
        public static int Calls(string LsProcedure)
        {
            string LsJournal = Path.Combine(StandIn.Answers, "journal.txt");
            return File.Exists(LsJournal) ? Array.FindAll(File.ReadAllLines(LsJournal), LsLine => LsLine == "EXEC " + LsProcedure).Length : 0;
        }

        public void Dispose()
        {
            if (LsOriginal == null)
                File.Delete(LsPath);
            else
                File.WriteAllText(LsPath, LsOriginal);
        }
    }
}
