/*
 * Drives the game's panel, pickup and small behaviour scripts through World, which builds each
 * scene in code, and Host.Frame, which steps one frame. Each test then checks the scripts' effect
 * on game objects, scene loading, time scale and the shared data object. Each test starts with
 * World.New, which resets the game's statics and signs in a data object, or refuses sign-in when
 * the user is "none". The assembly attribute in World turns off parallel runs, because the tests
 * share those statics and the scene manager. Fields that must be set before OnEnable go through
 * World.Add, and timed behaviour is run forward with World.Run.
 */
using System.Linq;
using Area730.Examples;
using Invector.ItemManager;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 8-10 and 30-38: panels, pickups and the small scripts.
public class PanelTests
{
    [Fact]
    public void InventoryPanelEquipsOwnedItemsOnceAndItsButtonsWork()
    {
        // The inventory panel reads the playeritems of the data object returned here, so entries
        // added below reach it with no extra wiring.
        PlayfabFacebookAuthExample data = World.New();
        vItemManager items = World.Obj("vThirdPersonShooter Instance").AddComponent<vItemManager>();
        GameObject empty = World.Obj("Empty", active: false), enemy = World.Obj("Enemy", tag: "Enemy");
        InventoryItemsHandler inventory = World.Add<InventoryItemsHandler>(World.Obj("Inventory Panel"), h => h.emptytext = empty);
        // One frame lets the panel start. With no owned items yet, the first equip must show the
        // empty text.
        Host.Frame();
        inventory.OnClickEquip();
        Assert.True(empty.activeSelf);
        data.playeritems.Add("a", "10");
        data.playeritems.Add("b", "28");
        // Equipping twice checks that ids already equipped are not added again. The manager must
        // end with exactly 10 and 28, in the order they were added.
        inventory.OnClickEquip();
        inventory.OnClickEquip();
        Assert.Equal(new[] { 10, 28 }, items.items.Select(i => i.id));
        Assert.False(empty.activeSelf);
        inventory.DestroyGameObjects("Enemy");
        // Unity carries out destruction at the end of a frame, so a frame must pass before the
        // destroyed Enemy compares as false.
        Host.Frame();
        Assert.False(enemy);
        // The flag is set to true first, so the next assertion proves that the weapon-change
        // button clears it.
        AmmoHandler.dontaddammo = true;
        inventory.OnClickChangeWeapon();
        Assert.False(AmmoHandler.dontaddammo);
        SceneManager.LoadScene("Main City");
        // Time scale is set to 0 first, so the restart is shown both to reload the current scene
        // and to restore a time scale of 1.
        Time.timeScale = 0;
        inventory.OnClickRestart();
        Assert.Equal(("Main City", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        // Quit must land on the scene with build index 1.
        inventory.OnClickQuit();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void GameOverPanelRestartsOrQuitsUnpaused()
    {
        World.New();
        GameOverPanel panel = World.Obj("Game Over").AddComponent<GameOverPanel>();
        SceneManager.LoadScene("Fantasy City");
        // Time scale is set to 0 before each click, so each click itself is shown to put it back
        // to 1.
        Time.timeScale = 0;
        panel.OnClickRestart();
        Assert.Equal(("Fantasy City", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
        Time.timeScale = 0;
        panel.OnClickQuit();
        Assert.Equal(("Main Menu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void CurrencyPickupPaysOnlyThePlayerAndGoes()
    {
        PlayfabFacebookAuthExample data = World.New();
        GameObject coin = World.Obj("Coin"), trigger = World.Obj("Trigger", coin);
        trigger.AddComponent<OnCollectCurrency>();
        // SendMessage calls the trigger handler by name, as a collision would. This collider is
        // untagged, so no gold may be paid and the coin must survive.
        trigger.SendMessage("OnTriggerEnter", World.Obj("Car").AddComponent<Collider>());
        Host.Frame();
        Assert.True(coin && data.gold == 0);
        trigger.SendMessage("OnTriggerEnter", World.Obj("Player", tag: "Player").AddComponent<Collider>());
        Host.Frame();
        Assert.False(coin);
        // The payout is checked as a range from 15 to 19. Reopening World.save offline then shows
        // that the new gold reached the save file.
        Assert.InRange(data.gold, 15, 19);
        Assert.Equal(data.gold, World.New("none", World.save).gold);
    }

    [Fact]
    public void LoadingPanelPausesAndHidesTheHudThenBringsItBack()
    {
        World.New();
        GameObject inventory = World.Obj("Inventory", tag: "Inventory"), minimap = World.Obj("MiniMap", tag: "MiniMap"), loading = World.Obj("Loading");
        loading.AddComponent<LoadingPanelHandler>().reactive = true;
        Host.Frame();
        // Two frames pass before the checks, giving the handler time to pause the game and hide
        // both tagged objects.
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.False(inventory.activeSelf || minimap.activeSelf);
        // Turning the loading object off must restore time scale and both HUD objects at once,
        // with no frame in between.
        loading.SetActive(false);
        Assert.Equal(1, Time.timeScale);
        Assert.True(inventory.activeSelf && minimap.activeSelf);
    }

    [Fact]
    public void LoadingTipShowsOneOfTheTips()
    {
        World.New();
        GameObject tip = World.Obj("Tip", active: false);
        Text text = tip.AddComponent<Text>();
        // World.Add puts the object back to its starting state, which is inactive. OnEnable
        // therefore runs only at SetActive(true) below, and it must then pick one of the tips.
        World.Add<LoadingRandomTextTip>(tip, t => t.tips = new[] { "Drive fast", "Mind the police" });
        tip.SetActive(true);
        Assert.Contains(text.text, new[] { "Drive fast", "Mind the police" });
    }

    [Fact]
    public void MenuMusicFollowsTheSavedSetting()
    {
        World.New();
        GameObject music = World.Obj("Music");
        AudioSource audio = music.AddComponent<AudioSource>();
        // Volume starts at 0.5, so the first check proves that the script sets it to 1. After the
        // saved music preference changes, one more frame is enough to apply it.
        audio.volume = 0.5f;
        music.AddComponent<MainMenuBGMusic>();
        Host.Frame();
        Assert.Equal(1, audio.volume);
        PlayerPrefs.SetFloat("music", 0.25f);
        Host.Frame();
        Assert.Equal(0.25f, audio.volume);
    }

    [Fact]
    public void MenuImageIsOneOfTheImagesAtItsNativeSize()
    {
        World.New();
        GameObject menu = World.Obj("Menu Image");
        Image image = menu.AddComponent<Image>();
        // Both sprites are 64 by 32, so whichever one is picked, native size gives a width of 64.
        Sprite[] sprites = { Sprite.Create(new Texture2D(64, 32), new Rect(0, 0, 64, 32), new Vector2()), Sprite.Create(new Texture2D(64, 32), new Rect(0, 0, 64, 32), new Vector2()) };
        menu.AddComponent<MianMenuRandomImage>().images = sprites;
        Host.Frame();
        Assert.Contains(image.sprite, sprites);
        Assert.Equal(64, image.rect.width);
    }

    [Fact]
    public void MiniMapCanvasFollowsTheMainCameraAndHidesTheInventoryForASecond()
    {
        World.New();
        Camera camera = World.Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        GameObject inventory = World.Obj("Inventory", tag: "Inventory"), minimap = World.Obj("MiniMap");
        Canvas canvas = minimap.AddComponent<Canvas>();
        minimap.AddComponent<MiniMapCameraSwitch>();
        Host.Frame();
        Assert.Equal((camera, 1f), (canvas.worldCamera, canvas.planeDistance));
        Assert.False(inventory.activeSelf);
        // Run(1.05f) steps about 53 frames of 0.02 seconds, just past the one-second hold, after
        // which the inventory comes back.
        World.Run(1.05f);
        Assert.True(inventory.activeSelf);
        // Re-enabling the minimap must hide the inventory again within a frame. Disabling it must
        // show the inventory at once.
        minimap.SetActive(false);
        minimap.SetActive(true);
        Host.Frame();
        Assert.False(inventory.activeSelf);
        minimap.SetActive(false);
        Assert.True(inventory.activeSelf);
    }

    [Fact]
    public void FreeModeHidesTheInventoryForASecondThenSwitchesOff()
    {
        World.New();
        GameObject inventory = World.Obj("Inventory", tag: "Inventory");
        InventoryButtonsActivator activator = World.Obj("Player").AddComponent<InventoryButtonsActivator>();
        Host.Frame();
        Host.Frame();
        Assert.False(inventory.activeSelf);
        // After about 55 frames the inventory is back and the activator has disabled itself, so it
        // will not hide the inventory again.
        World.Run(1.1f);
        Assert.True(inventory.activeSelf);
        Assert.False(activator.enabled);
    }

    [Fact]
    public void AgentIsHeldOnSpawn()
    {
        World.New();
        GameObject npc = World.Obj("NPC");
        NavMeshAgent agent = npc.AddComponent<NavMeshAgent>();
        npc.AddComponent<NavMeshStop>();
        Host.Frame();
        Assert.True(agent.isStopped);
    }

    [Fact]
    public void NotificationFirstIsScheduled()
    {
        World.New();
        World.Obj("Notifications").AddComponent<NotificationsTest>();
        Host.Frame();
        Assert.Equal("First", ExampleSceneController.scheduled.Last());
    }

    [Fact]
    public void ChestGoesWithItsPart()
    {
        World.New();
        GameObject chest = World.Obj("Chest"), lid = World.Obj("Lid", chest), part = World.Obj("Part", lid);
        part.AddComponent<OnDestroyChest>();
        // Destroying the part must take both its lid and the chest with it once the frame has run.
        Object.Destroy(part);
        Host.Frame();
        Assert.False(chest || lid);
    }
}
