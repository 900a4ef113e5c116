/*
 * Runs the example program as a separate dotnet process from the test output folder. It reads all
 * of the program's standard output, then checks the exit code and three lines printed by the
 * adventure run.
 */
using System;
using System.Diagnostics;
using Xunit;

/// <summary>
/// The start, run as the README runs it.
/// </summary>
public class ExampleTests
{
    [Fact]
    public void AdventureRunKillsTheEnemiesAndReachesTheNextLevel()
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "Example.dll Adventure")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true,
        };
        using (Process example = Process.Start(start))
        {
            // Standard output is read to the end before WaitForExit, so the child cannot stall on
            // a full output pipe while the test waits for it to exit.
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();

            Assert.Equal(0, example.ExitCode);
            Assert.Contains("HSPickupNextLevel appears", output);
            Assert.Contains("scenes loaded: MSSceneLevelAdventure1_1 -> MSSceneLevelAdventure1_2", output);
            Assert.Contains("script errors: 0", output);
        }
    }
}
