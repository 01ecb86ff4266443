/*
 * Checks the data object and the profile panel: saving and reloading the player's file, what the
 * panel shows online and offline, the leaderboard, the share dialogs, the store and the counters.
 * Panel builds a LoadData component in code, with its labels, login button, picture and
 * leaderboard rows wired through World.Add. It also puts an item manager on the same object for
 * the store to fill. A test chains runs by passing World.save back into World.New, which reopens
 * the same folder the way a later run would.
 */
using System;
using System.IO;
using System.Linq;
using Invector.ItemManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 1-7: the data object and the profile panel.
public class ProfileTests
{
    /// <summary>
    /// Three leaderboard rows are made, so a board with two players can show that its unused third
    /// row is hidden.
    /// </summary>
    static LoadData Panel()
    {
        GameObject board = World.Obj("Leaderboard");
        for (int i = 0; i < 3; i++)
            World.Label(board, "Row " + i);
        GameObject profile = World.Obj("Profile");
        profile.AddComponent<vItemManager>();
        // World.Add keeps the object inactive while the fields are set, so LoadData has every
        // reference when it is enabled.
        return World.Add<LoadData>(profile, p =>
        {
            p.id = World.Label(profile, "Id");
            p.name = World.Label(profile, "Name");
            p.gold = World.Label(profile, "Gold");
            p.loginbutton = World.Obj("Login", profile);
            p.profile_img = World.Obj("Picture", profile).AddComponent<Image>();
            p.leaderboadparent = board;
        });
    }

    [Fact]
    public void SignInLoadsTheSaveOfAnEarlierRunAndTheStore_RefusedPlaysOnOffline()
    {
        // The refused first run starts with no connection, no Facebook login, an empty PlayFab id
        // and no store items, yet it can still save.
        PlayfabFacebookAuthExample first = World.New("none");
        Assert.False(first.internet || PlayfabFacebookAuthExample.fbloggedin);
        Assert.Equal("", first.pfid);
        Assert.Empty(first.storeitems);
        first.gold = 120;
        first.playerstats.Add("peoplekilled", "7");
        first.playeritems.Add("i1", "10");
        first.SaveWithOutLoadingScene();

        // The second run signs in on the same folder. It must read back the gold, stats and items
        // saved by the first run, along with eight store entries.
        PlayfabFacebookAuthExample data = World.New(folder: World.save);
        Assert.Equal((120, "7", "10"), (data.gold, data.playerstats["peoplekilled"], data.playeritems["i1"]));
        Assert.True(data.internet && PlayfabFacebookAuthExample.fbloggedin);
        Assert.Equal(("1000", "Local Player"), (data.fbid, data.fbName));
        Assert.NotEqual("", data.pfid);
        Assert.Equal(8, data.storeitems.Count);
        Assert.Equal("250", data.storeitems["10"]);
    }

    [Fact]
    public void ProfilePanelShowsThePlayerAndPicture_OfflineFromTheSavedFile()
    {
        PlayfabFacebookAuthExample data = World.New();
        data.playerstats["highlevel"] = "5";
        LoadData panel = Panel();
        // After one frame the panel must show the id, name and gold labels and hide the login
        // button. It must take the current level from the highlevel stat and write profilepic.png
        // into the save folder as a sprite of width 1.
        Host.Frame();
        Assert.Equal((data.pfid, "Local Player", "0"), (panel.id.text, panel.name.text, panel.gold.text));
        Assert.False(panel.loginbutton.activeSelf);
        Assert.Equal(5, MissionSystemHandler.currentlevel);
        Assert.True(File.Exists(Path.Combine(World.save, "profilepic.png")));
        Assert.Equal(1, panel.profile_img.sprite.rect.width);

        // Reopening the same folder offline must show the login button again and still load the
        // picture saved above.
        World.New("none", World.save);
        panel = Panel();
        Assert.True(panel.loginbutton.activeSelf);
        Assert.Equal(1, panel.profile_img.sprite.rect.height);
    }

    [Fact]
    public void LeaderboardShowsWhatThePlayersSentHighestFirst()
    {
        // The rival's run sets a Facebook name through the environment and adds one zombie kill to
        // the stored 4, giving 5. The name is cleared before the local run, so that run uses the
        // default name.
        Environment.SetEnvironmentVariable("FB_USER_NAME", "Rival");
        World.New("2000").playerstats["zombieskilled"] = "4";
        Panel().OnAddZombieKills();
        Environment.SetEnvironmentVariable("FB_USER_NAME", null);
        World.New();
        LoadData panel = Panel();
        // The local player on a fresh folder adds one kill. The board must still rank the rival's
        // 5 above the local 1.
        panel.OnAddZombieKills();
        panel.OnClickLeaderBoard("zombieskilled");
        Transform rows = panel.leaderboadparent.transform;
        Assert.Equal("1. Rival : 5", rows.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("2. Local Player : 1", rows.GetChild(1).GetComponent<Text>().text);
        Assert.False(rows.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void ShareInviteAndRequestAskTheDialogAndLogItsAnswer()
    {
        World.New();
        LoadData panel = Panel();
        // World.Log captures console output, so each dialog's answer can be checked as text. All
        // three are expected to come back cancelled.
        string log = World.Log(() => { panel.OnClickShare(); panel.OnClickInvite(); panel.OnClickRequest(); });
        Assert.Contains("share cancelled", log);
        Assert.Contains("request cancelled: app_non_users", log);
        Assert.Contains("request cancelled: app_users", log);
    }

    [Fact]
    public void StoreListsWhatIsNotOwnedAndOwnedWeaponsGetTheirSavedAmmo()
    {
        PlayfabFacebookAuthExample data = World.New();
        data.playeritems.Add("a", "10");
        data.playeritems.Add("b", "16");
        data.playeritems.Add("c", "28");
        data.playerstats.Add("10", "30");
        LoadData panel = Panel();
        panel.OnClickStore();
        vItemManager store = panel.GetComponent<vItemManager>();
        // Owned ids 10, 16 and 28 are left out of the listed ids. Of the listed items, 14 must
        // carry amount 30 and 18 must carry 1.
        Assert.Equal(new[] { 11, 12, 14, 15, 18, 29, 30 }, store.items.Select(i => i.id).OrderBy(i => i));
        Assert.Equal((30, 1), (store.items.Single(i => i.id == 14).amount, store.items.Single(i => i.id == 18).amount));
        // Opening the store a second time must not duplicate any entry.
        panel.OnClickStore();
        Assert.Single(store.items, i => i.id == 11);
        Assert.Single(store.items, i => i.id == 14);
    }

    [Fact]
    public void TutorialStoreOffersItem10()
    {
        World.New();
        LoadData panel = Panel();
        panel.OnClickTutorailStore();
        // Two calls must still leave a single item, id 10.
        panel.OnClickTutorailStore();
        Assert.Equal(10, panel.GetComponent<vItemManager>().items.Single().id);
    }

    [Fact]
    public void CountersAreSavedAlwaysAndSentToPlayFabOnlyOnline()
    {
        // The same calls run once signed in (null user) and once refused ("none"). Only the
        // signed-in pass may log PlayFab sends, while both passes must save.
        foreach (string user in new[] { null, "none" })
        {
            PlayfabFacebookAuthExample data = World.New(user);
            LoadData panel = Panel();
            string log = World.Log(() => { panel.OnAddGold(); panel.OnAddKills(); panel.OnAddZombieKills(); panel.OnAddCarDestroyed(); panel.OnAddCarDestroyed(); });
            Assert.Equal(user == null, log.Contains("peoplekilled sent to PlayFab"));
            Assert.Equal(user == null, log.Contains("Gold on PlayFab"));
            // Two car-destroyed calls give 2. Reloading offline from the same folder shows that
            // every counter reached the file.
            data = World.New("none", World.save);
            Assert.InRange(data.gold, 15, 19);
            Assert.Equal(("1", "1", "2"), (data.playerstats["peoplekilled"], data.playerstats["zombieskilled"], data.playerstats["carsdestroyed"]));
        }
    }
}
