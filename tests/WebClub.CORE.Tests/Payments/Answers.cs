using System;
using System.IO;

namespace WebClub.CORE.Tests.Payments
{
    /// <summary>A variant answer for one call (a refusal, or no procedure at all), the shared answer put back after it.</summary>
    internal static class Answers
    {
        public static void With(string LsProcedure, string LsXml, Action LobjCall)
        {
            string LsPath = Path.Combine(StandIn.Answers, LsProcedure + ".xml");
            string LsOriginal = File.Exists(LsPath) ? File.ReadAllText(LsPath) : null;
            try
            {
                if (LsXml == null)
                {
                    File.Delete(LsPath);
                }
                else
                {
                    File.WriteAllText(LsPath, LsXml);
                }
                LobjCall();
            }
            finally
            {
                if (LsOriginal == null)
                {
                    File.Delete(LsPath);
                }
                else
                {
                    File.WriteAllText(LsPath, LsOriginal);
                }
            }
        }

        public static string Refusal(string LsErrorCode)
        {
            return "<NewDataSet><Output><error_code>" + LsErrorCode + "</error_code><return_status>0</return_status></Output></NewDataSet>";
        }

        public static bool Called(string LsProcedure)
        {
            return File.ReadAllText(Path.Combine(StandIn.Answers, "journal.txt")).Contains("EXEC " + LsProcedure + "\n");
        }
    }
}
