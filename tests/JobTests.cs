/*
 * End-to-end tests drive the game through Host commands: clicks on slash-separated object paths,
 * waits in seconds, taps, key presses, pushes, drags and permission answers. They then read back
 * the current page, store balances, saved prefs and Debug report lines. Each test starts with
 * Fresh, which resets static game flags, seeds Random with 1 and gives persistent data a new
 * temporary folder before Host.Start, so runs do not see each other's saves. RunOff, GameOverMenu
 * and Reload chain the usual path of playing until the fall, closing the revive pop-up and
 * reloading through Home or Replay.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit does not run tests of one collection in parallel, which these tests need because they
/// share the engine's static state.
/// </summary>
[Collection("scene")]
public class JobTests
{
    /// <summary>
    /// Destroys the previous test's NativeActivity object first, so the host starts with only the
    /// objects its own start creates. Passing dataDir reuses that folder; without one, each call
    /// gets a unique folder under the temp path.
    /// </summary>
    internal static void Fresh(string dataDir = null)
    {
        if (NativeActivity.Instance != null) Object.Destroy(NativeActivity.Instance.gameObject);
        GlobalData.isReviveTaken = false;
        Time.timeScale = 1;
        Engine.QuitRequested = false;
        Debug.quiet = true;
        Debug.reports.Clear();
        Random.generator = new System.Random(1);
        Application.persistentDataPath = dataDir ?? Path.Combine(Path.GetTempPath(), "runner-test-" + System.Guid.NewGuid());
        Host.Start();
    }

    internal static string Page() { return UI.Instance.currentActivePage.name; }

    /// <summary>
    /// This is a substring match over every report, so a prefix such as "[error]" catches any error
    /// line.
    /// </summary>
    internal static bool Reported(string line) { return Debug.reports.Any(r => r.Contains(line)); }

    /// <summary>Plays without tapping until the player leaves the platforms.</summary>
    internal static void RunOff(bool play = true)
    {
        // With play false, the caller is already in a run, as after a revive or a manual Play
        // click.
        if (play) Host.Command("click Menu/TouchPanel/Play");
        // Stops at the first frame that sets isGameOver, or after 600 frames; it does not fail by
        // itself, and callers assert the outcome.
        for (int i = 0; i < 600 && !GlobalData.isGameOver; i++) Host.Frames(1);
        // Gives the game-over page and the revive pop-up time to appear.
        Host.Command("wait 0.5");
    }

    /// <summary>Home or Replay on the game-over page, then the scene reload with its fade.</summary>
    internal static void Reload(string button)
    {
        Host.Command("click GameOver/Bottom/" + button);
        // Long enough for the scene reload and its fade to finish before the caller checks the new
        // UI.
        Host.Command("wait 1.5");
    }

    internal static void GameOverMenu(bool play = true)
    {
        RunOff(play);
        // Declining the revive is what brings up the game-over menu with its offers.
        Host.Command("click PopUpCanvas/RevivePopUp/Close");
        Host.Command("wait 1.5");
    }

    [Fact]
    public void StartShowsMenuBannerAndFirstCharacter()
    {
        Fresh();
        Assert.Equal("Menu", Page());
        Assert.True(Reported("[ad] banner shown"));
        Assert.True(StoreManager.IsPurchased("char1"));
        // The half-second wait lets startup coroutines run, so errors reported after the first
        // frame are caught too.
        Host.Command("wait 0.5");
        Assert.False(Reported("[error]"));
    }

    [Fact]
    public void PlayStreamsPlatformsAndCameraFollows()
    {
        Fresh();
        // Saved before Play so the later check shows the camera moved forward along z.
        var camera = Camera.main.transform.position;
        Host.Command("click Menu/TouchPanel/Play");
        Host.Command("wait 0.5");
        Assert.Equal("GamePlay", Page());
        Assert.True(Camera.main.transform.position.z > camera.z);
        // Every streamed platform set should exist as a PlatformSetView, one per slot of
        // maxPlatform.
        Assert.Equal(Controllers.self.platformController.maxPlatform, Object.FindObjectsOfType<PlatformSetView>().Length);

        bool hidden = false;
        // The callback only flips a flag, so the assertion shows that Hide finished and called
        // back within half a second.
        UI.Instance.Hide(done => hidden = true);
        Host.Command("wait 0.5");
        Assert.True(hidden);
        UI.Instance.Show(UI.Instance.menuPrefab);
        Host.Command("wait 0.5");
        Assert.Equal("Menu", Page());
        Assert.False(UI.Instance.isLoading);
    }

    [Fact]
    public void TapSwitchesToTheNamedLaneAndScores()
    {
        Fresh();
        Host.Command("click Menu/TouchPanel/Play");
        Host.Command("wait 0.6");
        var pc = Controllers.self.playerController;
        // A downward ray of at most one unit from rayPos1 on the platform mask finds the platform
        // under the player. Its nextPlatformPosition tells which lane the tap should move to.
        Physics.Raycast(pc.playerView.rayPos1.position, Vector3.down, out var hit, 1f, pc.platformMask);
        var next = hit.collider.GetComponent<PlatformInfo>().nextPlatformPosition;
        Host.Command("tap");
        Host.Command("wait 0.3");
        Assert.Equal("1", UIGamePlayScore.Instance.currentScoreText.text);
        float x = pc.playerView.rb.position.x;
        // A MIDDLE next lane is not checked; only the side lanes need x beyond half a unit from
        // the centre.
        if (next == PlatformPosition.LEFT) Assert.True(x < -0.5f);
        if (next == PlatformPosition.RIGHT) Assert.True(x > 0.5f);
    }

    [Fact]
    public void RunningOffThePlatformsEndsTheRun()
    {
        Fresh();
        RunOff();
        Assert.True(GlobalData.isGameOver);
        Assert.Equal("GameOver", Page());
        Assert.True(PopUp.Instance.revivePopUp.activeSelf);
    }

    [Fact]
    public void CancelledReviveShowsGameOverMenuWithOffers()
    {
        Fresh();
        GameOverMenu();
        Assert.False(PopUp.Instance.revivePopUp.activeSelf);
        Assert.True(UIGameOver.Instance.watchAd.activeSelf);
        Assert.True(UIGameOver.Instance.freeGift.activeSelf);
    }

    [Fact]
    public void ReviveCountdownRunsOutAfterFiveSeconds()
    {
        Fresh();
        // The score is set before the run so the game-over texts have a known value. With a fresh
        // data folder there is no older best, so the best becomes 3.
        ScoreManager.score = 3;
        RunOff();
        // The pop-up is still open at 4 seconds and closed by 6, which brackets the countdown.
        Host.Command("wait 4");
        Assert.True(PopUp.Instance.revivePopUp.activeSelf);
        Host.Command("wait 2");
        Assert.False(PopUp.Instance.revivePopUp.activeSelf);
        Assert.Equal("GameOver", Page());
        Assert.Equal("3", UIGameOverScore.Instance.currentScoreText.text);
        Assert.Equal("BEST 3", UIGameOverScore.Instance.bestScoreText.text);
    }

    [Fact]
    public void ReviveVideoResumesPlayOnceOnly()
    {
        Fresh();
        ScoreManager.score = 7;
        RunOff();
        Host.Command("click PopUpCanvas/RevivePopUp/Revive");
        Host.Command("wait 1.5");
        // A tap after the revive should put play back on the GamePlay page with the score kept.
        Host.Command("tap");
        Assert.Equal("GamePlay", Page());
        Assert.Equal(7, ScoreManager.score);
        // The second fall happens in the same run, so no revive pop-up is offered again and 7 is
        // saved as the best.
        RunOff(false);
        Host.Command("wait 0.5");
        Assert.False(PopUp.Instance.revivePopUp.activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("best_score_key"));
    }

    [Fact]
    public void HomeAndReplayReloadTheScene()
    {
        Fresh();
        GameOverMenu();
        var oldUi = UI.Instance;
        Reload("Home");
        // A new UI instance shows that the scene was reloaded rather than the page switched.
        Assert.NotSame(oldUi, UI.Instance);
        Assert.Equal("Menu", Page());

        GameOverMenu();
        oldUi = UI.Instance;
        Reload("Replay");
        Assert.NotSame(oldUi, UI.Instance);
        Assert.Equal("Menu", Page());
    }

    [Fact]
    public void CoinPackIsNotGivenByUnpaidBilling()
    {
        Fresh();
        Host.Command("click Menu/Bottom/MenuButtons/Purchase");
        Host.Command("wait 0.5");
        // Both purchases and the restore go to the default billing store, which is expected to
        // report them as not paid and give nothing.
        Host.Command("click Purchase/Coins1000");
        Host.Command("click Purchase/RemoveAd");
        Host.Command("click Purchase/RestorePurchase");
        Assert.Equal(0, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        Assert.False(StoreManager.IsPurchasedRemoveAd());
        Assert.True(Reported("[billing] com.melvevex.twistyrush.coin_pack_1000 not paid"));
    }

    /// <summary>
    /// Accepts every purchase and restores the remove_ads product, so the store code can be checked
    /// on its success path.
    /// </summary>
    class Paid : UnityEngine.Purchasing.IBillingStore
    {
        public bool Purchase(string productId) { return true; }
        public string[] Restore() { return new[] { "remove_ads" }; }
    }

    [Fact]
    public void PaidPurchasesGiveCoinsAndRemoveAds()
    {
        var unpaid = UnityEngine.Purchasing.Billing.store;
        // The static store is swapped for this test only. The finally block puts the unpaid store
        // back so later tests see the default.
        UnityEngine.Purchasing.Billing.store = new Paid();
        try
        {
            Fresh();
            Host.Command("click Menu/Bottom/MenuButtons/Purchase");
            Host.Command("wait 0.5");
            Host.Command("click Purchase/Coins5000");
            Assert.Equal(5000, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
            Host.Command("click Purchase/RemoveAd");
            Assert.True(StoreManager.IsPurchasedRemoveAd());
            Assert.True(Reported("[ad] banner hidden"));
            Host.Command("click Purchase/Back");
            RunOff();
            Assert.Equal("GameOver", Page());
            // Once ads are removed, game over goes straight to the GameOver page with no revive
            // pop-up.
            Assert.False(PopUp.Instance.revivePopUp.activeSelf);

            // The second Fresh gets a new data folder, so remove-ads starts unowned and only the
            // restore from the settings buttons brings it back.
            Fresh();
            Assert.False(StoreManager.IsPurchasedRemoveAd());
            Host.Command("click Menu/Bottom/Settings");
            Host.Command("click Menu/Bottom/SettingsMore/RestorePurchase");
            Assert.True(StoreManager.IsPurchasedRemoveAd());
        }
        finally { UnityEngine.Purchasing.Billing.store = unpaid; }
    }

    [Fact]
    public void RatingPopUpAsksFourHoursAfterTheLastAsk()
    {
        Fresh();
        // An old timestamp makes the last ask more than four hours ago.
        PlayerPrefs.SetString("DAILY_RATE_TIME", "2020_1_1_0_0_0");
        GameOverMenu();
        // Empty details mean this game over only counted towards the ask, so the test replays once
        // and expects the question then.
        if (PopUp.Instance.details.text == "")
        {
            // The first game over of a run only counts; the ask comes at the next one.
            Reload("Replay");
            GameOverMenu();
        }
        Assert.Equal("Enjoying the game? Leave us a review!", PopUp.Instance.details.text);
        Host.Command("click PopUpCanvas/PopUpBox/Submit");
        Host.Command("wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("ALREADY_RATED"));
        Assert.True(Reported("[url] https://play.google.com/store/apps/details?id=com.melvevex.twistyrush"));
    }

    [Fact]
    public void RubyOnTheWayIsCollected()
    {
        Fresh();
        // Turning on every ruby of every set places rubies on the path, so the run collects at
        // least one.
        foreach (var set in Object.FindObjectsOfType<PlatformSetView>())
            foreach (var ruby in set.rubyViews) ruby.gameObject.SetActive(true);
        RunOff();
        Assert.True(StoreManager.GetBalance("VIRTUAL_CURRENCY") > 0);
        // The on-screen currency text should match the stored balance.
        Assert.Equal(StoreManager.GetBalance("VIRTUAL_CURRENCY").ToString(), UIGamePlay.Instance.GetComponent<UIGamePlayCurrency>().currencyText.text);
    }

    [Fact]
    public void GameOverSavesBestScoreAndCelebratesOnlyAboveFive()
    {
        Fresh();
        ScoreManager.score = 5;
        GameOverMenu();
        Assert.Equal(5, PlayerPrefs.GetInt("best_score_key"));
        // A best of 5 is saved without the high-score label, and the run below with 6 shows it, so
        // the label needs more than 5.
        Assert.False(UIGameOver.Instance.highScoreLabel.activeSelf);

        Reload("Home");
        ScoreManager.score = 6;
        GameOverMenu();
        Assert.Equal(6, PlayerPrefs.GetInt("best_score_key"));
        Assert.True(UIGameOver.Instance.highScoreLabel.activeSelf);
    }

    [Fact]
    public void InterstitialComesOnTheSecondGameOverOrAtTwoHundred()
    {
        Fresh();
        GameOverMenu();
        // The first game over shows no interstitial, and the second one after a reload does.
        Assert.False(Reported("[ad] interstitial shown"));
        Reload("Home");
        GameOverMenu();
        Assert.True(Reported("[ad] interstitial shown"));

        // The reports are cleared so that only the score-200 game over is checked next.
        Debug.reports.Clear();
        Reload("Home");
        ScoreManager.score = 200;
        GameOverMenu();
        Assert.True(Reported("[ad] interstitial shown"));
    }

    [Fact]
    public void ObstacleEndsTheRunAndSpeedZoneSetsSpeed()
    {
        Fresh();
        var player = Controllers.self.playerController.playerView.transform.position;
        // A trigger box on the speed layer is placed at the player's position, so the next physics
        // step reports the overlap.
        var speed = new GameObject("Speed") { layer = CONSTANT.SPEED_LAYER };
        speed.AddComponent<BoxCollider>().isTrigger = true;
        speed.AddComponent<SpeedCollider>().maxSpeed = 9;
        speed.transform.position = player;
        // Two frames give the trigger check time to run and the speed handler time to set
        // moveSpeed, all before Play is clicked.
        Host.Frames(2);
        Assert.Equal(9, Controllers.self.playerController.moveSpeed);
        Host.Command("click Menu/TouchPanel/Play");

        // An obstacle trigger at the player's current position should end the run and hide the
        // player view.
        var obstacle = new GameObject("Obstacle") { layer = CONSTANT.OBSTACLE_LAYER };
        obstacle.AddComponent<BoxCollider>().isTrigger = true;
        obstacle.transform.position = Controllers.self.playerController.playerView.transform.position;
        Host.Frames(2);
        Assert.True(GlobalData.isGameOver);
        Assert.False(Controllers.self.playerController.playerView.gameObject.activeSelf);
    }

    [Fact]
    public void TapsUnlockAchievementsAndPostScore()
    {
        Fresh();
        Host.Command("click Menu/TouchPanel/Play");
        Host.Command("wait 0.6");
        ScoreManager.score = 4;
        Host.Command("tap");
        // The tap from score 4 unlocks an achievement, and the next tap reports none.
        Assert.True(Reported("[sign-in] achievement"));
        Debug.reports.Clear();
        Host.Command("tap");
        Assert.False(Reported("[sign-in] achievement"));
        GameOverMenu(false);
        // Two taps from 4 leave the score at 6, which is posted at game over.
        Assert.True(Reported("[sign-in] score 6"));
    }

    [Fact]
    public void ShopSelectsOwnedAndBuysForHundredRubies()
    {
        Fresh();
        Host.Command("click Menu/Bottom/MenuButtons/Purchase");
        Host.Command("wait 0.5");
        // Hiding the page directly must not log an error.
        UI.Instance.currentActivePage.GetComponent<UIPage>().Hide();
        Assert.False(Reported("[error]"));
        // With no rubies, Buy leaves char2 unowned and opens the incentive pop-up instead.
        Host.Command("click ScrollPanel/char2/Buy");
        Host.Command("wait 0.5");
        Assert.False(StoreManager.IsPurchased("char2"));
        Assert.True(IncentivePopUp.Instance.IsOpen());
        Host.Command("click IncentiveCanvas/CoinPopUpBox/WatchAd");
        Host.Command("wait 0.5");
        // Watching the ad gives 25 rubies.
        Assert.Equal(25, StoreManager.GetBalance("VIRTUAL_CURRENCY"));

        Host.Command("key Escape");
        Host.Command("wait 0.5");
        // 25 plus 75 is exactly 100, so Buy succeeds and leaves a balance of 0.
        StoreManager.GiveProduct("VIRTUAL_CURRENCY", 75);
        Host.Command("click ScrollPanel/char2/Buy");
        Assert.True(StoreManager.IsPurchased("char2"));
        Assert.Equal(0, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        Assert.Equal("char2", PlayerPrefs.GetString("last_player_saved_"));

        // Dragging the item holder one way and back returns the selection to char1, and the saved
        // character follows the selection.
        Host.Command("drag ItemHolder -300");
        Host.Command("wait 1");
        Host.Command("drag ItemHolder 300");
        Host.Command("wait 1");
        Assert.Equal("char1", PlayerPrefs.GetString("last_player_saved_"));
        Host.Command("wait 0.5");
        // After the wait, the player's material is renamed to the selected character.
        Assert.Equal("char1", Controllers.self.playerController.meshRenderer.material.name);
    }

    [Fact]
    public void GameOverOffersGiveCoinsGiftAndCharacter()
    {
        Fresh();
        // One hundred rubies are given beforehand so the unlock-item offer is shown.
        StoreManager.GiveProduct("VIRTUAL_CURRENCY", 100);
        GameOverMenu();
        Assert.True(UIGameOver.Instance.unlockItem.activeSelf);
        int rubies = StoreManager.GetBalance("VIRTUAL_CURRENCY");

        Host.Command("click GameOver/Bottom/Offers/FreeGift/Button");
        Host.Command("wait 0.5");
        // The free gift adds 25 and shows its amount in the pop-up.
        Assert.Equal(rubies + 25, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        Assert.Equal("25 GEMS!", IncentivePopUp.Instance.details.text);
        Host.Command("key Escape");
        Host.Command("wait 0.5");

        Host.Command("click GameOver/Bottom/Offers/WatchAd/Button");
        Host.Command("wait 0.5");
        Assert.Equal(rubies + 50, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        // Watching the ad adds another 25 and hides the watch-ad offer.
        Assert.False(UIGameOver.Instance.watchAd.activeSelf);
        Host.Command("key Escape");
        Host.Command("wait 0.5");

        Host.Command("click GameOver/Bottom/Offers/UnlockItem/Button");
        // Unlocking costs 100: rubies + 50 − 100 = rubies − 50.
        Assert.Equal(rubies - 50, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        // The first character plus the one just unlocked make two owned items.
        Assert.Equal(2, PurchaseManager.Instance.itemPrefabs.Count(p => StoreManager.IsPurchased(p.name)));

        Host.Command("key Escape");
        Reload("Home");
        GameOverMenu();
        // The free gift is not offered again after it was taken.
        Assert.False(UIGameOver.Instance.freeGift.activeSelf);
    }

    [Fact]
    public void DayNightAndSoundTogglesAreSaved()
    {
        Fresh();
        Host.Command("click Menu/Bottom/SettingsMore/ToggleDayNightMode");
        // The settings buttons are hidden until Settings is clicked, so the host reports that no
        // such button can be clicked.
        Assert.True(Reported("[host] no button Menu/Bottom/SettingsMore/ToggleDayNightMode"));
        Host.Command("click Menu/Bottom/Settings");
        Host.Command("click Menu/Bottom/SettingsMore/ToggleDayNightMode");
        Assert.Equal(1, PlayerPrefs.GetInt("IsInDayMode"));
        Assert.Equal(Controllers.self.dayNightModeController.dayBgColor, Camera.main.backgroundColor);
        Host.Command("click Menu/Bottom/SettingsMore/ToggleSound");
        Assert.False(SoundManager.isSound);
        Debug.reports.Clear();
        Host.Command("click Menu/Bottom/SettingsMore/ToggleDayNightMode");
        // With sound off, toggling the mode plays no sound, so no sound line is reported.
        Assert.False(Reported("[sound]"));
    }

    [Fact]
    public void SettingsGameModesAndBack()
    {
        Fresh();
        Host.Command("click Menu/Bottom/Settings");
        Host.Command("wait 1");
        Assert.True(UIMenu.Instance.settingsMoreButton.activeSelf);
        // The Settings button swaps the menu buttons for the settings buttons, and clicking it
        // again swaps them back.
        Assert.False(UIMenu.Instance.menuButtons.activeSelf);
        Host.Command("click Menu/Bottom/Settings");
        Host.Command("wait 1");
        Assert.False(UIMenu.Instance.settingsMoreButton.activeSelf);
        Host.Command("click Menu/Bottom/MenuButtons/Rate");
        Assert.True(Reported(CONSTANT.RATE_URL));
        Host.Command("click Menu/Top/GameModes");
        Host.Command("wait 0.5");
        Assert.True(UIMenu.Instance.gameModePage.activeSelf);
        var oldUi = UI.Instance;
        Host.Command("key Escape");
        Host.Command("wait 1.5");
        // Escape on the game-modes page reloads the scene, since a new UI instance appears and the
        // page is closed.
        Assert.NotSame(oldUi, UI.Instance);
        Assert.False(UIMenu.Instance.gameModePage.activeSelf);
    }

    [Fact]
    public void SocialButtonsReachTheirServices()
    {
        Fresh();
        Host.Command("click Menu/Bottom/MenuButtons/Leaderboard");
        Host.Command("click Menu/Bottom/MenuButtons/Achievements");
        Host.Command("click Menu/Bottom/MenuButtons/Rate");
        Host.Command("click Menu/Bottom/Settings");
        Host.Command("click Menu/Bottom/SettingsMore/Like");
        Host.Command("click Menu/Bottom/SettingsMore/More");
        Assert.True(Reported("[sign-in] leaderboard shown"));
        Assert.True(Reported("[sign-in] achievements shown"));
        Assert.True(Reported(CONSTANT.RATE_URL));
        // Besides the two sign-in reports, exactly three clicks open a link.
        Assert.Equal(3, Debug.reports.Count(r => r.StartsWith("[url]")));
    }

    [Fact]
    public void ShareAsksPermissionThenHandsOnTheScreenshot()
    {
        Fresh();
        Host.Command("click Menu/Bottom/MenuButtons/Share");
        // After a denied permission nothing is shared. The pop-up's cancel button reads SHARE
        // ANYWAY, and clicking it shares.
        Host.Command("deny");
        Host.Command("wait 0.5");
        Assert.False(Reported("shareImage"));
        Assert.Equal("SHARE ANYWAY", PopUp.Instance.cancelTextValue.text);
        Host.Command("click PopUpCanvas/PopUpBox/Cancel");
        Host.Command("wait 0.5");
        Assert.True(Reported("NativeShare.shareImage"));

        Debug.reports.Clear();
        Host.Command("click Menu/Bottom/MenuButtons/Share");
        // Before the permission is answered, nothing is shared; granting it shares straight away.
        Assert.False(Reported("shareImage"));
        Host.Command("grant");
        Host.Command("wait 0.5");
        Assert.True(Reported("NativeShare.shareImage"));
    }

    [Fact]
    public void EscapeOnMenuAsksToQuitAndYesQuits()
    {
        Fresh();
        // A notice pop-up is opened and closed first, so the Escape checks below start with no
        // pop-up open.
        PopUp.Instance.Open(string.Empty, "NOTICE", "OK", string.Empty, true);
        Host.Command("click PopUpCanvas/PopUpBox/Submit");
        Host.Command("wait 0.5");
        Assert.False(PopUp.Instance.IsOpen());
        Host.Command("key Escape");
        Host.Command("wait 0.5");
        // Escape on the menu opens the quit question, a second Escape closes it, and a third
        // reopens it so that Submit can request quit.
        Assert.True(PopUp.Instance.IsOpen());
        Host.Command("key Escape");
        Host.Command("wait 0.5");
        Assert.False(PopUp.Instance.IsOpen());
        Host.Command("key Escape");
        Host.Command("wait 0.5");
        Host.Command("click PopUpCanvas/PopUpBox/Submit");
        Host.Command("wait 0.5");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PushWithBonusCreditsGivesCoins()
    {
        Fresh();
        Host.Command("push other 1");
        // A push without bonusCredits gives nothing, while a push with bonusCredits gives 25
        // rubies and opens the incentive pop-up.
        Assert.Equal(0, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        Host.Command("push bonusCredits 1");
        Host.Command("wait 0.5");
        Assert.Equal(25, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        Assert.True(IncentivePopUp.Instance.IsOpen());
    }

    [Fact]
    public void CrossPromotionTalksToThePromoServer()
    {
        var heard = new System.Collections.Concurrent.ConcurrentQueue<string>();
        // Starts the promo server script with port 0. The second word of its first output line is
        // taken as the port, and a background thread collects every later line into heard.
        // PROMO_URL is pointed at that port.
        System.Diagnostics.Process Serve(string script)
        {
            var started = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("python3", script + " 0") { RedirectStandardOutput = true });
            var port = started.StandardOutput.ReadLine().Split(' ')[1];
            new System.Threading.Thread(() => { string l; while ((l = started.StandardOutput.ReadLine()) != null) heard.Enqueue(l); }) { IsBackground = true }.Start();
            System.Environment.SetEnvironmentVariable("PROMO_URL", "http://127.0.0.1:" + port);
            return started;
        }

        // A copy of the promo server whose one promotion has no thumbnail image to download.
        var broken = Path.Combine(Path.GetTempPath(), "promo-" + System.Guid.NewGuid());
        // The copied server reads its promotions from a promo folder beside the script, here
        // holding one promotion whose thumbnail points at a missing file.
        Directory.CreateDirectory(Path.Combine(broken, "promo"));
        File.Copy("../../../../stubs/promo_server.py", Path.Combine(broken, "promo_server.py"));
        File.WriteAllText(Path.Combine(broken, "promo", "promotions.json"), "[{\"bundleId\": \"com.example.jumper\", \"urlScheme\": \"jumper://\", \"androidLink\": \"market://details?id=com.example.jumper\", " +
            "\"thumbnailImage\": \"{base}/promo/missing.png\", \"isToShowThumbImgOnAndroid\": \"Yes\", \"isToShowThumbVideoOnAndroid\": \"No\"}]");
        var server = Serve(Path.Combine(broken, "promo_server.py"));
        try
        {
            Fresh();
            Host.Command("click Menu/Bottom/MenuButtons/Purchase");
            Host.Command("click Purchase/Back");
            // With the broken server, opening and leaving the purchase page must still return to
            // the menu with no error logged.
            Host.Command("wait 1");
            Assert.Equal("Menu", Page());
            Assert.False(Reported("[error]"));
            server.Kill();

            server = Serve("../../../../stubs/promo_server.py");
            Fresh();
            System.Func<System.Func<bool>, bool> until = done =>
            {
                // Polls for up to 200 frames with a 20 ms sleep each, giving the server's output
                // thread time to record requests, then checks once more.
                for (int i = 0; i < 200 && !done(); i++) { Host.Frames(1); System.Threading.Thread.Sleep(20); }
                return done();
            };
            Assert.True(until(() => heard.Any(h => h.Contains("thumbnail_img_impressions=com.example.jumper"))));
            Host.Command("click Menu/Bottom/MenuButtons/Purchase");
            Host.Command("click Purchase/Back");
            Host.Command("click CrossPromotion/ThumbnailCanvas/ThumbnailCrossPromo/ThumbnailRawImage");
            Assert.True(Reported("[url] market://details?id=com.example.jumper"));
            Assert.True(until(() => heard.Any(h => h.Contains("thumbnail_image_clicks=com.example.jumper"))));

            // The interstitial promotion is shown on the second call, so two calls are made before
            // waiting for its impression.
            AdService.Instance.CheckToShowFullScreenAd();
            AdService.Instance.CheckToShowFullScreenAd();
            Assert.True(until(() => heard.Any(h => h.Contains("impression=com.example.jumper"))));
            Host.Command("wait 1");
            Host.Command("click CrossPromotion/InterstitialCanvas/DownloadImage");
            Assert.True(until(() => heard.Any(h => h.Contains("click=com.example.jumper"))));
        }
        finally
        {
            // Clearing PROMO_URL and killing the server in finally keep later tests off this
            // server, even when an assertion fails.
            System.Environment.SetEnvironmentVariable("PROMO_URL", null);
            server.Kill();
        }
    }

    [Fact]
    public void LibraryComponentsDoTheirWork()
    {
        Fresh();
        var canvas = Object.FindObjectOfType<Canvas>().transform;
        var list = new GameObject("List");
        // The list stays inactive while the editor Reset builds its item panel and the items are
        // added, so the snap layout first runs with all three present.
        list.SetActive(false);
        list.transform.parent = canvas;
        list.AddComponent<RectTransform>();
        var snap = list.AddComponent<ScrollSnapLayoutGroup>();
        Engine.EditorCall(list, "Reset");
        var panel = list.transform.Find("PutItemsUnderThisObject");
        for (int i = 0; i < 3; i++) new GameObject("Item" + i).AddComponent<RectTransform>().transform.parent = panel;
        GameObject selected = null;
        snap.OnSelect += item => selected = item;
        list.SetActive(true);
        Host.Frames(2);
        Assert.Equal("Item0", selected.name);
        // MoveTo eases over frames; after 30 frames the third item should be the selected one.
        snap.MoveTo(panel.GetChild(2).gameObject);
        Host.Frames(30);
        Assert.Equal("Item2", selected.name);

        var grid = new GameObject("Grid");
        grid.transform.parent = canvas;
        grid.AddComponent<RectTransform>();
        var vertical = grid.AddComponent<VerticalScrollGridLayoutGroup>();
        Engine.EditorCall(grid, "Reset");
        Assert.Same(vertical.scrollPanel, grid.GetComponent<UnityEngine.UI.ScrollRect>().content);
        var cell = new GameObject("Cell");
        cell.transform.parent = vertical.scrollPanel;
        cell.transform.localPosition = new Vector3(0, -300, 0);
        vertical.MoveTo(cell);
        // The cell sits 300 below the panel, so MoveTo moves the panel up by 300 at once, without
        // waiting for frames.
        Assert.Equal(300, vertical.scrollPanel.localPosition.y);

        string swiped = null;
        SwipeGesture.Swipe onSwipe = (direction, rotation, player) => swiped = direction;
        SwipeGesture.OnSwipe += onSwipe;
        new GameObject("Swipe").AddComponent<SwipeGesture>();
        // A press at y 100 and a release at y 300 make a 200-pixel upward swipe.
        Input.PressMouse(new Vector3(100, 100, 0));
        Host.Frames(1);
        Input.ReleaseMouse(new Vector3(100, 300, 0));
        Host.Frames(1);
        // The handler is removed from the static event before the assertion, so a failure cannot
        // leave it subscribed for later tests.
        SwipeGesture.OnSwipe -= onSwipe;
        Assert.Equal("up", swiped);

        // No Probe exists yet, so Instance is null until AddComponent registers the new one.
        Assert.Null(Probe.Instance);
        var probe = new GameObject("Probe").AddComponent<Probe>();
        Assert.Same(probe, Probe.Instance);

        var spinner = new GameObject("Spinner");
        spinner.AddComponent<SimpleRotation>();
        var x = new GameObject("X").AddComponent<XRotation>();
        // Thirty frames are enough for both rotation components to turn their objects away from
        // identity.
        Host.Frames(30);
        Assert.NotEqual(Quaternion.identity, spinner.transform.rotation);
        Assert.NotEqual(Quaternion.identity, x.transform.rotation);

        foreach (var set in Object.FindObjectsOfType<PlatformSetView>())
            for (int i = 0; i + 1 < set.platformInfos.Length; i++)
            {
                float next = set.platformInfos[i + 1].transform.localPosition.x;
                // Each platform's nextPlatformPosition must match the side of the following
                // platform's local x, with MIDDLE at exactly 0.
                var lane = next < 0 ? PlatformPosition.LEFT : next > 0 ? PlatformPosition.RIGHT : PlatformPosition.MIDDLE;
                Assert.Equal(lane, set.platformInfos[i].nextPlatformPosition);
            }
    }

    [Fact]
    public void SpriteColliderBoundsTests()
    {
        Fresh();
        // Makes a sprite at x on the axis with a uniform scale of size.
        SpriteRenderer Sprite(float x, float size)
        {
            var go = new GameObject("Sprite");
            go.transform.position = new Vector3(x, 0, 0);
            go.transform.localScale = new Vector3(size, size, 1);
            return go.AddComponent<SpriteRenderer>();
        }
        var big = Sprite(0, 2);
        // Each pair of calls places the second sprite just inside and just outside the limit of
        // the check, so the boundary case is covered.
        Assert.True(SpriteCollider.IsCircleOverlappedFully(big, Sprite(0.5f, 1)));
        Assert.False(SpriteCollider.IsCircleOverlappedFully(big, Sprite(0.6f, 1)));
        Assert.True(SpriteCollider.IsCircleInCollision(big, Sprite(1.4f, 1)));
        Assert.False(SpriteCollider.IsCircleInCollision(big, Sprite(1.5f, 1)));
        // Box sprites of scale 2 and 4 at x 0 and 3 are expected not to collide, while at 2.9 they
        // do.
        Assert.False(SpriteCollider.IsBoxInCollision(Sprite(0, 2), Sprite(3, 4)));
        Assert.True(SpriteCollider.IsBoxInCollision(Sprite(0, 2), Sprite(2.9f, 4)));
        Assert.True(SpriteCollider.IsContains(big, Sprite(0.9f, 4)));
        Assert.True(SpriteCollider.IsCollided(big, Sprite(2.9f, 4)));
    }
}

/// <summary>
/// A bare Singleton subclass, so the test can check how Instance is set without any game component.
/// </summary>
public class Probe : Singleton<Probe> { }
