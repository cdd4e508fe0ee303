using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Xunit;

public class SocialTests : GameTest
{
    /// <summary>
    /// Scores are stored compressed, as posted scores are. Ann's 2e6 sits above the player's 5000
    /// and Bob's 100 below it, which gives the 1st, 2nd, 3rd order the leaderboard test expects.
    /// </summary>
    static readonly string Friends = "\"friends\": [ { \"id\": \"2\", \"name\": \"Ann\", \"score\": " + Utils.CompressScore(2e6)
        + " }, { \"id\": \"3\", \"name\": \"Bob\", \"score\": " + Utils.CompressScore(100) + " } ]";

    // Restarts the game with the sign-in graph read from this JSON.
    void UseGraph(string json)
    {
        string file = Path.GetTempFileName();
        // The earlier value is put back after the reset, so later restarts don't depend on a
        // deleted file.
        string before = Environment.GetEnvironmentVariable("FB_GRAPH_FILE");
        File.WriteAllText(file, json);
        Environment.SetEnvironmentVariable("FB_GRAPH_FILE", file);
        FB.Reset();
        Environment.SetEnvironmentVariable("FB_GRAPH_FILE", before);
        File.Delete(file);
        // Restarts the game on the new sign-in state, so the login and dialogs see this graph.
        Player.Start();
    }

    IEnumerable<string> Rows()
    {
        // Gives the sender name of each request row now in the requests dialog, in child order.
        return Game.RequestsDialog.Content.GetComponentsInChildren<RequestController>().Select(r => r.Name.text);
    }

    List<string> Login()
    {
        return Play("GameController.SocialButtonPressed", "SocialDialog.LoginButtonPressed");
    }

    // Facebook login gives the award once; a second login, and the next start signing in again, give nothing
    [Fact]
    public void LoginGivesTheAwardOnce()
    {
        Assert.Contains("FacebookRemindDialog opened", FirstScreen);
        // The first login closes the reminder and gives the award: 500 cookies, 10 coins and about
        // 120 seconds of Cookie Apprentice.
        List<string> shown = Login();
        Assert.Contains("FacebookRemindDialog closed", shown);
        Assert.Contains("[CookieCounter] 500", shown);
        Assert.Equal(10f, Data.CoinBalance);
        Assert.InRange(Data.PowerupTimers[(int)ePowerup.CookieApprentice], 119f, 120f);
        Assert.True(Data.LoggedInBefore);
        Assert.True(Game.SocialDialog.LoggedInPanel.activeSelf);
        Assert.False(Game.SocialDialog.LoginPanel.activeSelf);

        // A second login press, then a reset and restart that stays signed in, must leave coins,
        // cookies and the count of powerups used as they were.
        Play("SocialDialog.LoginButtonPressed");
        FB.Reset();
        IList<string> restart = Player.Start();
        Assert.True(FB.IsLoggedIn);
        Assert.DoesNotContain("FacebookRemindDialog opened", restart);
        Assert.Equal(10f, Data.CoinBalance);
        Assert.Equal(500.0, Data.Cookies, 3);
        Assert.Equal(1, Data.PowerupsUsed);
    }

    // Your posted score ranked among the friends' scores
    [Fact]
    public void LeaderboardRanksYourScoreAmongFriends()
    {
        UseGraph("{ " + Friends + " }");
        Login();
        // Set after login, so the player's 5000 ranks between Ann and Bob under the name Cookie
        // Player.
        Data.LifetimeCookies = 5000;
        List<string> shown = Play("SocialDialog.ViewLeaderboardButtonPressed");
        Assert.Contains("LeaderboardDialog opened", shown);
        Assert.Contains("[Prefab#0/Name] Ann", shown);
        Assert.Contains("[Prefab#0/Position] 1st", shown);
        Assert.Contains("[Prefab#0/Score] " + Utils.NumberToString(2e6), shown);
        Assert.Contains("[Prefab#1/Name] Cookie Player", shown);
        Assert.Contains("[Prefab#1/Position] 2nd", shown);
        Assert.Contains("[Prefab#1/Score] " + Utils.NumberToString(5000), shown);
        Assert.Contains("[Prefab#2/Name] Bob", shown);
        Assert.Contains("[Prefab#2/Position] 3rd", shown);
    }

    // List the gifts and accept one: cookie shower, friend cookies, the gift counter
    [Fact]
    public void AcceptingAGiftStartsACookieShowerAndGivesFriendCookies()
    {
        UseGraph("{ " + Friends + ", \"requests\": [ { \"from\": \"2\", \"message\": \"A shower for you\", \"data\": \"freecookies1\" }, "
            + "{ \"from\": \"3\", \"message\": \"Another\", \"data\": \"freecookies1\" } ] }");
        Login();
        Assert.Equal("2", Game.GiftsAvailableCount[0].text);
        List<string> list = Play("SocialDialog.GiftButtonPressed");
        Assert.Contains("[Prefab#0/Name] Ann", list);
        Assert.Contains("[Prefab#0/Message] A shower for you", list);
        Assert.Contains("[Prefab#1/Name] Bob", list);
        // Ten of item 0 make CPS positive, so the shower's reward can be measured against it.
        Data.ItemCounts[0] = 10;
        Game.RecalculateCPS();
        double cps = Game.CPS, cookies = Data.Cookies;
        Assert.True(cps > 0);
        List<string> shown = Play("Prefab#0.AcceptPressed");
        Assert.Contains("[ExtraNotificationDialog/Message] Ann sent you a cookie shower, catch the cookies before they escape!", shown);
        Assert.Equal(21, Game.Canvas.GetComponentsInChildren<CookieShowerController>().Length);
        // Accepting adds between 60 and 61 seconds' worth of CPS in cookies.
        Assert.InRange(Data.Cookies - cookies, 60 * cps, 61 * cps);
        Assert.Equal("1", Game.GiftsAvailableCount[0].text);
        Assert.Equal(new[] { "Bob" }, Rows());
        // Closing and reopening the list still shows only Bob, so the accepted gift stays gone.
        Play("RequestsDialog.Show 0", "wait 0.1", "SocialDialog.GiftButtonPressed");
        Assert.Equal(new[] { "Bob" }, Rows());
    }

    // A request without data, as an invite is sent, is listed with the gifts
    [Fact]
    public void ARequestWithoutDataIsListed()
    {
        // This request has no data field.
        UseGraph("{ " + Friends + ", \"requests\": [ { \"from\": \"3\", \"message\": \"Join me\" } ] }");
        Login();
        Assert.Contains("[Prefab#0/Message] Join me", Play("SocialDialog.GiftButtonPressed"));
    }

    // Send a boost to the friends, then not again within 4 hours
    [Fact]
    public void ABoostIsSentOncePerFourHours()
    {
        UseGraph("{ " + Friends + " }");
        Login();
        List<string> shown = Play("SocialDialog.GiftButtonPressed");
        Assert.Contains("[RequestsDialog/GiftButtonText] Send Boost", shown);
        // The send prints one app request to both friends and turns the button to Send Soon.
        string output = Stdout(() => Assert.Contains("[RequestsDialog/GiftButtonText] Send Soon", Play("RequestsDialog.SendBoostPressed")));
        Assert.Equal("AppRequest Free Cookies!: Here is a Cookie Shower my friend, try to catch them all. to 2,3" + Environment.NewLine, output);
        Play("RequestsDialog.Show 0", "wait 0.1", "SocialDialog.GiftButtonPressed");
        // Within the wait the button is switched off, so the press does nothing.
        Assert.Equal(new[] { "! RequestsDialog/GiftButton is switched off" }, Player.Execute("RequestsDialog.SendBoostPressed"));
        Assert.Equal("Send Soon", Game.RequestsDialog.GiftButtonText.text);
        // Moves the last send back by 4, the four hours of the rule, which turns the button back
        // on.
        Data.Options["last_gift"] -= 4;
        Play("RequestsDialog.Show 0", "wait 0.1", "SocialDialog.GiftButtonPressed");
        Assert.True(Game.RequestsDialog.GiftButton.interactable);
        Assert.Equal("Send Boost", Game.RequestsDialog.GiftButtonText.text);
    }

    // Invite shows the request dialog sent to the friends
    [Fact]
    public void InviteReachesTheFriends()
    {
        UseGraph("{ " + Friends + " }");
        Login();
        string output = Stdout(() => Play("SocialDialog.InviteButtonPressed"));
        Assert.Equal("AppRequest Invite Friends: Come and save the world with cookies! to 2,3" + Environment.NewLine, output);
    }
}
