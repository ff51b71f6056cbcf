/*
 * Checks startup, the menu, sound, help and saved progress, mostly by running the game as a child
 * process and reading its output. A second run on the same data folder shows what the first one
 * saved. The last test also calls static reset helpers inside this process: it holds the lock on
 * EngineRules.s_prefs and points persistentDataPath at the test's folder before each call, so the
 * helpers write that folder's prefs and don't collide with other in-process tests.
 */
using System.IO;
using Xunit;

/// <summary>J1-J4, J16 and J18: boot, menu, sound, help, progress kept, reset helpers.</summary>
public class StartJobs
{
    [Fact]
    public void Boot_inits_ads_signs_in_and_shows_the_menu_after_the_logo()
    {
        // At 1 second the logo is still up; by 2 seconds the menu is showing.
        var output = Host.Play(Host.NewData(), "wait 1;show;wait 1;show");
        Assert.Contains("begin init ad", output);
        Assert.Contains("HandleAuthenticated", output);
        var shows = output.Split("> show");
        Assert.DoesNotContain("screen: Menu", shows[1]);
        Assert.Contains("screen: Menu", shows[2]);
    }

    [Fact]
    public void Menu_shows_gold_record_and_the_theme_art()
    {
        var output = Host.Play(Host.NewData("{\"money\":150,\"HeighestRecord\":12}"), "wait 2;show");
        Assert.Contains("m_txtGold: 150", output);
        Assert.Contains("m_imgGoldNumber: 150", output);
        Assert.Contains("m_imgRecordNumber: 12", output);
        Assert.Contains("m_txtRecord: 纪录：12", output);
        Assert.Contains("m_imgBg: MenuGrass_bg", output);
        Assert.Contains("theme: grass", output);
        Assert.Contains("m_btnCar: pulsing", output);
        // The car button shows one state with 150 gold and another with 10.
        Assert.Contains("m_btnCar: animated", Host.Play(Host.NewData("{\"money\":10}"), "wait 2;show"));
    }

    [Fact]
    public void Sound_flag_flips_and_is_kept_across_a_restart()
    {
        var data = Host.NewData();
        // A single click turns the sound from its default on to off.
        var first = Host.Play(data, "wait 2;click m_btnSound;show");
        Assert.Contains("sound: off", first);
        Assert.DoesNotContain("sound: sound_on", first);
        var second = Host.Play(data, "wait 2;show;click m_btnSound;show");
        // The second run starts with the sound still off, and its click turns it back on.
        Assert.Contains("sound: off", second.Split("> click")[0]);
        Assert.Contains("sound: sound_on", second);
    }

    [Fact]
    public void Play_in_a_new_save_opens_help_whose_button_starts_a_game()
    {
        var output = Host.Play(Host.NewData(), "wait 2;click m_btnPlay;wait 0.1;show;click m_btnStartGame;wait 0.5;show");
        var parts = output.Split("> click m_btnStartGame");
        Assert.Contains("screen: Help", parts[0]);
        Assert.Contains("screen: InGame", parts[1]);
        Assert.Contains("road: *straight", parts[1]);
    }

    [Fact]
    public void Progress_is_kept_across_a_restart()
    {
        var data = Host.NewData();
        // TwoCorners ends in a crash with score 2 and one coin; the name, the trip home and the
        // sound turned off all have to be saved before the process exits.
        Host.Play(data, Host.TwoCorners + "type m_input Ace;click m_btnHome;wait 1;click m_btnSound");
        // With no input, this game crashes within 4 seconds, so its game-over screen shows the
        // name input already filled with the saved name.
        var output = Host.Play(data, "wait 2;show;click m_btnPlay;wait 0.1;click m_btnStartGame;wait 4;show");
        Assert.Contains("m_txtGold: 1", output);
        Assert.Contains("m_txtRecord: 纪录：2", output);
        Assert.Contains("sound: off", output);
        Assert.Contains("m_input: Ace", output);
    }

    [Fact]
    public void Reset_helpers_fill_and_clear_what_the_menu_shows()
    {
        var data = Host.NewData("{\"HeighestRecord\":9,\"openedCar\":\"0,3\",\"selectCar\":3}");
        lock (EngineRules.s_prefs)
        {
            // persistentDataPath is static and shared, so it is set while the lock is held.
            UnityEngine.Application.persistentDataPath = data;
            Game.MoneyFull();
        }
        Assert.Contains("m_txtGold: 66666", Host.Play(data, "wait 2;show"));
        lock (EngineRules.s_prefs)
        {
            UnityEngine.Application.persistentDataPath = data;
            Game.ResetMoney();
            ScoreMgr.Reset();
            // These clear the prefs' record 9 and owned cars "0,3", which the menu and shop then
            // show as 0 and hero0 only.
            CarInventory.Reset();
        }
        var output = Host.Play(data, "wait 2;show;click m_btnCar;show");
        Assert.Contains("m_txtGold: 0", output);
        Assert.Contains("m_txtRecord: 纪录：0", output);
        Assert.Contains("cars: hero0 hero1(black) hero2(black) hero3(black)", output);
    }
}
