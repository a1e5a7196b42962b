using System;
using System.IO;

namespace WebClub.CORE.Tests.MembersA
{
    /// <summary>What the SQL Server stand-in's journal received after a mark: to see that a refused job called nothing.</summary>
    public static class Journal
    {
        private static string FilePath { get { return Path.Combine(StandIn.Answers, "journal.txt"); } }

        public static long Mark()
        {
            return File.Exists(FilePath) ? new FileInfo(FilePath).Length : 0;
        }

        public static string Since(long LiMark)
        {
            if (!File.Exists(FilePath))
            {
                return "";
            }
            using (FileStream LobjStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                LobjStream.Seek(LiMark, SeekOrigin.Begin);
                return new StreamReader(LobjStream).ReadToEnd();
            }
        }
    }

    /// <summary>A variant answer of a procedure for one test (a refusal); Dispose puts the original back.</summary>
    public sealed class VariantAnswer : IDisposable
    {
        private readonly string FsPath;
        private readonly string FsOriginal;

        public VariantAnswer(string LsProcedure, string LsXml)
        {
            FsPath = Path.Combine(StandIn.Answers, LsProcedure + ".xml");
            FsOriginal = File.Exists(FsPath) ? File.ReadAllText(FsPath) : null;
            File.WriteAllText(FsPath, LsXml);
        }

        public void Dispose()
        {
            if (FsOriginal == null)
            {
                File.Delete(FsPath);
            }
            else
            {
                File.WriteAllText(FsPath, FsOriginal);
            }
        }
    }
}
