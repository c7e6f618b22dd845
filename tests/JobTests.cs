using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class JobTests
{
    internal static void Fresh(string dataDir = null)
    {
        if (NativeActivity.Instance != null) Object.Destroy(NativeActivity.Instance.gameObject);
        GlobalData.isReviveTaken = false;
        Time.timeScale = 1;
        Engine.QuitRequested = false;
        Debug.quiet = true;
        Debug.reports.Clear();
        Application.persistentDataPath = dataDir ?? Path.Combine(Path.GetTempPath(), "runner-test-" + System.Guid.NewGuid());
        Host.Start();
    }

    internal static string Page() { return UI.Instance.currentActivePage.name; }

    internal static bool Reported(string line) { return Debug.reports.Any(r => r.Contains(line)); }

    /// <summary>Plays without tapping until the player leaves the platforms.</summary>
    internal static void RunOff()
    {
        Host.Command("click Menu/TouchPanel/Play");
        for (int i = 0; i < 600 && !GlobalData.isGameOver; i++) Host.Frames(1);
        Host.Command("wait 0.5");
    }

    internal static void GameOverMenu()
    {
        RunOff();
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
    }

    [Fact]
    public void PlayStreamsPlatformsAndCameraFollows()
    {
        Fresh();
        var camera = Camera.main.transform.position;
        Host.Command("click Menu/TouchPanel/Play");
        Host.Command("wait 0.5");
        Assert.Equal("GamePlay", Page());
        Assert.True(Camera.main.transform.position.z > camera.z);
    }

    [Fact]
    public void TapSwitchesToTheNamedLaneAndScores()
    {
        Fresh();
        Host.Command("click Menu/TouchPanel/Play");
        Host.Command("wait 0.6");
        var pc = Controllers.self.playerController;
        Physics.Raycast(pc.playerView.rayPos1.position, Vector3.down, out var hit, 1f, pc.platformMask);
        var next = hit.collider.GetComponent<PlatformInfo>().nextPlatformPosition;
        Host.Command("tap");
        Host.Command("wait 0.3");
        Assert.Equal(1, ScoreManager.score);
        float x = pc.playerView.rb.position.x;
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
        RunOff();
        Host.Command("wait 4");
        Assert.True(PopUp.Instance.revivePopUp.activeSelf);
        Host.Command("wait 2");
        Assert.False(PopUp.Instance.revivePopUp.activeSelf);
    }

    [Fact]
    public void ReviveVideoResumesPlayOnceOnly()
    {
        Fresh();
        ScoreManager.score = 7;
        RunOff();
        Host.Command("click PopUpCanvas/RevivePopUp/Revive");
        Host.Command("wait 1.5");
        Host.Command("tap");
        Assert.Equal("GamePlay", Page());
        Assert.Equal(7, ScoreManager.score);
        for (int i = 0; i < 600 && !GlobalData.isGameOver; i++) Host.Frames(1);
        Host.Command("wait 1");
        Assert.False(PopUp.Instance.revivePopUp.activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("best_score_key"));
    }

    [Fact]
    public void HomeAndReplayReloadTheScene()
    {
        Fresh();
        GameOverMenu();
        var oldUi = UI.Instance;
        Host.Command("click GameOver/Bottom/Home");
        Host.Command("wait 1.5");
        Assert.NotSame(oldUi, UI.Instance);
        Assert.Equal("Menu", Page());
    }

    [Fact]
    public void CoinPackIsNotGivenByUnpaidBilling()
    {
        Fresh();
        Host.Command("click Menu/Bottom/MenuButtons/Purchase");
        Host.Command("click Purchase/Coins1000");
        Host.Command("click Purchase/RemoveAd");
        Host.Command("click Purchase/RestorePurchase");
        Assert.Equal(0, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        Assert.False(StoreManager.IsPurchasedRemoveAd());
    }
}
