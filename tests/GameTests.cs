/*
 * xUnit tests that drive the game's level and shop scenes through a simulated engine and check
 * popups, labels, saved preferences and logged side effects. The constructor resets shared static
 * state before every test and captures console output, so assertions can read what the game
 * printed, such as ads, sounds, URLs and permission prompts. The Level and Shop helpers build a
 * scene and advance the clock one step before returning its manager. Tests then call the managers'
 * handlers and use Program.Wait to run the clock, checking results after the delays the game uses.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state (preferences, scene, clock), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scenes that example/ lays out, from cleared preferences, as the host does.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Enemy names used to pick spawned targets out of Engine.objects when checking what a quest
    /// placed in the scene.
    /// </summary>
    static readonly string[] targets = { "Zombie", "Thief", "Dog", "Robber", "Gangster", "Boss" };
    /// <summary>
    /// xUnit makes a new class instance per test, so each test reads only the output captured since
    /// its own constructor ran.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        // Starting on a non-Android platform lets the permissions test check first that no prompt
        // appears there.
        Application.platform = RuntimePlatform.LinuxPlayer;
        // SkipCounter outlives scenes, as in the game; each test plays a new game.
        typeof(LevelManager).GetField("SkipCounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // Everything the game writes with Console from here on lands in output, which several
        // tests search for logged events.
        Console.SetOut(output);
    }

    /// <summary>
    /// Quest is written before the scene is built, so the level comes up with that quest; one step
    /// of clock then runs before the caller inspects it.
    /// </summary>
    static LevelManager Level(int quest)
    {
        PlayerPrefs.SetInt("Quest", quest);
        LevelManager level = Scenes.Level().GetComponent<LevelManager>();
        Program.Wait(Program.step);
        return level;
    }

    /// <summary>
    /// Builds a fresh shop scene each call, so a second call gives a shop that starts browsing from
    /// the first weapon again.
    /// </summary>
    static WeaponManager Shop()
    {
        WeaponManager shop = Scenes.Shop().GetComponent<WeaponManager>();
        Program.Wait(Program.step);
        return shop;
    }

    [Fact]
    public void LevelStartSetsUpTheSavedQuest()
    {
        LevelManager level = Level(1);
        // The info popup is still hidden right after setup and shows its quest text only after a
        // second of game time.
        Assert.False(level.InfoPopUp.gameObject.activeSelf);
        Program.Wait(1);
        Assert.Equal("Stop the raid: kill 2 thieves and 2 zombies.", level.InfoPopUp.GetComponentInChildren<Text>().text);
        sidepopup side = level.GetComponent<sidepopup>();
        Assert.Equal(new[] { "Thief", "2", "Zombie", "2" },
            new[] { side.targetnames[0].text, side.targetamounts[0].text, side.targetnames[1].text, side.targetamounts[1].text });
        // The target panel lists zombies before thieves, while the side popup above lists thieves
        // first.
        Assert.Equal(new[] { "Zombie 2", "Thief 2" }, Engine.objects
            .Where(o => o.transform.parent == level.TargetPanel.transform && o.activeSelf)
            .Select(o => o.name + " " + o.GetComponentInChildren<Text>().text));
        Assert.Equal(level.playerPositions[1].position, level.player.position);
        Assert.Equal(new[] { "Thief", "Thief", "Zombie", "Zombie" }, Engine.objects
            .Where(o => o.transform.parent == null && o.activeInHierarchy && targets.Contains(o.name)).Select(o => o.name));
        // Quest 1 needs a score of 1500, the same amount that wins level 2 in the scoring test.
        Assert.Equal(1500, level.GetComponent<experiencebase>().totl_score);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        // The target panel answers openCloseTargetPanel once its opening run is over.
        level.openCloseTargetPanel();
        Program.Wait(5);
        level.openCloseTargetPanel();
        // Splitting into three pieces means the text occurs exactly twice in the captured output.
        Assert.Equal(3, output.ToString().Split("openTargetPanel").Length);
    }

    [Fact]
    public void TargetKillsCountDownAndARestrictedLevelFailsOnAnotherTarget()
    {
        LevelManager level = Level(0);
        Text amount = level.GetComponent<sidepopup>().targetamounts[0];
        // Quest 0 starts with 3 zombies to kill: this kill leaves 2, the misspelled name below is
        // not counted, and the next two bring it to 0, turning the label green.
        level.targetKilled("Zombie");
        Assert.Equal("2", amount.text);
        Assert.Equal(Color.white, amount.color);
        level.targetKilled("Zom bie");
        level.targetKilled("Zombie");
        level.targetKilled("Zombie");
        Assert.Equal("0", amount.text);
        Assert.Equal(Color.green, amount.color);
        // Quest 0 puts no limit on which targets may be killed, so a thief kill shows no fail
        // popup.
        level.targetKilled("Thief");
        // Waiting just over a second covers the delay before a fail popup would appear.
        Program.Wait(1.1f);
        Assert.False(level.failPopUp.gameObject.activeSelf);

        // Quest 6 allows thieves and dogs only, and fails once on anything else.
        level = Level(6);
        level.targetKilled("Thief");
        Program.Wait(1.1f);
        Assert.False(level.failPopUp.gameObject.activeSelf);
        // Two wrong kills still raise only the plain fail popup, not the skip variant.
        level.targetKilled("Zombie");
        level.targetKilled("Zombie");
        Program.Wait(1.1f);
        Assert.True(level.failPopUp.gameObject.activeSelf);
        Assert.False(level.failWithSkipPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void ReachingTheScoreTargetWinsAndSavesTheProgress()
    {
        // Start from 300 saved points: 450 bonus falls short of quest 0's target of 500, the
        // further 50 reaches it, and the saved total becomes 300 + 500 = 800.
        PlayerPrefs.SetInt("TotalScores", 300);
        LevelManager level = Level(0);
        experiencebase experience = level.GetComponent<experiencebase>();
        experience.increasescore_bonus(450);
        Program.Wait(4.1f);
        Assert.False(level.successPopUp.gameObject.activeSelf);
        experience.increasescore(50);
        Program.Wait(4.1f);
        Assert.True(level.successPopUp.gameObject.activeSelf);
        Assert.Contains("interstitial ad shown: placement 6", output.ToString());
        Assert.Contains("sound played: success", output.ToString());
        Assert.Equal(new[] { 800, 1, 1, 1 }, new[] { "TotalScores", "Quest", "SavedQuest", "Level" }.Select(PlayerPrefs.GetInt));
        // The timer stops with the win.
        Program.Wait(200);
        Assert.False(level.failPopUp.gameObject.activeSelf);

        // Level 2 opens the rate-us popup in place of the success popup.
        level = Level(1);
        level.GetComponent<experiencebase>().increasescore(1500);
        Program.Wait(4.1f);
        Assert.True(level.rateUsPopUp.gameObject.activeSelf);
        Assert.False(level.successPopUp.gameObject.activeSelf);
        // Winning quest 1 moves Quest, SavedQuest and Level to 2.
        Assert.Equal(new[] { 2, 2, 2 }, new[] { "Quest", "SavedQuest", "Level" }.Select(PlayerPrefs.GetInt));

        // A replayed earlier quest keeps the highest quest reached.
        level = Level(0);
        level.GetComponent<experiencebase>().increasescore(500);
        Program.Wait(4.1f);
        // Replaying quest 0 sets Quest and Level to 1 but leaves SavedQuest at the 2 reached
        // earlier.
        Assert.Equal(new[] { 1, 2, 1 }, new[] { "Quest", "SavedQuest", "Level" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void FailuresOpenTheFailPopupThenTheSkipPopup()
    {
        LevelManager level = Level(0);
        // 201 seconds passes the 200 second (03:20) timer, so the label reads zero and the level
        // fails.
        Program.Wait(201);
        Assert.Equal("00:00", level.timerLabel.text);
        Assert.True(level.failPopUp.gameObject.activeSelf);
        // A target escaping after the time ran out is no second failure.
        level.escapedTarget("Zombie");
        Program.Wait(1.1f);
        Assert.False(level.failWithSkipPopUp.gameObject.activeSelf);

        level = Level(0);
        // A dog escaping on quest 0 is not a failure.
        level.escapedTarget("Dog");
        Program.Wait(1.1f);
        Assert.False(level.failPopUp.gameObject.activeSelf || level.failWithSkipPopUp.gameObject.activeSelf);
        // This failure comes after the timed-out one above in the same game, and it opens
        // failWithSkipPopUp instead of the plain fail popup.
        level.escapedTarget("Zombie");
        level.escapedTarget("Zombie");
        level.outOfAmmo();
        Program.Wait(1.1f);
        Assert.True(level.failWithSkipPopUp.gameObject.activeSelf);
        // The timer stops with the failure.
        Program.Wait(200);
        Assert.False(level.failPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void TimerLabelCountsDownAndEscapePauses()
    {
        LevelManager level = Level(0);
        Program.Wait(0.5f);
        // 200 seconds less the first step and half a second is just over 199, which the label
        // shows as 03:19.
        Assert.Equal("03:19", level.timerLabel.text);
        // One frame with Escape held opens the pause popup.
        Engine.Frame(Program.step, KeyCode.Escape);
        Assert.True(level.pausePopUp.gameObject.activeSelf);
        level.Resume();
        Assert.False(level.pausePopUp.gameObject.activeSelf);
        // Quest 20 starts from 50000 s (53:20), less the first frame.
        Assert.Equal("53:19", Level(20).timerLabel.text);
    }

    [Fact]
    public void SettingsAndInfoPanelsToggle()
    {
        LevelManager level = Level(3);
        level.OnChangeSettings();
        Assert.True(level.SettingsPopUp.gameObject.activeSelf);
        // The crosshair is hidden while the settings popup is open.
        Assert.False(level.crosshair.activeSelf);
        level.OnChangeSettings();
        Assert.False(level.SettingsPopUp.gameObject.activeSelf);
        SoundAndSensitivityManager settings = level.GetComponent<SoundAndSensitivityManager>();
        settings.Sensitivity = 0.7f;
        settings.Volume = 0.4f;
        // SettingsOk writes the sensitivity and volume set on the settings component into the
        // saved float preferences.
        level.SettingsOk();
        Assert.Equal(0.7f, PlayerPrefs.saved["MouseSensitivity"]);
        Assert.Equal(0.4f, PlayerPrefs.saved["VolumeLevel"]);
        level.OpenInfoPanel();
        // Quest 3's info text; a second call closes the panel again.
        Assert.Equal("Take back the square: kill 2 robbers and a gangster.", level.questInfoPanel.GetComponentInChildren<Text>().text);
        level.OpenInfoPanel();
        Assert.False(level.questInfoPanel.activeSelf);
    }

    [Fact]
    public void NavigationSavesTheQuestAndAsksForTheScene()
    {
        LevelManager level = Level(3);
        // startNext moves Quest from 3 to 4; Restart puts it back to 3 and asks for the Loading
        // scene.
        level.startNext();
        Assert.Equal(4, PlayerPrefs.GetInt("Quest"));
        level.Restart();
        Assert.Equal(3, PlayerPrefs.GetInt("Quest"));
        Assert.Equal("Loading", Engine.sceneAskedFor);

        // skipLevel moves to the next quest and asks for CrazyLevelScene directly.
        Level(3).skipLevel();
        Assert.Equal(4, PlayerPrefs.GetInt("Quest"));
        Assert.Equal("CrazyLevelScene", Engine.sceneAskedFor);
        // Quest stops at 19.
        Level(19).skipLevel();
        Assert.Equal(19, PlayerPrefs.GetInt("Quest"));

        // The first level object is still used here; RateUs logs the store URL built from the
        // package name.
        level.RateUs();
        Assert.Contains("URL opened: market://details?id=" + Constants.PACKAGE_NAME, output.ToString());
    }

    [Fact]
    public void PickupTriggerShowsTheButtonAndSelectWeaponTakesTheItem()
    {
        LevelManager level = Level(0);
        DetectPickup detect = level.player.GetComponent<DetectPickup>();
        // Program.Call sends the named message to the first object with the second as the other
        // collider; entering and then leaving a weapon pickup leaves the button hidden.
        Program.Call("Player", "OnTriggerEnter", "WeaponPickup");
        Program.Call("Player", "OnTriggerExit", "WeaponPickup");
        Assert.False(detect.pickUpButton.activeSelf);
        // A Usable object that is no pickup shows no button.
        new GameObject("Door") { tag = "Usable" }.AddComponent<Collider>();
        Program.Call("Player", "OnTriggerEnter", "Door");
        Assert.False(detect.pickUpButton.activeSelf);
        GameObject item = Program.Find("HealthPickup");
        Program.Call("Player", "OnTriggerEnter", "HealthPickup");
        Assert.True(detect.pickUpButton.activeSelf);
        detect.SelectWeapon();
        // The taken item is destroyed, and a destroyed object converts to false.
        Assert.False((bool)item);
        Assert.False(detect.pickUpButton.activeSelf);
    }

    [Fact]
    public void BulletCamFliesTheBulletToTheStoppedEnemy()
    {
        LevelManager level = Level(0);
        AI ai = Program.Find("SniperTarget").GetComponent<AI>();
        // Starting the bullet cam on the sniper target stops its agent, walking, evasion and
        // animations and hides the crosshair.
        Program.Call("GameManager", "startBulletCam", "Head", "SniperTarget");
        Assert.False(level.crosshair.activeSelf);
        Assert.Equal(0f, ai.walkSpeed);
        Assert.True(ai.agent.isStopped && !ai.agent.enabled);
        Assert.False(ai.GetComponent<EvadeAI>().enabled || ai.objectWithAnims.GetComponent<Animation>().enabled);
        GameObject bullet = Program.Find("Bullet(Clone)");
        Vector3 start = bullet.transform.position;
        Program.Wait(Program.step);
        // Each step moves the bullet toward the head by at most speed times the step length.
        Assert.Equal(Vector3.MoveTowards(start, Program.Find("Head").transform.position, level.GetComponent<BulletCamShot>().speed * Program.step), bullet.transform.position);
        // Hitting the body leaves the bullet; only the head collision destroys it.
        Program.Call("Bullet(Clone)", "OnCollisionEnter", "Body");
        Assert.True((bool)bullet);
        Program.Call("Bullet(Clone)", "OnCollisionEnter", "Head");
        Assert.False((bool)bullet);
        // Ending the bullet action brings the crosshair back.
        level.GetComponent<BulletCamShot>().endBulletAction();
        Assert.True(level.crosshair.activeSelf);
    }

    [Fact]
    public void NoLimitAreaShowsItsPlaceAndDisableObjectsTurnsItsListOff()
    {
        Level(0);
        // Both objects start inactive in the level.
        Assert.False(Program.Find("CutsceneCamera").activeSelf || Program.Find("Map").activeSelf);
        NoLimitLevel area = Program.Find("NoLimitArea").GetComponent<NoLimitLevel>();
        Program.Call("NoLimitArea", "OnTriggerStay", "Player");
        // While the player stays in the area only the second of its three places is shown; leaving
        // hides all of them.
        Assert.Equal(new[] { false, true, false }, area.places.Select(p => p.activeSelf));
        Program.Call("NoLimitArea", "OnTriggerExit", "Player");
        Assert.DoesNotContain(area.places, p => p.activeSelf);
    }

    [Fact]
    public void StoragePermissionsAreAskedOnceOnAndroidOnly()
    {
        // On LinuxPlayer the call prompts for nothing.
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        Assert.DoesNotContain("permission prompt", output.ToString());
        Application.platform = RuntimePlatform.Android;
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        // Two calls on Android print one prompt line, and the grant is logged.
        Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("permission prompt"));
        Assert.Contains("permissions granted", output.ToString());
    }

    [Fact]
    public void ShopBrowsingWrapsAndShowsEachWeapon()
    {
        WeaponManager shop = Shop();
        // Going back from the first weapon wraps to the last one, the locked MP5, so the lock
        // panel and buy button show and only its model is active.
        shop.PreviousWeapon();
        Assert.Equal(new[] { "MP5", "10/10", "4/8", "25/30", "2000" }, new[] { shop.NameTxt, shop.FireRateImg.GetComponentInChildren<Text>(),
            shop.RangeImg.GetComponentInChildren<Text>(), shop.MagazineImg.GetComponentInChildren<Text>(), shop.priceTxt }.Select(t => t.text));
        Assert.Equal(new[] { false, false, false, true }, shop.weapons.Select(w => w.Model.activeSelf));
        Assert.True(shop.lockPanel.activeSelf && shop.buyBtn.gameObject.activeSelf && !shop.playBtn.gameObject.activeSelf);
        // Going forward from the last weapon wraps to the unlocked M4, which shows the play button
        // instead.
        shop.NextWeapon();
        Assert.Equal("M4", shop.NameTxt.text);
        Assert.True(!shop.lockPanel.activeSelf && !shop.buyBtn.gameObject.activeSelf && shop.playBtn.gameObject.activeSelf);
    }

    [Fact]
    public void BuyingNeedsThePriceAndUnlocksTheWeapon()
    {
        // 1000 points is below the shotgun's price of 1500, so buying fails and the total is
        // unchanged.
        PlayerPrefs.SetInt("TotalScores", 1000);
        WeaponManager shop = Shop();
        shop.NextWeapon();
        shop.BuyWeapon();
        Assert.True(shop.BuyfailedPanel.activeSelf);
        Assert.False(shop.BuySuccessPanel.activeSelf);
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalScores"));
        shop.CancelPanel(shop.BuyfailedPanel);
        PlayerPrefs.SetInt("TotalScores", 2000);
        shop.BuyWeapon();
        Assert.True(shop.BuySuccessPanel.activeSelf);
        // Confirming the purchase takes 1500 from 2000, shows 500 on the score panel and marks the
        // shotgun unlocked.
        shop.Buy(shop.BuySuccessPanel);
        Assert.Equal(500, PlayerPrefs.GetInt("TotalScores"));
        Assert.Equal("500", shop.ScorePanel.GetComponentInChildren<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("Shotgun"));
        Assert.True(shop.playBtn.interactable && !shop.buyBtn.interactable);
    }

    [Fact]
    public void RewardedVideoUnlocksTheWeaponShown()
    {
        // A shop left for a level earlier, then opened again.
        Shop().NextWeapon();
        WeaponManager shop = Shop();
        shop.NextWeapon();
        shop.NextWeapon();
        NewWatchVideo video = shop.GetComponent<NewWatchVideo>();
        video.watchVideo();
        // The video unlocks only the weapon on show, the Ak47, not the shotgun the earlier shop
        // showed.
        Assert.Equal(1, PlayerPrefs.GetInt("Ak47"));
        Assert.Equal(0, PlayerPrefs.GetInt("Shotgun"));
        Assert.True(shop.playBtn.interactable);
        Assert.False(shop.VideoNotAvailablePanel.activeSelf);
        video.watchVideo();
        // A second video in the same run is not available and shows its panel.
        Assert.True(shop.VideoNotAvailablePanel.activeSelf);
    }

    [Fact]
    public void ModesSaveTheSceneAndFreeModeOpensAtQuestTen()
    {
        WeaponManager shop = Shop();
        // play swaps the main canvas for the mode canvas.
        shop.play();
        Assert.True(shop.modeCanvas.gameObject.activeSelf && !shop.mainCanvas.gameObject.activeSelf);
        PlayerPrefs.SetInt("SavedQuest", 9);
        // With SavedQuest at 9, free mode only shows a message and asks for no scene.
        shop.FreeMode();
        Assert.True(shop.modeMessage_panel.activeSelf);
        Assert.Null(Engine.sceneAskedFor);
        shop.MessageOk();
        PlayerPrefs.SetInt("SavedQuest", 10);
        // At SavedQuest 10, free mode sets Quest to 20 and asks for the Loading scene.
        shop.FreeMode();
        Assert.Equal(20, PlayerPrefs.GetInt("Quest"));
        Assert.Equal("Loading", Engine.sceneAskedFor);
        // Level mode saves CrazyLevelScene as the scene to load.
        shop.LevelMode();
        Assert.Equal("CrazyLevelScene", PlayerPrefs.saved["Scene"]);
    }
}
