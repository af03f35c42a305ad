using System;
using System.IO;

namespace DraneRex
{
    // Size-capped plain-text log in the run folder — the first file to open when a support session
    // ends badly. Every entry beats a blank failure.
    internal static class Log
    {
        private static string path;
        private static readonly object Gate = new object();

        public static void Start(string folder)
        {
            // Each start empties the previous run's log. If that fails, path stays null and every
            // Write is silently skipped.
            try { path = Path.Combine(folder, "log.txt"); File.WriteAllText(path, ""); }
            catch (Exception) { path = null; }
        }

        public static void Write(string line)
        {
            if (path == null) return;
            // Serializes the size check and the append across threads.
            lock (Gate)
            {
                try
                {
                    FileInfo fi = new FileInfo(path);
                    // Size is checked before appending, so the file can pass 1 MB by one line.
                    // After that, new entries are dropped.
                    if (!fi.Exists || fi.Length <= 1024 * 1024) // cap at ~1 MB
                        File.AppendAllText(path, DateTime.Now.ToString("HH:mm:ss ") + line + Environment.NewLine);
                }
                catch (Exception) { }
            }
        }
    }
}
