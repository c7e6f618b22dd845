using System.IO;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class JobTests
{
    static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-test-" + System.Guid.NewGuid());
        Debug.quiet = true;
        Host.Start();
    }

    [Fact]
    public void StartShowsMenuAndGivesFirstCharacter()
    {
        Fresh();
        Assert.Equal("Menu", UI.Instance.currentActivePage.name);
        Assert.True(StoreManager.IsPurchased("char1"));
    }

    [Fact]
    public void PlayThenTapScoresAndCollectsRubies()
    {
        Fresh();
        Host.Command("click Menu/TouchPanel/Play");
        Host.Command("wait 0.5");
        Host.Command("tap");
        Host.Command("wait 0.3");
        Host.Command("tap");
        Assert.True(ScoreManager.score >= 1);
    }

    [Fact]
    public void CoinPackIsNotGivenByUnpaidBilling()
    {
        Fresh();
        StoreManager.Buy("com.melvevex.twistyrush.coin_pack_1000");
        Assert.Equal(0, StoreManager.GetBalance("VIRTUAL_CURRENCY"));
    }
}
