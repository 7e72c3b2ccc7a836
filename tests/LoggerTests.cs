/*
 * Tests the static Logger against fresh temporary folders. Each Initialize archives the previous
 * Log.txt into Logs-old as a numbered file and keeps the count in Logs.meta. Entries are numbered
 * from zero, timed and typed, and console echo follows LogToUnityConsole.
 */
using System;
using System.IO;
using Xunit;

namespace Titan.Tests
{
    // Logger is static: every test stays in this one class, so none run at once.
    public class LoggerTests {
        /// <summary>
        /// Matches the separators around a two-digit hours:minutes:seconds stamp that sits between
        /// the entry number and the level.
        /// </summary>
        private const string TIME = @" :: \d\d:\d\d:\d\d :: ";

        /// <summary>
        /// A random name under the temp folder keeps each test from reading another test's Log.txt.
        /// </summary>
        private static string NewFolder() {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static string[] Lines(string dir) {
            return File.ReadAllLines(Path.Combine(dir, "Log.txt"));
        }

        [Fact]
        public void InitializeArchivesTheLastLogAndCountsInTheMetaFile() {
            string dir = NewFolder();
            string meta = Path.Combine(dir, "Logs-old", "Logs.meta");

            Logger.Initialize(dir);
            Assert.True(Directory.Exists(Path.Combine(dir, "Logs-old")));
            Assert.False(File.Exists(meta));
            Logger.Log("first");

            // The trailing slash checks that a path ending in a separator archives into the same
            // Logs-old folder.
            Logger.Initialize(dir + "/");
            Assert.False(File.Exists(Path.Combine(dir, "Log.txt")));
            // The expected text ends in a bare \n, so each entry is written with that line ending.
            Assert.EndsWith("Info :: first\n", File.ReadAllText(Path.Combine(dir, "Logs-old", "Log_1.txt")));
            Assert.Equal("1", File.ReadAllText(meta));
            Logger.Log("second");

            Logger.Initialize(dir);
            Assert.EndsWith("Info :: second\n", File.ReadAllText(Path.Combine(dir, "Logs-old", "Log_2.txt")));
            Assert.Equal("2", File.ReadAllText(meta));
        }

        [Fact]
        public void EntriesAreNumberedTimedAndTyped() {
            string dir = NewFolder();
            Logger.Initialize(dir);
            Logger.Log("info");
            Logger.LogWarning("warning");
            Logger.LogError("error");
            Logger.LogException(new InvalidOperationException("boom"));

            string[] lines = Lines(dir);
            Assert.Equal(4, lines.Length);
            Assert.Matches("^0" + TIME + "Info :: info$", lines[0]);
            Assert.Matches("^1" + TIME + "Warning :: warning$", lines[1]);
            Assert.Matches("^2" + TIME + "Error :: error$", lines[2]);
            Assert.Matches("^3" + TIME + "Exception :: System.InvalidOperationException: boom$", lines[3]);

            // Initializing the same folder again restarts the entry numbering at 0.
            Logger.Initialize(dir);
            Logger.Log(42);
            Assert.Matches("^0" + TIME + "Info :: 42$", Lines(dir)[0]);
        }

        [Fact]
        public void ConsoleEchoFollowsLogToUnityConsole() {
            string dir = NewFolder();
            TextWriter stdout = Console.Out, stderr = Console.Error;
            StringWriter output = new StringWriter(), errors = new StringWriter();
            // The UnityEngine stub writes Log and LogWarning to Console.Out and LogError to
            // Console.Error, so these two writers capture the echo.
            Console.SetOut(output);
            Console.SetError(errors);
            try {
                Logger.Initialize(dir);
                Logger.LogToUnityConsole = true;
                Logger.Log("info");
                Logger.LogWarning("warning");
                Logger.LogError("error");
                Logger.LogException("exception");
                Logger.LogToUnityConsole = false;
                Logger.Log("quiet");
            } finally {
                // The flag is static, so it is restored even on failure to keep later tests
                // echoing.
                Logger.LogToUnityConsole = true;
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
            // Echo lines take the form #number, tab, message, with no time or level, and the quiet
            // entry appears in neither stream.
            Assert.Equal("#0\tinfo\n#1\twarning\n", output.ToString());
            Assert.Equal("#2\terror\n#3\texception\n", errors.ToString());
            // With the echo off, the entry is still written to the file as entry 4.
            Assert.Matches("^4" + TIME + "Info :: quiet$", Lines(dir)[4]);
        }
    }
}
