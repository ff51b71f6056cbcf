/*
 * Plays the game end to end through Host, which runs a script of semicolon-separated commands
 * (wait, click, type, show, alert) against a data folder and returns the printed output, and
 * checks what happens after a game: the record upload, the rank screen, sharing, the rating prompt
 * and ads. Host.Cloud puts rows into a named cloud table for a data folder before a run, and
 * Host.ReadCloud gives that table back as text afterwards. Most assertions count substrings of the
 * output or of those rows with Count, so a changed output line can break a test.
 */
using System.Linq;
using Xunit;

/// <summary>J9-J12 and J15: record upload, rank, share, rating prompt, ads.</summary>
public class AfterGameJobs
{
    /// <summary>
    /// Splitting on the part gives one more piece than there are matches, so Count("aXbXc", "X") is
    /// 3 - 1 = 2. Matches are counted without overlap: "aaa" holds "aa" once.
    /// </summary>
    static int Count(string text, string part) { return text.Split(part).Length - 1; }

    [Fact]
    public void A_new_record_is_uploaded_once_with_the_typed_name()
    {
        var data = Host.NewData();
        // After Host.TwoCorners the score is 2, as the asserted row shows; the name is typed
        // before Retry so that the upload carries it.
        Host.Play(data, Host.TwoCorners + "type m_input Ace;click m_btnRetry;wait 0.5");
        var rows = Host.ReadCloud(data, "Rank");
        // Exactly one objectId means one row was written for the record, however many screens were
        // passed.
        Assert.Equal(1, Count(rows, "objectId"));
        Assert.Contains("\"score\":2", rows);
        Assert.Contains("\"name\":\"Ace\"", rows);

        // Quitting on GameOver uploads too, under the default name.
        data = Host.NewData();
        Host.Play(data, Host.TwoCorners);
        rows = Host.ReadCloud(data, "Rank");
        Assert.Equal(1, Count(rows, "objectId"));
        Assert.Contains("\"name\":\"drifter\"", rows);
    }

    [Fact]
    public void Rank_loads_then_lists_the_highest_first_and_goes_back()
    {
        var data = Host.NewData();
        Host.Cloud(data, "Rank", "[{\"name\":\"a\",\"score\":5,\"objectId\":\"1\"},{\"name\":\"b\",\"score\":9,\"objectId\":\"2\"},{\"name\":\"c\",\"score\":1,\"objectId\":\"3\"}]");
        // The first show comes while the list is still loading, the second a second later with the
        // list, and the third after going back to the menu.
        var output = Host.Play(data, "wait 2;click m_btnRange;show;wait 1;show;click m_btnMenu;wait 0.1;show");
        // The text before the first "> show" lands in shows[0], so shows[1], shows[2] and shows[3]
        // hold the three snapshots in order.
        var shows = output.Split("> show");
        Assert.Contains("m_goLoading: loading...", shows[1]);
        Assert.DoesNotContain("m_lblName", shows[1]);
        var names = shows[2].Split('\n').Where(l => l.StartsWith("m_lblName: ")).ToArray();
        // The rows were stored as a 5, b 9, c 1, so the order b, a, c means the list is sorted by
        // score, highest first.
        Assert.Equal(new[] { "m_lblName: b", "m_lblName: a", "m_lblName: c" }, names);
        Assert.Contains("m_lblNumber: 1", shows[2]);
        Assert.DoesNotContain("loading", shows[2]);
        Assert.Contains("screen: Menu", shows[3]);

        // More rows than the cloud returns by default: the top ones still come first.
        var rows = Enumerable.Range(1, 120).Select(i => "{\"name\":\"p" + i + "\",\"score\":" + i + ",\"objectId\":\"" + i + "\"}");
        Host.Cloud(data, "Rank", "[" + string.Join(",", rows) + "]");
        const string openRank = "wait 2;click m_btnRange;wait 1;show";
        output = Host.Play(data, openRank);
        Assert.Contains("m_lblName: p120", output);
        // 120 rows go in and 50 names come out, and p120, the highest score, is among them, so the
        // cap keeps the top of the list.
        Assert.Equal(50, Count(output, "m_lblName: "));

        // The cloud failing: an empty list, and loading stops.
        Host.Cloud(data, "Rank", "unreadable");
        output = Host.Play(data, openRank);
        Assert.Contains("screen: Rank", output);
        Assert.DoesNotContain("loading", output);
    }

    [Fact]
    public void Only_the_first_share_pays_and_the_share_carries_the_record()
    {
        // alert 0 answers the reward alert of the first share before the second share is tried.
        var output = Host.Play(Host.NewData(), Host.TwoCorners + "click m_btnShare;wait 0.1;show;alert 0;click m_btnShare;wait 0.1;show");
        Assert.Equal(1, Count(output, "alert: 奖励 | 获得100金币！"));
        Assert.Equal(2, Count(output, "share sheet: 分享通过 | 《漂移狂人》 | 我在《漂移狂人》过了2个弯~不服来战!"));
        // The first share adds 100 to reach 101, and the second leaves it there, so "gold: 101"
        // shows up in both snapshots.
        Assert.Equal(2, Count(output, "gold: 101"));
    }

    [Fact]
    public void The_rating_prompt_pays_once_taken_and_does_not_come_back()
    {
        // A saved GameTime of 41 gives a run whose first GameOver shows the rating alert; alert 0
        // takes the offer and opens the URL.
        var output = Host.Play(Host.NewData("{\"GameTime\":41}"), "wait 2;click m_btnPlay;wait 4;show;alert 0;show;click m_btnRetry;wait 4");
        Assert.Equal(1, Count(output, "alert: 有奖励"));
        Assert.Contains("open URL: ", output);
        Assert.Contains("alert: 奖励 | 获得300金币！", output);
        // The first gold line comes from the show before the alert is answered and the second from
        // the show after, so they must differ by exactly the 300 reward.
        var gold = output.Split('\n').Where(l => l.StartsWith("gold: ")).Select(l => int.Parse(l.Substring(6))).ToArray();
        Assert.Equal(gold[0] + 300, gold[1]);

        // Declined: not shown again on the same day.
        output = Host.Play(Host.NewData("{\"GameTime\":41}"), "wait 2;click m_btnPlay;wait 4;alert 1;click m_btnRetry;wait 4");
        Assert.Equal(1, Count(output, "alert: 有奖励"));
        Assert.Equal(2, Count(output, "GameOver start") + Count(output, "m_starGameTime:42"));
    }

    [Fact]
    public void Ads_run_only_when_the_cloud_turns_them_on()
    {
        var on = Host.NewData("{\"GameTime\":6}");
        // show_flag 1 in AdControl turns the ads on; the second run below seeds no AdControl rows
        // and expects no ad SDK call at all.
        Host.Cloud(on, "AdControl", "[{\"show_flag\":1,\"objectId\":\"1\"}]");
        var output = Host.Play(on, "wait 2;click m_btnCar;wait 0.1;click m_btnOnPlay;wait 4;click m_btnHome;wait 0.5");
        Assert.Contains("ad SDK: com.surge.AndroidAd.initBanner", output);
        // Only the output before the play button is searched, so the banner must close before that
        // point.
        Assert.Contains("ad SDK: com.surge.AndroidAd.doCloseBanner()", output.Split("> click m_btnOnPlay")[0]);
        Assert.Contains("ad SDK: com.surge.AndroidAd.showInset()", output);
        // Home: the banner closes once; the Menu scene's second Game is gone before its Start, so no splash.
        var home = output.Split("> click m_btnHome")[1];
        Assert.Equal(1, Count(home, "doCloseBanner()"));
        Assert.DoesNotContain("ShowSplashAd", output);

        output = Host.Play(Host.NewData("{\"GameTime\":6}"), "wait 2;click m_btnCar;wait 0.1;click m_btnOnPlay;wait 4;click m_btnHome;wait 0.5");
        Assert.DoesNotContain("ad SDK", output);
        Assert.DoesNotContain("ShowSplashAd", output);
    }
}
