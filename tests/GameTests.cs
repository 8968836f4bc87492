using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using EasyUIAnimator;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the game once, as the example does, from a new save in a folder of its own. The singletons keep
/// their first instance for the whole process, so every test shares this start.
/// </summary>
public class GameFixture
{
    public readonly string saveAtStart;

    public GameFixture()
    {
        // Each run gets a new folder, so the first start always begins from a new save.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Scenes.Frames(1);
        // Later tests change the save in any order, so the state right after the start is kept
        // here for the start test to read.
        saveAtStart = JsonSerializer.Serialize(UserManager.Instance.GetPlayerSave(), GameTests.Json);
        // No banner and no reward video until a test asks for them.
        GoogleMobileAdsManager.Instance.winCountForBanner = 1000;
        GoogleMobileAdsManager.Instance.rewardVideoPeriod = 1000;
    }
}

public class GameTests : IClassFixture<GameFixture>
{
    /// <summary>
    /// PlayerSave holds its state in public fields, and without IncludeFields System.Text.Json
    /// would write none of them.
    /// </summary>
    public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
    private readonly GameFixture fixture;

    public GameTests(GameFixture fixture)
    {
        this.fixture = fixture;
    }

    private static PlayerSave Save => UserManager.Instance.GetPlayerSave();
    /// <summary>
    /// Reads the file on disk to prove the game wrote the change, not just made it in memory.
    /// </summary>
    private static PlayerSave SavedFile => JsonSerializer.Deserialize<PlayerSave>(File.ReadAllText(UserManager.Instance.GetSavePath()), Json);
    private static List<AudioClip> Played => SoundManager.Instance.GetComponent<AudioSource>().played;
    private static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// The tutorial pauses a level, so it is turned off before loading. One frame lets the loaded
    /// level start.
    /// </summary>
    private static void Load(int level)
    {
        Save.SetTutorial(false);
        Save.SetCurrentLevel(level);
        LevelsManager.Instance.LoadCurrentLevel();
        Scenes.Frames(1);
    }

    /// <summary>
    /// The loop stops after 200 frames, so a condition that is never met ends in a failed assertion
    /// instead of a hang.
    /// </summary>
    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            Scenes.Frames(1);
        }
    }

    /// <summary>
    /// Keeps only model 0 and sets the coins by taking away the difference. For example, 70 coins
    /// and a target of 10 take away 60.
    /// </summary>
    private static void LoadMenu(int coins)
    {
        Save.playerModels.RemoveAll(model => model > 0);
        Save.DecreaseCoins(Save.GetCoins() - coins);
        SceneManager.LoadScene("Menu");
        Scenes.Frames(20);
    }

    [Fact]
    public void StartMakesANewSaveListsTheLevelsAndSignsIn()
    {
        PlayerSave start = JsonSerializer.Deserialize<PlayerSave>(fixture.saveAtStart, Json);
        Assert.True(start.IsTutorial());
        Assert.Equal(0, start.GetCoins());
        Assert.Equal(new[] { 0 }, start.playerModels);
        Assert.Equal(0, start.GetActivePlayerModel());
        Assert.Equal(new[] { false, true, true }, start.GetAllLevels().Values.Select(level => level.closed));
        Assert.Equal(new[] { 0, 0, 1 }, start.GetAllLevels().Values.Select(level => level.levelsPage));
        Assert.True(Social.localUser.authenticated);
        Assert.True(MobileAds.initialized);

        UserManager.Instance.FlushCoins(7);
        UserManager.Instance.SavePlayer();
        int coins = Save.GetCoins();
        // Init reads back the file that SavePlayer just wrote, so the coins must come back
        // unchanged.
        UserManager.Instance.Init();
        Assert.Equal(coins, Save.GetCoins());
    }

    [Fact]
    public void LoadingALevelWritesTheSaveAndDressesTheCubeInTheActiveModel()
    {
        Load(1);
        UIFixedAnimation coinsAnimation = Find<UIFixedAnimation>("CoinsOnLevel");
        // The coins are made non-zero so that the reset to 0 by PickNextLevel can be seen.
        CurrentLevelManager.Instance.IncreaseCurrentCoins(5);
        SwipeManager.swipeEnabled = true;
        LevelsManager.Instance.PickNextLevel();

        Assert.Equal(2, SavedFile.GetCurrentLevel());
        Assert.Equal(0, CurrentLevelManager.Instance.GetCurrentLevelCoins());
        Assert.False(coinsAnimation.IsPlaying);
        Assert.False(SwipeManager.swipeEnabled);
        GameObject model = PlayerResourcesManager.Instance.shopCubes[Save.GetActivePlayerModel()];
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Material material = model.GetComponent<Renderer>().material;
        Assert.Same(material, player.GetComponent<Renderer>().material);
        Assert.Same(model.GetComponent<MeshFilter>().mesh, player.GetComponent<MeshFilter>().mesh);
        Assert.All(player.GetComponentsInChildren<ParticleSystemRenderer>(), particles => Assert.Same(material, particles.material));
        ColorsManager colors = ColorsManager.Instance;
        Assert.Contains(colors.profiles, profile => profile.colors[0].Equals(colors.materials[0].color));

        // From level 2, two more picks stop at 3, the last of the three levels.
        LevelsManager.Instance.PickNextLevel();
        LevelsManager.Instance.PickNextLevel();
        Assert.Equal(3, Save.GetCurrentLevel());
    }

    [Fact]
    public void TheTutorialPausesALevelUntilItIsFinished()
    {
        Save.SetTutorial(true);
        LevelsManager.Instance.LoadCurrentLevel();
        Assert.True(CurrentLevelManager.Instance.IsPaused());
        // While paused, time is stopped.
        Assert.Equal(0f, Time.timeScale);

        CurrentLevelManager.Instance.PauseOrResume();
        Assert.False(CurrentLevelManager.Instance.IsPaused());
        Assert.Equal(1f, Time.timeScale);

        CurrentLevelManager.Instance.SetTutorialFinished();
        Assert.False(SavedFile.IsTutorial());
        LevelsManager.Instance.LoadCurrentLevel();
        Assert.False(CurrentLevelManager.Instance.IsPaused());
    }

    [Fact]
    public void TheRollingCubeCollectsKeysOntoTheKeyPanel()
    {
        Load(1);
        GameObject key = GameObject.Find("LevelKey");
        GameObject shadow = key.GetComponent<KeyController>().shadow;
        KeysManager keys = KeysManager.Instance;
        Until(() => keys.KeysCount() > 0);

        Assert.Equal("key", Played.Last().name);
        Image firstKey = GameObject.Find("KeysPanel").GetComponentsInChildren<Image>().First(image => image.name == "Key");
        Assert.True(firstKey.transform.parent.GetComponent<UIParallelAnimation>().IsPlaying);
        Assert.False(key.GetComponent<Collider>().isTrigger);
        Assert.True(key.GetComponent<Animator>().GetBool("hide"));
        Assert.True(shadow.activeInHierarchy);
        Scenes.Frames(10);
        Assert.False(shadow.activeInHierarchy);

        Assert.False(keys.IsAllKeysActive());
        Until(() => keys.IsAllKeysActive());
        Assert.Equal(3, keys.AllKeysCount());
        keys.DeactivateKeyOnUI();
        Assert.Equal(2, keys.KeysCount());

        // The flag is cleared again before the assertion, so a failure cannot leave level 1's
        // chest open for other tests.
        Save.GetAllLevels()[1].chestOpened = true;
        Load(1);
        Save.GetAllLevels()[1].chestOpened = false;
        Assert.Null(GameObject.Find("LevelKey"));
    }

    [Fact]
    public void LevelCoinsShowOnTheLevelAndGoIntoTheSaveAtTheFinish()
    {
        Load(2);
        CurrentLevelManager.Instance.IncreaseCurrentCoins(50);
        Assert.Equal("50", GameObject.Find("CoinsOnLevel").GetComponentInChildren<Text>().text);
        Assert.True(Find<UIFixedAnimation>("CoinsOnLevel").IsPlaying);
        int coins = Save.GetCoins();
        Scenes.PlayLevel();
        Assert.Equal(coins + 50, Save.GetCoins());
    }

    [Fact]
    public void FailPausesAndShowsTheFailPanel()
    {
        Load(2);
        CurrentLevelManager.Instance.Fail();
        Assert.True(CurrentLevelManager.Instance.IsPaused());
        Assert.All(GameObject.Find("FailMenu").GetComponentsInChildren<UIAnimation>(), animation => Assert.True(animation.IsPlaying));
        Assert.Equal("lose", Played.Last().name);
    }

    [Fact]
    public void AllKeysOpenTheChestWithTheNextModelTheKingCubeOnTheLastLevelAndNoModelOnEveryThird()
    {
        // With only model 0 owned, the chest should give model 1.
        LoadMenu(0);
        Load(1);
        Scenes.PlayLevel();
        Assert.True(GameObject.Find("ChestScene").activeSelf);
        // The chest scene takes the place of the finish panel and blocks the UI while it runs.
        Assert.False(CurrentLevelManager.Instance.GetFinishPanel().activeSelf);
        Assert.True(GlobalBlocker.Instance.IsUIBlocked());
        Assert.Equal("chest", Played.Last().name);
        Assert.Equal(new[] { 0, 1 }, Save.playerModels);
        Assert.Same(PlayerResourcesManager.Instance.shopCubes[1].GetComponent<Renderer>().material, Find<Renderer>("InnerCube").material);

        // With a fourth level listed, level 3 is not the last, and as a third level it gives no model.
        LevelsManager.Instance.levels.Add("Level2");
        LevelsManager.Instance.Init();
        Load(3);
        Scenes.PlayLevel();
        // The extra level and its save entry are removed before the asserts, so other tests still
        // see three levels even if an assert fails.
        LevelsManager.Instance.levels.RemoveAt(3);
        Save.GetAllLevels().Remove(4);
        Assert.True(GameObject.Find("ChestScene").activeSelf);
        Assert.Equal(new[] { 0, 1 }, Save.playerModels);

        // With every model but the king cube owned, the next model is none; the last level gives the king cube.
        Save.AddPlayerModel(2);
        Load(1);
        Scenes.PlayLevel();
        Assert.Equal(new[] { 0, 1, 2 }, Save.playerModels);
        Load(3);
        Scenes.PlayLevel();
        Assert.Equal(new[] { 0, 1, 2, 3 }, Save.playerModels);
    }

    [Fact]
    public void TheExitStopsTheCubeShowsTheFinishPanelAndOpensTheNextLevel()
    {
        // Level 3 is closed first, so the finish of level 2 is what opens it.
        Save.GetAllLevels()[3].closed = true;
        Load(2);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The UI is blocked first, so the unblock at the finish can be seen.
        GlobalBlocker.Instance.BlockUI();
        Scenes.PlayLevel();

        Assert.False(player.activeSelf);
        Assert.Equal(0f, player.GetComponent<PlayerNewController>().rotatingSpeed);
        Assert.True(player.GetComponent<Animator>().GetBool("isFinish"));
        Assert.All(CurrentLevelManager.Instance.GetFinishPanel().GetComponentsInChildren<UIAnimation>(), animation => Assert.True(animation.IsPlaying));
        Assert.False(GlobalBlocker.Instance.IsUIBlocked());
        Assert.Equal("win", Played.Last().name);
        Assert.True(SavedFile.GetAllLevels()[2].levelFinished);
        Assert.False(SavedFile.GetAllLevels()[3].closed);
    }

    [Fact]
    public void TheFinishAddsTheLevelCoinsToTheLeaderboardScoreWhenSignedIn()
    {
        const string board = "YOUR_LEADERBOARD_ID";
        long? score = null;
        Action readScore = () => PlayGamesPlatform.Instance.LoadScores(board, LeaderboardStart.PlayerCentered, 1,
            LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, data => score = data.PlayerScore?.value);
        Load(2);
        CurrentLevelManager.Instance.IncreaseCurrentCoins(50);
        Exit exit = Find<Exit>("Exit");
        // The level is not finished yet and no score exists, so recording leaves the board empty.
        exit.RecordToLeaderBoard();
        readScore();
        Assert.Null(score);

        Social.ReportScore(1200, board, success => { });
        // A signed-out player's record must leave 1200 alone. Sign-in is restored right away for
        // the other tests.
        Social.localUser.authenticated = false;
        exit.RecordToLeaderBoard();
        Social.localUser.authenticated = true;
        readScore();
        Assert.Equal(1200, score);

        Scenes.PlayLevel();
        readScore();
        // The finish adds the 50 level coins to the stored 1200, giving 1250.
        Assert.Equal(1250, score);
    }

    [Fact]
    public void TheBannerComesAfterEnoughWinsAndGoesWhenAdsAreBought()
    {
        GoogleMobileAdsManager ads = GoogleMobileAdsManager.Instance;
        // With two wins still needed, the first finish shows no banner and the second one does.
        ads.winCountForBanner = CurrentLevelManager.Instance.GetWinCount() + 2;
        Load(2);
        Scenes.PlayLevel();
        Assert.Null(BannerView.last);
        Load(2);
        Scenes.PlayLevel();
        BannerView banner = BannerView.last;
        Assert.True(banner.shown);
        ads.HideBanner();
        Assert.False(banner.shown);
        Load(2);
        // Loading a level shows the hidden banner again.
        Assert.True(banner.shown);

        // The very next win reaches the reward period and pays 100 coins. The period goes back to
        // 1000 straight after, so later finishes pay nothing.
        ads.rewardVideoPeriod = CurrentLevelManager.Instance.GetWinCount() + 1;
        int coins = Save.GetCoins();
        Scenes.PlayLevel();
        ads.rewardVideoPeriod = 1000;
        Assert.Equal(coins + 100, Save.GetCoins());
        Assert.Same(banner, BannerView.last);

        // The store pays only around this one purchase, so other tests' purchases stay declined.
        UnityPurchasing.payForTests = true;
        IAPManager.Instance.BuySkipAds();
        UnityPurchasing.payForTests = false;
        ads.HideBanner();
        Load(2);
        Assert.True(ads.IsAdsSkipped());
        Assert.True(SavedFile.GetNoAdsState());
        Assert.False(banner.shown);
    }

    [Fact]
    public void ARewardVideoGivesItsCoinsAndOneThatFailsToLoadGivesNothing()
    {
        Load(2);
        int coins = Save.GetCoins();
        GoogleMobileAdsManager.Instance.ShowRewardVideo();
        Assert.Equal(coins + 100, SavedFile.GetCoins());
        Assert.NotNull(GameObject.Find("RewardPopup"));
        Assert.Null(GameObject.Find("Progress"));
        Assert.False(GlobalBlocker.Instance.IsUIBlocked());

        Load(2);
        // With ads not initialised, the video fails to load. The flag is restored before the
        // asserts. The coins stay at the 100 from the first video.
        MobileAds.initialized = false;
        GoogleMobileAdsManager.Instance.ShowRewardVideo();
        MobileAds.initialized = true;
        Assert.Equal(coins + 100, Save.GetCoins());
        Assert.Null(GameObject.Find("RewardPopup"));
        Assert.Null(GameObject.Find("Progress"));
        Assert.False(GlobalBlocker.Instance.IsUIBlocked());
    }

    [Fact]
    public void APurchaseIsDeclinedUnlessTheStorePaysThenItGivesAThousandCoins()
    {
        LoadMenu(10);
        IAPManager.Instance.Buy1000Coins();
        // The store declined the purchase, so the 10 coins are left as they were.
        Assert.Equal(10, Save.GetCoins());

        UnityPurchasing.payForTests = true;
        IAPManager.Instance.Buy1000Coins();
        UnityPurchasing.payForTests = false;
        Assert.Equal(1010, SavedFile.GetCoins());
        Assert.Equal("1010", GameObject.Find("CoinsPanel").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ASwipeAndATouchOnTheCentredCubeBuyIt()
    {
        LoadMenu(1450);
        Transform cubes = GameObject.Find("Swiper").transform;
        Swiper swiper = cubes.GetComponent<Swiper>();
        // The centred cube is drawn larger than the others.
        Assert.True(cubes.GetChild(0).localScale.x > 1.4f);
        Assert.Equal(1f, cubes.GetChild(1).localScale.x);

        Scenes.Swipe();
        Assert.Equal(1, swiper.GetCurrentIndex());
        Assert.True(swiper.prizePanel.activeSelf);
        // Buying cube 1 from 1450 leaves 1350, so it costs 100.
        Scenes.Touch(0, 0);

        Assert.Equal(new[] { 0, 1 }, SavedFile.playerModels);
        Assert.Equal(1350, SavedFile.GetCoins());
        // The shop total groups thousands with a space.
        Assert.Equal("1 350", swiper.totalCoins.text);
        Assert.False(swiper.prizePanel.activeSelf);
        Assert.True(swiper.activeButton.activeSelf);
        Scenes.Frames(5);
        Assert.True(cubes.GetChild(1).GetComponent<Renderer>().material.color.r < 0.5f);
    }

    [Fact]
    public void TheShopSellsNoOwnedKingOrUncentredCubeNorAnyWhileBlockedOrShort()
    {
        LoadMenu(50);
        UIFixedAnimation coinsAnimation = Find<UIFixedAnimation>("CoinsText");
        // Neither touch may sell: the first is not on the centred cube, and the second comes
        // before any swipe, while the owned model 0 is centred.
        Scenes.Touch(3, 0);
        Scenes.Touch(0, 0);
        Assert.False(coinsAnimation.IsPlaying);
        Scenes.Swipe();
        // 50 coins are short of the 100 for cube 1, so the touch only flashes the coins text.
        Scenes.Touch(0, 0);
        Assert.True(coinsAnimation.IsPlaying);

        UserManager.Instance.FlushCoins(1000);
        GlobalBlocker.Instance.BlockUI();
        // A blocked UI sells nothing, even with 1050 coins.
        Scenes.Touch(0, 0);
        GlobalBlocker.Instance.UnBlockUI();
        Scenes.Swipe();
        Scenes.Swipe();
        Assert.Equal(3, GameObject.Find("Swiper").GetComponent<Swiper>().GetCurrentIndex());
        // Index 3 is the king cube, which the shop never sells, so the coins stay at 50 + 1000 =
        // 1050.
        Scenes.Touch(0, 0);
        Assert.Equal(new[] { 0 }, Save.playerModels);
        Assert.Equal(1050, Save.GetCoins());
    }

    [Fact]
    public void LevelBlocksTurnAndTunnelThenLetTheCubeRun()
    {
        Load(2);
        RotatingCubeControllerNew block = Find<RotatingCubeControllerNew>("RotatingBlock");
        // WAIT is set first, so the return to RUN shows that the block let the cube go.
        PlayerStateUtil.ChangeState(PlayerState.WAIT);
        block.StartRotation();
        Scenes.Frames(40);
        Assert.Equal(90f, block.transform.eulerAngles.z, 3);
        Assert.Equal(PlayerState.RUN, PlayerStateUtil.GetState());

        PlayerStateUtil.ChangeState(PlayerState.WAIT);
        block.RotateBack();
        Scenes.Frames(40);
        Assert.Equal(0f, block.transform.eulerAngles.z, 3);
        Assert.Equal(PlayerState.RUN, PlayerStateUtil.GetState());

        PlayerStateUtil.ChangeState(PlayerState.WAIT);
        Find<TunnelCubeController>("TunnelIn").StartTunneling();
        Scenes.Frames(30);
        BaseCubeControllerNew exitBlock = Find<BaseCubeControllerNew>("TunnelOut");
        Assert.Same(exitBlock.transform, PlayerNewController.Instance.GetCachedTransform().parent);
        Assert.True(exitBlock.IsOpened());
        Assert.Equal(PlayerState.RUN, PlayerStateUtil.GetState());

        Load(2);
        block = Find<RotatingCubeControllerNew>("RotatingBlock");
        block.rotateAngle = -90;
        PlayerStateUtil.ChangeState(PlayerState.WAIT);
        block.StartRotation();
        Scenes.Frames(40);
        // eulerAngles lie in [0, 360), so a turn of -90 reads as 270.
        Assert.Equal(270f, block.transform.eulerAngles.z, 3);
        Assert.Equal(PlayerState.RUN, PlayerStateUtil.GetState());
    }

    [Fact]
    public void TheCubeRollsItsHelpersFollowAndTheLogoShowsOnce()
    {
        Load(2);
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        float start = player.position.x;
        Scenes.Frames(10);
        // Ten frames roll the cube 2 units forward. The forward point stays 1 unit ahead of it.
        Assert.Equal(start + 2f, player.position.x, 3);
        Assert.Equal(player.position.x + 1f, GameObject.Find("ForwardPoint").transform.position.x, 3);
        Assert.False(Find<Animator>("Shine").GetBool("hide"));
        Scenes.Frames(100);
        Assert.True(Find<Animator>("Shine").GetBool("hide"));
        Assert.True(Find<Image>("Cover").color.a < 0.05f);

        SoundManager.Instance.SetSoundsEnabled(false);
        int played = Played.Count;
        SoundManager.Instance.PlayButtonSound();
        Assert.Equal(played, Played.Count);
        SceneManager.LoadScene("Menu");
        Scenes.Frames(1);
        // The logo shows only on the first start, so a second menu load has none.
        Assert.Null(GameObject.Find("Logo"));
        SoundManager.Instance.PlayButtonSound();
        Assert.Equal("button", Played.Last().name);
    }

    [Fact]
    public void TheLeakMaterialIsTheModelsSingleOneOrTheOneForTheSide()
    {
        Save.activePlayerModel = 0;
        Load(2);
        // Model 0 has a single main material for every side. Model 1 has one material for each
        // side.
        Assert.Same(PlayerResourcesManager.Instance.leaksMaterials[0].mainmaterial, CurrentLevelManager.Instance.GetLeakMaterial(CubeSide.LEFT));
        Save.activePlayerModel = 1;
        Load(2);
        // The active model is set back before the asserts, so a failure cannot leave model 1
        // active for other tests.
        Save.activePlayerModel = 0;
        CubeSideWithMaterial left = PlayerResourcesManager.Instance.leaksMaterials[1].cubeSidesWithMaterials.First(side => side.cubeSide == CubeSide.LEFT);
        Assert.Same(left.material, CurrentLevelManager.Instance.GetLeakMaterial(CubeSide.LEFT));
    }
}
