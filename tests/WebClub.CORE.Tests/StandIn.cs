using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebClub.CORE.Tests
{
    /// <summary>Where the tests find the SQL Server stand-in's answers and its journal, and the ConfigPath they pass.</summary>
    public static class StandIn
    {
        // Not HostingEnvironment: under Mono, touching it empties the plain tests' AppSettings.
        private static readonly string OutDir = AppDomain.CurrentDomain.GetData(".appPath") is string LsAppPath ? Path.GetDirectoryName(LsAppPath.TrimEnd('/')) : AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The web application's physical path, where its settings live (also the WebHost's application folder).</summary>
        public static readonly string ConfigPath = Path.Combine(OutDir, "ConfigPath") + Path.DirectorySeparatorChar;

        /// <summary>
        /// Three folders up from the output folder, outside the build output.
        /// </summary>
        public static readonly string Answers = Path.GetFullPath(Path.Combine(OutDir, "..", "..", "..", "Answers"));

        /// <summary>The parameters of the last call of a procedure (or of a statement on a table) in the journal.</summary>
        public static Dictionary<string, string> LastCall(string LsName)
        {
            Dictionary<string, string> LobjLast = null;
            Dictionary<string, string> LobjCurrent = null;
            // A missing journal makes File.ReadAllLines throw here; Calls returns 0 instead.
            foreach (string LsLine in File.ReadAllLines(Path.Combine(Answers, "journal.txt")))
            {
                if (LsLine.StartsWith("EXEC ") || LsLine.StartsWith("SQL "))
                {
                    // EXEC lines must name the procedure exactly; SQL lines only need to contain
                    // the name anywhere, in any case, e.g. a table name.
                    bool LbMatch = LsLine.StartsWith("EXEC ") ? LsLine.Substring(5).Trim() == LsName : LsLine.IndexOf(LsName, StringComparison.OrdinalIgnoreCase) >= 0;
                    // Any other call header resets this to null, so its parameter lines are never
                    // added to the sought call. A later match replaces the earlier one, so the
                    // last call wins.
                    LobjCurrent = LbMatch ? new Dictionary<string, string>() : null;
                    if (LbMatch)
                    {
                        LobjCurrent["SQL"] = LsLine;
                        LobjLast = LobjCurrent;
                    }
                }
                else if (LobjCurrent != null && LsLine.StartsWith("@"))
                {
                    int LiEq = LsLine.IndexOf('=');
                    // The split is at the first '=', so a value may itself contain '='. The key
                    // keeps its leading '@'.
                    LobjCurrent[LsLine.Substring(0, LiEq)] = LsLine.Substring(LiEq + 1);
                }
            }
            // A name that never appears fails the test here rather than returning null.
            Assert.True(LobjLast != null, "no call of " + LsName + " in the journal");
            return LobjLast;
        }

        /// <summary>How many calls of a procedure (of anything at all, when null) the journal holds so far.</summary>
        public static int Calls(string LsProcedure)
        {
            string LsJournal = Path.Combine(Answers, "journal.txt");
            if (!File.Exists(LsJournal))
            {
                return 0;
            }
            int LiCalls = 0;
            foreach (string LsLine in File.ReadAllLines(LsJournal))
            {
                // With a name, only EXEC lines count; SQL statements are counted only when the
                // name is null.
                if (LsProcedure == null ? LsLine.StartsWith("EXEC ") || LsLine.StartsWith("SQL ") : LsLine.StartsWith("EXEC ") && LsLine.Substring(5).Trim() == LsProcedure)
                {
                    LiCalls++;
                }
            }
            return LiCalls;
        }

        /// <summary>An answer that refuses a save: return_status 0 with the error code.</summary>
        public static string Refusal(string LsErrorCode)
        {
            return "<NewDataSet><Output><error_code>" + LsErrorCode + "</error_code><return_status>0</return_status></Output></NewDataSet>";
        }

        /// <summary>Runs the job with the procedure answering LsXml (no file at all, i.e. a missing procedure, when null), then puts its answer file back.</summary>
        public static T WithAnswer<T>(string LsProcedure, string LsXml, Func<T> LobjJob)
        {
            string LsFile = Path.Combine(Answers, LsProcedure + ".xml");
            // Kept as bytes so the restored file is identical, whatever its encoding.
            byte[] LarrOriginal = File.Exists(LsFile) ? File.ReadAllBytes(LsFile) : null;
            try
            {
                if (LsXml == null)
                {
                    File.Delete(LsFile);
                }
                else
                {
                    File.WriteAllText(LsFile, LsXml);
                }
                return LobjJob();
            }
            finally
            {
                // With no file before, the one written is removed; File.Delete on a missing file
                // does nothing.
                if (LarrOriginal == null)
                {
                    File.Delete(LsFile);
                }
                else
                {
                    File.WriteAllBytes(LsFile, LarrOriginal);
                }
            }
        }

        /// <summary>Runs the job with the procedure answering LsXml (no file at all when null), then puts its answer file back.</summary>
        public static void WithAnswer(string LsProcedure, string LsXml, Action LobjJob)
        {
            WithAnswer(LsProcedure, LsXml, () => { LobjJob(); return true; });
        }
    }
}
