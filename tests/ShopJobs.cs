/*
 * Runs the car shop in child processes and checks both the printed output and the saved files. The
 * drag distances scroll the shop list onto particular cars, and "(black)" marks the cars that are
 * not owned. Reusing one data folder across Play calls lets a later run see what an earlier one
 * saved, and the cloud is stood up as one JSON file per class under the folder's cloud directory.
 */
using Xunit;

/// <summary>J13 and J14: the car shop, and the owned cars synced with the cloud.</summary>
public class ShopJobs
{
    [Fact]
    public void Buying_a_car_takes_its_price_and_the_next_game_drives_it()
    {
        var data = Host.NewData("{\"GameTime\":41,\"money\":150}");
        // The shows land on the first car, on a car priced 20, on a car priced 500 that 150 gold
        // can't buy, and, after scrolling back, on the car just bought; a final show comes after
        // Play.
        var output = Host.Play(data, "wait 2;click m_btnCar;wait 0.1;show;drag m_srollView -380;wait 0.1;show;drag m_srollView -4560;wait 0.1;show;"
            + "drag m_srollView 3420;wait 0.1;click m_btnOnBuy;wait 0.5;show;click m_btnOnPlay;wait 0.5;show");
        var shows = output.Split("> show");
        Assert.Contains("m_txtCarName: 红色敞篷跑车", shows[1]);
        Assert.Contains("cars: hero0 hero1(black)", shows[1]);
        Assert.Contains("m_txtCost: 20", shows[2]);
        Assert.DoesNotContain("m_txtNoMoney", shows[2]);
        Assert.Contains("m_txtNoMoney: 500", shows[3]);
        Assert.DoesNotContain("m_txtCost", shows[3]);
        Assert.Contains("sound: buy", output.Split("> click m_btnOnBuy")[1]);
        Assert.Contains("m_txtCarName: 坦克", shows[4]);
        Assert.Contains("hero3(black) hero4 hero5(black)", shows[4]);
        // The purchase took 100 of the 150 gold.
        Assert.Contains("gold: 50", shows[4]);
        Assert.Contains("screen: InGame", shows[5]);
        Assert.Contains("car: hero4", shows[5]);

        // Kept across a restart; home goes back to the screen the shop came from.
        output = Host.Play(data, "wait 2;click m_btnCar;wait 0.1;show;click m_btnHome;show");
        Assert.Contains("m_txtCarName: 坦克", output);
        Assert.Contains("m_txtMoney: 50", output);
        // Home goes back to Menu because the shop was opened from the menu.
        Assert.Contains("screen: Menu", output.Split("> click m_btnHome")[1]);
    }

    [Fact]
    public void Buying_while_signed_in_merges_the_cars_with_the_players_cloud_row()
    {
        var data = Host.NewData("{\"GameTime\":41,\"money\":150}");
        Host.Cloud(data, "CarShop", "[{\"id\":\"u1\",\"car\":\"0,7\",\"objectId\":\"1\"},{\"id\":\"u2\",\"car\":\"0,2\",\"objectId\":\"2\"}]");
        const string buy = "wait 2;click m_btnCar;wait 0.1;drag m_srollView -1520;wait 0.1;click m_btnOnBuy;wait 1;show";
        // --user signs in as u1, whose cloud row owns cars 0 and 7.
        var output = Host.Play(data, buy, "--seed 6 --user u1");
        Assert.Contains("m_txtLoginTip: (已同步)", output);
        Assert.Contains("hero4 hero5(black) hero6(black) hero7 hero8(black)", output);
        var rows = Host.ReadCloud(data, "CarShop");
        // The local cars (0 and the bought 4) merge with the cloud's 7 into "0,4,7", while u2's
        // row stays unchanged.
        Assert.Contains("{\"id\":\"u1\",\"car\":\"0,4,7\",\"objectId\":\"1\"}", rows);
        Assert.Contains("{\"id\":\"u2\",\"car\":\"0,2\",\"objectId\":\"2\"}", rows);

        // A player with no row gets one of their own.
        Host.Play(data, "wait 2;click m_btnCar;wait 0.1;drag m_srollView 1140;wait 0.1;click m_btnOnBuy;wait 1", "--seed 6 --user u3");
        Assert.Contains("\"id\":\"u3\"", Host.ReadCloud(data, "CarShop"));

        // The cloud failing: the shop says the sync failed.
        data = Host.NewData("{\"GameTime\":41,\"money\":150}");
        // Content that is not valid JSON makes reading the cloud fail.
        Host.Cloud(data, "CarShop", "unreadable");
        output = Host.Play(data, buy, "--seed 6 --user u1");
        Assert.Contains("m_txtLoginTip: (同步失败)", output);
    }
}
