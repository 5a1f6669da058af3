/*
 * Plays the game from start to finish by sending command strings to Game.Do and advancing
 * simulated time with Simulation.Step, Run and Play.RunUntil. The tests then read the scene roots,
 * UI texts, saved data and controller state. After each scene change, the tests check that only
 * the Managers and SceneParent roots remain, so no leftover loading or scene objects survive.
 * Sign-in and billing state are static and last beyond a single test. They are reset by reflection
 * or in a finally block so that later tests see the default state again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class FlowTests : GameTest
{
    /// <summary>
    /// Names of the top-level objects, used to check that a scene change leaves nothing behind.
    /// </summary>
    private static string[] Roots()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.name).ToArray();
    }

    private static string[] Texts()
    {
        return Object.FindObjectsOfType<Text>().Select(t => t.text).ToArray();
    }

    [Fact]
    public void MainLoadsTheSplashThenRemovesItsOwnScene()
    {
        Game.Start();

        // After start, Main's own scene is gone and the splash sits under SceneParent.
        Assert.Equal(new[] { "Managers", "SceneParent" }, Roots());
        Assert.Empty(Object.FindObjectsOfType<Main>());
        Assert.Single(Object.FindObjectsOfType<SplashController>());
    }

    [Fact]
    public void SplashShowsTheSleepingAvatarPlaysMusicSignsInAndGreysThePurchaseOnUnlock()
    {
        // This flag is static, so a test run earlier in the same process would stop the splash
        // from trying sign-in again.
        typeof(SplashController).GetField("hasAttemptedLogin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Social.localUser.authenticated = false;
        Game.Start();
        SplashController splash = Object.FindObjectsOfType<SplashController>()[0];

        Assert.Equal("SLEEP", splash.AvatarParent.gameObject.GetComponentInChildren<PlayerModelController>().PlayerModelAnimator.trigger);
        Assert.True(AudioManager.Instance.MusicSource.isPlaying);
        // The local user signs in during the splash, because Authenticate in Services.cs always
        // succeeds.
        Assert.True(Social.localUser.authenticated);
        Assert.False(Game.Data.IsPurchased);
        Assert.True(splash.IAPButton.interactable);

        // Unlocking greys the purchase button: it becomes non-interactable and its icon alpha
        // drops to 0.5.
        CoreController.Instance.EventManager.DispatchEvent(new IAPUnlockEvent());

        Assert.False(splash.IAPButton.interactable);
        Assert.Equal(0.5f, splash.IAPIconImage.color.a);
    }

    [Fact]
    public void SceneChangeFadesOutShowsTheLoadingAvatarThenTheDestination()
    {
        Game.Start();
        Game.Do("tap OnSettingsClick");
        // One frame after the tap, the fade object exists. The loading screen then appears within
        // 2 simulated seconds and shows exactly one avatar.
        Simulation.Step();
        Assert.NotNull(GameObject.Find("LoadingFade"));
        Assert.True(Play.RunUntil(() => GameObject.Find("LoadingParent") != null, 2));
        Assert.Single(GameObject.Find("LoadingParent").GetComponent<LoadingController>().AvatarRenderer.AvatarParent.children);

        // Two more seconds finish the load, and Settings replaces the splash.
        Simulation.Run(2);
        Assert.Single(Object.FindObjectsOfType<SettingsController>());
        Assert.Empty(Object.FindObjectsOfType<SplashController>());
        Assert.Equal(new[] { "Managers", "SceneParent" }, Roots());

        // A round trip through the scenes, with 3 seconds for each, ends back at a single splash
        // and no leftover roots.
        foreach (string tap in new[] { "tap OnBackClick", "tap OnAvatarClick", "tap OnBackClick", "tap OnPlay2Click", "tap OnHomeClick" })
        {
            Game.Do(tap);
            Simulation.Run(3);
            Assert.Equal(new[] { "Managers", "SceneParent" }, Roots());
        }
        Assert.Single(Object.FindObjectsOfType<SplashController>());
    }

    [Fact]
    public void InterstitialEveryFourthPlayAndRewardedVideoAfterFivePlays()
    {
        Game.Start();
        // 3 is the value the tutorial toggle sets when it is turned off, as the settings test
        // shows.
        Game.Data.NumTutorialViews = 3;
        var results = new List<ShowResult>();
        CoreController.Instance.EventManager.AddListener<AdCompleteEvent>(e => { results.Add(e.result); return false; });

        for (int play = 0; play < 5; play++)
        {
            // The first play starts from the splash with OnPlay2Click, and each later one with
            // OnPlayClick; each play ends with a Hit.
            Game.Do("tap " + (play == 0 ? "OnPlay2Click" : "OnPlayClick"));
            Simulation.Run(3);
            PlayerController.Instance.Hit(Vector3.zero);
            Simulation.Run(3);
        }
        // Only the fourth play reports Finished, from the interstitial; the other four plays
        // report Failed.
        Assert.Equal(new[] { ShowResult.Failed, ShowResult.Failed, ShowResult.Failed, ShowResult.Finished, ShowResult.Failed }, results);

        EndGamePanel panel = GameController.Instance.EndGamePanelInstance;
        Assert.True(panel.PanelReward.activeSelf);
        int coins = Game.Data.CoinCount;
        // Advertisement.Show in Services.cs calls the result callback at once, so the 400 coins
        // arrive before the tap returns, with no frame needed.
        Game.Do("tap OnRewardVideoClick");
        Assert.Equal(coins + 400, Game.Data.CoinCount);
        Assert.False(panel.PanelReward.activeSelf);
    }

    [Fact]
    public void AvatarSelectBuysWithSmashCashAfterConfirmationAndSelectsOwnedAvatars()
    {
        Game.Start();
        Game.Data.CoinCount = 150;
        Game.Do("tap OnAvatarClick");
        Simulation.Run(3);
        AvatarSelectItemController[] items = Object.FindObjectsOfType<AvatarSelectItemController>();
        // Thirteen avatars are listed; all but the first are locked, and the first is selected
        // with alpha 1.
        Assert.Equal(13, items.Length);
        Assert.Equal(12, items.Count(i => i.LockedPanel.activeSelf));
        Assert.Equal(1, items[0].SelectImage.color.a);

        // With 150 coins, avatar 2 asks for confirmation of its price of 100; saying yes leaves
        // 150 - 100 = 50 coins and owned ids {1, 2}.
        Game.Do("tap OnClick 2");
        Assert.Equal("Do you want to unlock American Footballer for 100 Smash Cash?", Object.FindObjectsOfType<ConfirmationPrompt>()[0].ConfirmationText.text);
        Game.Do("tap OnYesClick");
        Simulation.Step();
        Assert.Equal(50, Game.Data.CoinCount);
        Assert.Equal(new[] { 1, 2 }, Game.Data.OwnedAvatarIds);
        Assert.False(items[1].LockedPanel.activeSelf);
        Assert.Contains("<color=#ffffffff>Smash Cash:</color> 50", Texts());

        // Tapping an owned avatar selects it without a prompt, and the selection mark moves from
        // item 1 to item 2.
        Game.Do("tap OnClick 2");
        Assert.Equal(2, Game.Data.CurrentAvatar.Id);
        Assert.Equal(0, items[0].SelectImage.color.a);
        Assert.Equal(1, items[1].SelectImage.color.a);

        // Avatar 3 opens the in-app purchase teaser instead of a coin prompt and spends nothing.
        Game.Do("tap OnClick 3");
        Assert.Empty(Object.FindObjectsOfType<ConfirmationPrompt>());
        Assert.Single(Object.FindObjectsOfType<IAPTeaser>());
        Assert.Equal(50, Game.Data.CoinCount);
    }

    [Fact]
    public void PurchaseFailsWithUnpaidBillingAndSucceedsOnlyOnceMarkedOwned()
    {
        Game.Start();
        Game.Do("tap OnPurchaseClick");
        Game.Do("tap OnBuyClick");
        Simulation.Step();
        Assert.Contains("Purchase Failed", Texts());
        Assert.False(Game.Data.IsPurchased);
        Game.Do("tap OnOKClick");
        Simulation.Step();
        Assert.Empty(Object.FindObjectsOfType<IAPDisplay>());

        // The finally block resets billing ownership, so later tests again find the product
        // unpaid.
        GoogleIAB.MarkOwned("com.sellevia.angryfootballer", true);
        try
        {
            Game.Do("tap OnPurchaseClick");
            Game.Do("tap OnBuyClick");
            Simulation.Step();
        }
        finally
        {
            GoogleIAB.MarkOwned("com.sellevia.angryfootballer", false);
        }
        Assert.Contains("Purchase Success", Texts());
        Assert.True(Game.Data.IsPurchased);
        // The splash purchase button is greyed once the purchase succeeds.
        Assert.False(Object.FindObjectsOfType<SplashController>()[0].IAPButton.interactable);
    }

    [Fact]
    public void SettingsToggleMusicSoundAndTutorialShowCreditsAndTheRestoreMessage()
    {
        Game.Start();
        Game.Do("tap OnSettingsClick");
        Simulation.Run(3);
        SettingsController settings = Object.FindObjectsOfType<SettingsController>()[0];
        Assert.False(settings.RestorePurchaseButton.activeSelf);

        // The music toggle sets the music volume to 0. The SFX toggle saves the mute and sets the
        // one-shot volume to 0.
        Game.Do("tap OnMusicToggle");
        Assert.Equal(0, AudioManager.Instance.MusicSource.volume);
        Game.Do("tap OnSFXToggle");
        Assert.True(Game.Data.IsSFXMute);
        Assert.Equal(0, AudioManager.Instance.OneShotSource.volume);
        // The tutorial toggle switches NumTutorialViews between 3 and 0.
        Game.Do("tap OnTutorialClick");
        Assert.Equal(3, Game.Data.NumTutorialViews);
        Game.Do("tap OnTutorialClick");
        Assert.Equal(0, Game.Data.NumTutorialViews);
        Game.Do("tap OnCreditsClick");
        Assert.True(settings.CreditsPanel.activeSelf);
        Game.Do("tap OnCreditsDoneClick");
        Assert.False(settings.CreditsPanel.activeSelf);
        Game.Do("tap OnRestorePurchasesClick");
        Assert.Contains("Could not restore purchases at this time", Texts());

        // Leaving Settings and opening it again shows that the toggles are rebuilt from the saved
        // state.
        Game.Do("tap OnBackClick");
        Simulation.Run(3);
        Game.Do("tap OnSettingsClick");
        Simulation.Run(3);
        settings = Object.FindObjectsOfType<SettingsController>()[0];
        Assert.False(settings.MusicToggle.isOn);
        Assert.False(settings.SFXToggle.isOn);
        Assert.True(settings.TutorialToggle.isOn);
    }

    [Fact]
    public void SceneLoaderRunsTheSameFadeAndLoadingChain()
    {
        Game.Start();
        // Calling SceneLoader directly gives the same fade, loading screen and cleanup as a button
        // tap, and the music keeps playing.
        SceneLoader.Instance.LoadScene("AvatarSelect");
        Simulation.Step();
        Assert.NotNull(GameObject.Find("LoadingFade"));
        Assert.True(Play.RunUntil(() => GameObject.Find("LoadingParent") != null, 2));

        Simulation.Run(2);
        Assert.Single(Object.FindObjectsOfType<AvatarSelectController>());
        Assert.Null(GameObject.Find("LoadingFade"));
        Assert.Equal(new[] { "Managers", "SceneParent" }, Roots());
        Assert.True(AudioManager.Instance.MusicSource.isPlaying);
    }
}
