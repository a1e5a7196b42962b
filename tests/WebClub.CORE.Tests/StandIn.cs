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

        public static readonly string Answers = Path.GetFullPath(Path.Combine(OutDir, "..", "..", "..", "Answers"));

        /// <summary>The parameters of the last call of a procedure (or of a statement on a table) in the journal.</summary>
        public static Dictionary<string, string> LastCall(string LsName)
        {
            Dictionary<string, string> LobjLast = null;
            Dictionary<string, string> LobjCurrent = null;
            foreach (string LsLine in File.ReadAllLines(Path.Combine(Answers, "journal.txt")))
            {
                if (LsLine.StartsWith("EXEC ") || LsLine.StartsWith("SQL "))
                {
                    bool LbMatch = LsLine.StartsWith("EXEC ") ? LsLine.Substring(5).Trim() == LsName : LsLine.IndexOf(LsName, StringComparison.OrdinalIgnoreCase) >= 0;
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
                    LobjCurrent[LsLine.Substring(0, LiEq)] = LsLine.Substring(LiEq + 1);
                }
            }
            Assert.True(LobjLast != null, "no call of " + LsName + " in the journal");
            return LobjLast;
        }
    }
}
