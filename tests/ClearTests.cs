using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static PlayerRun;

public class ClearTests
{
    /// <summary>
    /// Relative to the run's folder through run.PathOf. Games writes this file before a run, and
    /// AGameOverRecordsAndPostsItsScoreWhichTheClearScreenShows reads it back after one.
    /// </summary>
    const string Record = "YOUR_RECORD/saveData.csv";

    /// <summary>Plays the stage to its end as a user who lets the balls go: the racket parked at the
    /// left, the ball sped up (↑), Next when a stage is cleared, Clear (game over) when it shows.</summary>
    static readonly string ToTheEnd = "mouse 0 360\nwait 4.5\n" + string.Concat(Enumerable.Repeat("key UpArrow\n", 10))
        + string.Concat(Enumerable.Repeat("wait 2\nclick Next\nclick Clear\n", 75));

    /// <summary>The scene of each `show`, in order.</summary>
    static string Scenes(string shown) => string.Join(" ", Regex.Matches(shown, @"(?m)^\[(\w+)\] time ").Cast<Match>().Select(m => m.Groups[1].Value));

    /// <summary>Writes saveData.csv as BlockNumber does: per game a score line and a " MM/dd HH:mm" line, UTF-8 with a BOM.</summary>
    static void Games(PlayerRun run, params string[] scoreAndDay)
    {
        Directory.CreateDirectory(run.PathOf("YOUR_RECORD"));
        File.WriteAllText(run.PathOf(Record), string.Concat(scoreAndDay.Select(g => g.Substring(0, g.IndexOf(' ')) + Environment.NewLine + g.Substring(g.IndexOf(' ')) + Environment.NewLine)), new UTF8Encoding(true));
    }

    [Fact]
    public void RankingShowsThisGameAndTheTopThreeOfOneTwoAndMoreGames()
    {
        using (var run = new PlayerRun())
        {
            Games(run, "12 05/01 10:00");
            string one = run.Play("wait 0.2\nshow Ranking\n", "clear");
            // Empty ranking slots read "0 00/00 00:00" with one space, while real entries have two
            // spaces between score and day.
            Has(one, "ScoreResult \" :  12\"", "TimeResult \" :  05/01 10:00\"", "First \"1st : 12  05/01 10:00\"", "Second \"2nd : 0 00/00 00:00\"",
                "Third \"3rd : 0 00/00 00:00\"");
            Assert.Equal("", run.Errors);

            Games(run, "5 05/01 10:00", "20 05/02 11:00");
            string two = run.Play("wait 0.2\nshow Ranking\n", "clear");
            // The last game, 20, is also the best. So ScoreResult alone can't tell the latest game
            // from the best one; the five-game case below does.
            Has(two, "ScoreResult \" :  20\"", "First \"1st : 20  05/02 11:00\"", "Second \"2nd : 5  05/01 10:00\"", "Third \"3rd : 0 00/00 00:00\"");
            Assert.Equal("", run.Errors);

            // Five games, the last neither best nor worst: each time follows its score through the sort.
            Games(run, "5 05/01 10:00", "20 05/02 11:00", "8 05/03 12:00", "15 05/04 13:00", "9 05/05 14:00");
            string five = run.Play("wait 0.2\nshow Ranking\n", "clear");
            // Sorted, the five scores are 20, 15, 9, 8, 5. The latest game, 9, lands third and
            // keeps its own day, 05/05 14:00.
            Has(five, "ScoreResult \" :  9\"", "TimeResult \" :  05/05 14:00\"", "First \"1st : 20  05/02 11:00\"", "Second \"2nd : 15  05/04 13:00\"",
                "Third \"3rd : 9  05/05 14:00\"");
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void WorldRankingDownloadsOnceAndListsTheTopTenAndYourRanks()
    {
        // Row i gets id i+1, stage 1, day 04/(i+1) and the score. For example, index 4 holds 40,
        // dated 04/05, and comes first.
        int[] scores = { 3, 25, 7, 12, 40, 1, 18, 9, 30, 5, 22, 15 };
        using (var run = new PlayerRun())
        using (var server = new Server(run.PathOf("server"), scores.Select((s, i) => $"{i + 1},1,04/{i + 1:00} 10:00,2024/04/{i + 1:00} 10:00:00,{s}").ToArray()))
        {
            Games(run, "20 05/01 10:00", "10 05/02 11:00");
            string shown = run.Play("wait 0.2\nshow WorldDataCanvas\nclick WorldRanking\nwait 0.2\nshow WorldDataCanvas\nclick WorldRanking\nshow WorldDataCanvas\n"
                + "wait 0.2\nclick WorldRanking\nwait 0.2\nshow WorldDataCanvas\n", "clear");
            // Every show's output starts with a "[clear]" header. Splitting on it gives four
            // parts: before any click, after the first click and a wait, right after the second
            // click, and after the third click and a wait.
            string[] shows = shown.Split(new[] { "[clear]" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.DoesNotContain("Youdata", shows[0]);
            string[] top = Regex.Matches(shows[1], "Text \" No\\.(.*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            // Descending, the scores run 40 through 5, so 3 and 1 fall outside the ten. The local
            // 10 has 40, 30, 25, 22, 18, 15 and 12 above it, giving No.8. The best game, 20, has
            // four above it, giving No.5.
            Assert.Equal(new[] { "1 : 40 04/05 10:00", "2 : 30 04/09 10:00", "3 : 25 04/02 10:00", "4 : 22 04/11 10:00", "5 : 18 04/07 10:00",
                "6 : 15 04/12 10:00", "7 : 12 04/04 10:00", "8 : 9 04/08 10:00", "9 : 7 04/03 10:00", "10 : 5 04/10 10:00" }, top);
            // This game (10) has 7 higher scores, the best (20) has 4.
            Assert.Contains("Youdata \"<You-Now> No.8 : 10  05/02 11:00\\n<You-Best> No.5 : 20  05/01 10:00\"", shows[1]);
            Assert.DoesNotContain("Youdata", shows[2]);
            // Shown again: the same ten, downloaded once.
            Assert.Equal(10, Regex.Matches(shows[3], "RankPanel").Count);
            Assert.Contains("Text \" No.1 : 40 04/05 10:00\"", shows[3]);
            // Only logged GET lines are counted, so the constructor's HEAD check doesn't count.
            // Three clicks therefore still give one download.
            Assert.Equal(1, server.Downloads);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void AGameOverRecordsAndPostsItsScoreWhichTheClearScreenShows()
    {
        using (var run = new PlayerRun())
        using (var server = new Server(run.PathOf("server")))
        {
            string shown = run.Play(NewGame + ToTheEnd + "show ClearCanvas\nclick WorldRanking\nwait 0.2\nshow WorldDataCanvas\n");
            // No show runs before the game over. Both shows print the clear scene, so exactly two
            // headers appear.
            Assert.Equal("clear clear", Scenes(shown));
            string[] record = File.ReadAllLines(run.PathOf(Record));
            // One game gives exactly two lines: its score and its " MM/dd HH:mm" day.
            Assert.Equal(2, record.Length);
            int score = int.Parse(record[0].TrimStart('\uFEFF'));
            string day = record[1].Trim();
            Assert.Matches(@"^\d\d/\d\d \d\d:\d\d$", day);
            // Each cleared stage (9 blocks) adds a stage. GameOverScore and TotalScore both read BlockNumber.replay(),
            // whose Score first() zeroes before clear loads: both count the last stage's blocks (the code's behaviour).
            int stage = 1 + score / 9, blocks = score % 9;
            Has(shown, $"ScoreResult \" :  {score}\"", $"TimeResult \" :  {day}\"", $"First \"1st : {score}  {day}\"");
            Assert.Contains($"GameOverScore\n    Text \"Block : {blocks} / 9\"", shown.Replace("\r", ""));
            Assert.Contains($"TotalScore\n    Text \" TotalScore : {blocks}\"", shown.Replace("\r", ""));
            string[] posted = File.ReadAllLines(server.Csv);
            // The server starts without rows, so it writes only the header itself; one game adds
            // exactly one row after it.
            Assert.Equal(2, posted.Length);
            string[] row = posted[1].Split(',');
            // The row's columns are id, stage, day, received time, score. The time (row[3]) is the
            // server's clock, so it is skipped. The id is 1 because the header counts as row 0.
            Assert.Equal(new[] { "1", stage.ToString(), day, score.ToString() }, new[] { row[0], row[1], row[2], row[4] });
            // World ranking entries use one space between score and day, while Youdata uses two.
            Assert.Contains($"Text \" No.1 : {score} {day}\"", shown);
            Assert.Contains($"Youdata \"<You-Now> No.1 : {score}  {day}\\n<You-Best> No.1 : {score}  {day}\"", shown);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void ClearKeysAndButtonsGoToTheStageTitleOrQuitAndTheCupShowsTheReward()
    {
        using (var run = new PlayerRun())
        {
            // R, Esc and Restart replay the stage (reached as a user does, through Title and a game over); B mutes the BGM.
            string again = run.Play(NewGame + ToTheEnd + "show Main Camera\nkey R\nwait 0.5\nshow Main Camera\n"
                + ToTheEnd + "show Main Camera\nkey Escape\nwait 0.5\nshow Main Camera\n"
                + ToTheEnd + "show Main Camera\nkey B\nwait 0.5\nclick Restart\nwait 0.5\nshow BGM\nshow MuteButton\n");
            // R, Escape and Restart each reach the block scene after a game over. The last two
            // shows, BGM and MuteButton, both print block.
            Assert.Equal("clear block clear block clear block block", Scenes(again));
            // After B, some shown value reads "0" and the mute button shows the mute_bgm image.
            Assert.Contains("Value \"0\"", again);
            Assert.Contains("MuteButton image(mute_bgm", again);
            Assert.Equal("", run.Errors);

            // "[Title]" is 7 characters, so the first show's scene header must be Title after T.
            Assert.Equal("[Title]", run.Play("wait 0.2\nkey T\nwait 0.5\nshow Main Camera\n", "clear").Substring(0, 7));
            Assert.Equal("", run.Errors);
            Assert.Equal("[Title]", run.Play("wait 0.2\nclick Title\nwait 0.5\nshow Main Camera\n", "clear").Substring(0, 7));
            Assert.Equal("", run.Errors);

            string cup = run.Play("wait 0.2\nshow RewardCanvas\nclick Cup\nshow RewardCanvas\nclick Cup\nshow RewardCanvas\nclick End\nwait 0.5\nshow\n", "clear");
            string[] shows = cup.Split(new[] { "[clear]" }, StringSplitOptions.RemoveEmptyEntries);
            // Three parts means the show after End printed no clear header. Cup toggles the reward
            // image: off, on, off.
            Assert.Equal(3, shows.Length);
            Assert.DoesNotContain("Reward image", shows[0]);
            Assert.Contains("Reward image", shows[1]);
            Assert.DoesNotContain("Reward image", shows[2]);
            Assert.Contains("Application.Quit", run.Log);
            Assert.Equal("", run.Errors);

            // E likewise leaves no clear show behind.
            Assert.DoesNotContain("[clear]", run.Play("wait 0.2\nkey E\nwait 0.5\nshow\n", "clear"));
            Assert.Contains("Application.Quit", run.Log);
            Assert.Equal("", run.Errors);
        }
    }

    [Fact]
    public void RestingOnGameTitleReturnsToTitleAndOnTheEndAreaQuits()
    {
        using (var run = new PlayerRun())
        {
            Games(run, "12 05/01 10:00");
            // 2 s, away (the count starts again), 2.5 s: still here; 4 s in all: Title.
            string title = run.Play("wait 0.2\nenter GameTitle\nwait 2\nshow TitleSlider\nexit GameTitle\nshow TitleSlider\n"
                + "enter GameTitle\nwait 2.5\nshow TitleSlider\nwait 1.6\nshow Main Camera\n", "clear");
            // Only 2.5 s pass before the third show, because the count restarts on exit. A further
            // 1.6 s, 4.1 s in all, reaches Title.
            Assert.Equal("clear clear clear Title", Scenes(title));
            // The slider must read 2.x, then exactly 0 after exit, then 2.5, in that order.
            Assert.Matches(@"TitleSlider slider=2\.[\s\S]*TitleSlider slider=0\r?\n[\s\S]*TitleSlider slider=2\.5", title);
            Assert.Equal("", run.Errors);

            string end = run.Play("wait 0.2\nenter EndArea\nwait 2\nshow EndSlider\nexit EndArea\nshow EndSlider\n"
                + "enter EndArea\nwait 2.5\nshow EndSlider\nwait 1.6\nshow\n", "clear");
            // The final show adds no scene header after the end area quits.
            Assert.Equal("clear clear clear", Scenes(end));
            Assert.Matches(@"EndSlider slider=2\.[\s\S]*EndSlider slider=0\r?\n[\s\S]*EndSlider slider=2\.5", end);
            Assert.Contains("Application.Quit", run.Log);
            Assert.Equal("", run.Errors);
        }
    }

    /// <summary>The ranking server stand-in (stubs/RankingServer) on the address the game names, its file
    /// block_data.csv in <c>folder</c> holding the given rows after its header; stopped on Dispose.</summary>
    sealed class Server : IDisposable
    {
        const string Url = "http://localhost/php/";
        readonly Process process;
        readonly StringBuilder errors = new StringBuilder();
        public readonly string Csv;
        /// <summary>
        /// Incremented on the output-reading thread, hence Interlocked.
        /// </summary>
        int downloads;

        /// <summary>How many times block_data.csv was downloaded (the server logs each request).</summary>
        public int Downloads { get { Thread.Sleep(200); return downloads; } }

        public Server(string folder, params string[] rows)
        {
            Directory.CreateDirectory(folder);
            Csv = Path.Combine(folder, "block_data.csv");
            // The file is written only when rows are given, with the header's first field 0 so the
            // rows continue from id 1. Without rows, the server writes the header itself if the
            // file is absent.
            if (rows.Length > 0) File.WriteAllLines(Csv, new[] { "0,stage,day,time,score" }.Concat(rows));
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RankingServer.exe");
            // RankingServer takes the argument starting with "http" as its prefix and the other as
            // its folder. The folder is quoted for paths with spaces.
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {Url} \"{folder}\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            var listening = new ManualResetEventSlim();
            process.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                if (e.Data.StartsWith("ranking server stand-in listening")) listening.Set();
                // The server logs "HH:mm:ss METHOD path" for each request, so only GETs of the
                // file match; HEADs don't.
                if (e.Data.EndsWith(" GET /php/block_data.csv")) Interlocked.Increment(ref downloads);
            };
            // Gathered for the startup exception message. The lock is there because the handler
            // runs on another thread.
            process.ErrorDataReceived += (s, e) => { lock (errors) errors.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Listening (not another server on the port) and answering, before the game asks it.
            for (int i = 0; !listening.Wait(100); i++)
                if (process.HasExited || i > 150) throw new InvalidOperationException("the ranking server did not start (is port 80 taken?): " + errors);
            var ask = WebRequest.Create(Url + "block_data.csv");
            ask.Method = "HEAD";  // not a download
            // A HEAD gets headers but no body, and the counter skips it, so Downloads starts at
            // zero.
            ask.GetResponse().Close();
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited; that case
            // is ignored.
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit();
            process.Dispose();
        }
    }
}
