/*
 * Runs the example program's Main with a name and a game time, capturing the console to check its
 * options line, its notices and kills, and that the final score equals the sum of the kills.
 * Dispose puts back a standard output with auto-flush and clears the engine.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Valrito.ToachMove.Example;
using Xunit;

namespace Valrito.ToachMove.Tests
{
    public class StartTests : IDisposable
    {
        [Fact]
        public void ExamplePlaysAGameWhoseFinalScoreIsTheKillsSum()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Program.Main(new[] { "Ann", "15" });
            string text = output.ToString();

            Assert.Contains("Options: name Ann, game time 15 s", text);
            Assert.Contains("5 Seconds remaining", text);
            Assert.Contains("kill: ", text);
            // The two captured numbers must match, and neither may be zero.
            Match final = Regex.Match(text, @"Final score: (\d+) \(the kills add up to (\d+)\)");
            Assert.True(final.Success, text);
            Assert.Equal(final.Groups[2].Value, final.Groups[1].Value);
            Assert.NotEqual("0", final.Groups[1].Value);
            // The list entry is compared with the manager's score after Main returns, because
            // later kills raise it past the panel's figure.
            string scoreList = text.Substring(text.IndexOf("Score list:"));
            // Kills during the end panel's fade count for the list, not for the panel.
            Assert.Contains("\nAnn " + UnityEngine.Object.FindObjectOfType<GameManager>().Score, scoreList.Replace("\r", ""));
        }

        public void Dispose()
        {
            // A fresh auto-flushing writer on standard output replaces the StringWriter set in the
            // test.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            UnityEngine.Engine.Clear();
        }
    }
}
