/*
 * Checks log.txt in the folder given to Log.Start. Start empties any earlier file, and Write
 * appends one timed line. A file already at 1 MiB takes one more line, and a folder that cannot be
 * written makes Write do nothing.
 */
using System;
using System.IO;
using Xunit;

namespace DraneRex.Tests
{
    public sealed class LogTests
    {
        private static string NewFolder()
        {
            // A GUID in N format gives each test its own folder, so no two tests share a log.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void StartEmptiesTheOldLogAndWriteAppendsTimedLines()
        {
            string folder = NewFolder(), path = Path.Combine(folder, "log.txt");
            File.WriteAllText(path, "last run\n");
            Log.Start(folder);
            Assert.Equal("", File.ReadAllText(path));

            Log.Write("Banner shown");
            // Each line is an hours:minutes:seconds stamp of two digits each, a space, the message
            // and the platform newline.
            Assert.Matches(@"^\d\d:\d\d:\d\d Banner shown" + Environment.NewLine + "$", File.ReadAllText(path));
        }

        [Fact]
        public void AFullLogTakesOneMoreLineThenDropsTheRest()
        {
            string folder = NewFolder(), path = Path.Combine(folder, "log.txt");
            Log.Start(folder);
            // Writing 1,048,576 characters brings the file to the 1 MiB mark before the two
            // writes.
            File.WriteAllText(path, new string('a', 1024 * 1024));
            Log.Write("last");
            Log.Write("dropped");
            string text = File.ReadAllText(path);
            Assert.EndsWith(" last" + Environment.NewLine, text);
            Assert.DoesNotContain("dropped", text);
        }

        [Fact]
        public void AFolderThatCannotBeWrittenTurnsWriteIntoNothing()
        {
            string folder = Path.Combine(NewFolder(), "missing");
            Log.Start(folder);
            Log.Write("lost");
            // Write must neither throw nor create the missing folder.
            Assert.False(Directory.Exists(folder));
        }
    }
}
