/*
 * Checks the licence prompt: the Title is blocked until Yes is clicked, each answer is written as
 * the first line of the licence file, and No quits so that the prompt appears again on the next
 * run.
 */
using System.IO;
using Xunit;

public class PlayerTests
{
    const string Licence = "Assets/StreamingAssets/LicenceAccept.txt";

    [Fact]
    public void TitleWaitsBehindTheLicencePromptUntilYes()
    {
        using (var run = new PlayerRun())
        {
            string shown = run.Play("wait 1\nclick Start\nshow LicenceCanvas\nclick Yes\nshow LicenceCanvas\n");
            Assert.Contains("[Title]", shown);
            Assert.Contains("blocked: Start", shown);
            // Splitting on the scene header puts the first show in parts[1] and the show after Yes
            // in parts[2].
            string[] parts = shown.Split(new[] { "[Title]" }, System.StringSplitOptions.None);
            Assert.DoesNotContain("[canvas disabled]", parts[1]);
            Assert.Contains("LicenceCanvas [canvas disabled]", parts[2]);
            // Yes writes OK, which tells the next run that the licence was accepted.
            Assert.Equal("OK", File.ReadAllLines(run.PathOf(Licence))[0]);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void NoQuitsAndThePromptShowsAgainOnTheNextRun()
    {
        using (var run = new PlayerRun())
        {
            run.Play("wait 1\nclick No\nwait 1\nshow\n");
            Assert.Equal("No", File.ReadAllLines(run.PathOf(Licence))[0]);
            Assert.Contains("Application.Quit", run.Log);
            string again = run.Play("wait 1\nshow LicenceCanvas\n");
            Assert.DoesNotContain("[canvas disabled]", again);
        }
    }
}
