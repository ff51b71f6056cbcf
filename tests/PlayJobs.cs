/*
 * Each test starts the game as a separate process through Host.Play and checks the text it
 * printed. Splitting the output at "> show" leaves, at index n, what the game printed after the
 * nth show command, while index 0 holds everything before the first one.
 */
using System.Linq;
using Xunit;

/// <summary>J5-J8 and J17: play, coins, tutorial guide, crash and game over, debug retry.</summary>
public class PlayJobs
{
    [Fact]
    public void Holding_the_corners_side_turns_through_and_scores()
    {
        // These are the TwoCorners timings, but the run ends with a show before the car reaches
        // the third corner and crashes.
        var output = Host.Play(Host.NewData(), Host.FirstGame + "wait 2.3;hold right 0.45;wait 2.1;hold left 0.45;wait 1;show");
        Assert.Contains("m_imgScore: 2", output);
        Assert.Contains("score: 2", output);
        Assert.Contains("sound: drift", output);
        Assert.Contains("car: hero0", output);
        Assert.DoesNotContain("sound: crash", output);
    }

    [Fact]
    public void A_coin_pays_gold_and_plays_its_sound()
    {
        var output = Host.Play(Host.NewData(), Host.FirstGame + "wait 0.3;show;wait 2;hold right 0.45;show");
        // Before the first hold, the road printout marks the next corner as a right turn carrying
        // a coin.
        Assert.Contains("right(coin)", output.Split("> hold")[0]);
        var after = output.Split("> hold")[1];
        Assert.Contains("sound: coin", after);
        Assert.Contains("m_imgGold: 1", after);
        Assert.Contains("gold: 1", after);
    }

    [Fact]
    public void The_tutorial_shows_the_next_corners_side_until_the_turn_is_held()
    {
        // The shows fall before the first corner, right after holding right, and on the way into
        // the left corner.
        var output = Host.Play(Host.NewData(), Host.FirstGame + "wait 1.95;show;wait 0.35;hold right 0.45;show;wait 1.7;show");
        var shows = output.Split("> show");
        Assert.Contains("m_goGuideRight: hold right >>", shows[1]);
        Assert.DoesNotContain("m_goGuideLeft", shows[1]);
        Assert.DoesNotContain("m_goGuide", shows[2]);
        Assert.Contains("m_goGuideLeft: << hold left", shows[3]);
    }

    [Fact]
    public void Driving_into_a_wall_crashes_and_shows_game_over()
    {
        // With seed 1 and no input, the car goes straight into a wall: at 2 seconds the crash
        // sound has played but the game-over screen is not up yet, and by 4 seconds it is shown.
        var output = Host.Play(Host.NewData(), Host.FirstGame + "wait 2;show;wait 2;show", "--seed 1");
        var shows = output.Split("> show");
        Assert.DoesNotContain("screen: GameOver", shows[1]);
        Assert.Contains("sound: crash", shows[1]);
        Assert.Contains("screen: InGame", shows[2]);
        Assert.Contains("screen: GameOver", shows[2]);
        Assert.Contains("m_imgNumScore: 0", shows[2]);
        Assert.Contains("m_input: drifter", shows[2]);
        Assert.DoesNotContain("m_txtNewRecord", shows[2]);
    }

    [Fact]
    public void The_debug_retry_button_loads_the_road_again()
    {
        var output = Host.Play(Host.NewData(), Host.FirstGame + "wait 1.5;show;click Retry!;wait 0.1;show");
        // Each "road: " line lists one word per tile, so its word count minus the label gives the
        // number of tiles shown.
        var roads = output.Split('\n').Where(l => l.StartsWith("road: ")).Select(l => l.Split(' ').Length - 1).ToList();
        Assert.Equal(2, roads.Count);
        Assert.True(roads[0] < 12);
        Assert.Equal(12, roads[1]);
    }
}
