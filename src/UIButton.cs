/*
 * Gathers the handlers that UI buttons invoke. Most of them play the button sound and then pass
 * control to a manager or service singleton for the store, navigation, ads, social features or the
 * game flow. The free gift and character unlock handlers also grant rewards and open the incentive
 * popup.
 */
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public void Achievements()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        SocialService.ShowAchievement();
    }

    public void Back()
    {
        // Unlike most handlers here, this plays no button sound.
        Navigation.Instance.Back();
    }

    public void Home()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Navigation.Instance.LoadScene(0, true);
    }

    public void Leaderboard()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        SocialService.ShowLeaderBoard();
    }

    public void Like()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Application.OpenURL(CONSTANT.FB_PAGE);
    }

    public void More()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Application.OpenURL(CONSTANT.MORE);
    }

    public void OpenFreeGiftPanel()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void OpenCharacterGiftPanel()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void Play()
    {
        // Taps are ignored while a run is in progress, so no second run starts and no sound plays.
        if (GlobalData.isInGamePlay)
        {
            return;
        }

        SoundManager.Instance.PlaySound(SoundManager.Instance.button);

        GameManager.Instance.DoPlay(true);
    }

    public void Purchase()
    {
        GlobalData.isInPurchasePage = true;

        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        UI.Instance.Show(UI.Instance.purchasePrefab, true, true);
    }

    public void PurchasePopUp()
    {
        IncentivePopUp.Instance.OpenCoinPopUp();
    }

    public void PurchaseCoin(int coins)
    {
        // Only 1000, 5000 and 10000 map to store products; any other amount does nothing.
        switch (coins)
        {
            case 5000:
                StoreManager.Buy("com.melvevex.twistyrush.coin_pack_5000");
                break;
            case 1000:
                StoreManager.Buy("com.melvevex.twistyrush.coin_pack_1000");
                break;
            case 10000:
                StoreManager.Buy("com.melvevex.twistyrush.coin_pack_10000");
                break;
        }
    }

    public void Share()
    {
        AnalyticsService.ReportToFacebook("share_button_clicked");
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        SocialService.Instance.Share(true);
    }

    public void Rate()
    {
        AnalyticsService.ReportToFacebook("rate_clicked");
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Application.OpenURL(CONSTANT.RATE_URL);
    }

    public void RemoveAd()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        PurchaseManager.Instance.RemoveAd();
    }

    public void RestorePurchase()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        PurchaseManager.Instance.RestorePurchase();
    }

    public void Replay()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        GameManager.Instance.DoReplay();
    }

    public void Settings()
    {
        UIMenu.Instance.ToggleSettingsButton();
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void ToggleDayNightMode()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Controllers.self.dayNightModeController.ToggleMode();
    }

    public void ToggleSound()
    {
        // The toggle reports its new state through the callback. The button sound plays inside
        // that callback, after the toggle, and the icon is set to the reported state.
        SoundManager.Instance.ToggleSound(
            delegate (bool isSoundOn) {
                SoundManager.Instance.PlaySound(SoundManager.Instance.button);
                UISound.UpdateSoundIcon(isSoundOn);
            }
        );
    }

    public void WatchAd()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        // The game-over watch-ad button is hidden before the video starts. The null check lets
        // this handler run on pages that have no game-over screen.
        if (UIGameOver.Instance != null) UIGameOver.Instance.watchAd.SetActive(false);
        AdService.Instance.ShowVideoAd(VideoType.COIN_VIDEO);

        AnalyticsService.ReportToFacebook("coin_video_taken_from_gameover");
    }

    public void FreeGift()
    {
        AnalyticsService.ReportToFacebook("free_gift_taken");

        // Grants 25 virtual currency at once, then opens a popup whose callback does nothing. It
        // also records the current time under DAILY_OFFER_TIME and sets the first-time offer flag.
        StoreManager.GiveProduct("VIRTUAL_CURRENCY", 25);
        IncentivePopUp.Instance.Open("25 GEMS!", "OK", false, delegate(bool isButtonClicked)
        {
        });
        IncentiveService.SaveCurrentTime("DAILY_OFFER_TIME");

        IncentiveService.SetFlagToFirstTimeOffer();

        SoundManager.Instance.PlaySound(SoundManager.Instance.unlock);

        // UIGameOver.Instance must be set when this handler runs.
        UIGameOver.Instance.freeGift.SetActive(false);
    }

    public void UnlockItem()
    {
        AnalyticsService.ReportToFacebook("character_unlocked");

        // On a null result nothing else happens: no character, popup or sound.
        ItemInfo itemInfo = PurchaseManager.Instance.UnlockRandomCharacter();

        if (itemInfo != null)
        {
            // The character mesh is cloned and parented to the popup's character holder, then
            // given the local scale, position and rotation values from PV.
            GameObject item = Instantiate(itemInfo.itemMeshObject);
            item.transform.parent = IncentivePopUp.Instance.characterHolder.transform;
            item.transform.localScale = PV.v_1_1_1;
            item.transform.localPosition = PV.v_0_0_0;
            item.transform.localEulerAngles = PV.v_0_0_0;

            IncentivePopUp.Instance.showedCharacter = item;
            // The item is kept on PurchaseManager so that the popup's callback can select it
            // later.
            PurchaseManager.Instance.currentItemInfo = itemInfo;

            IncentivePopUp.Instance.Open(string.Empty, "OK", true, delegate (bool isButtonClicked)
            {
                PurchaseManager.Instance.Select(PurchaseManager.Instance.currentItemInfo, true);
            });

            SoundManager.Instance.PlaySound(SoundManager.Instance.unlock);
        }
    }

    public void DisableButton(GameObject b) {
        b.SetActive(false);
    }
}
