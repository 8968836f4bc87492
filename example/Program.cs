// The host's part: builds the game's scenes in code with blank art, then plays them as a player would,
// doing for the game only what Unity, the scenes' buttons and the animation events would do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Maps each scene name to a builder, so each LoadScene call builds that scene in code; the keys
// Level1 to Level3 must match the names given in LevelsManager.levels.
Scenes.Register();
SceneManager.LoadScene("Menu");
// Ten frames of 0.05 s, half a second of game time, let the Menu's components start and update
// before the logo is dismissed.
Scenes.Frames(10);
GameObject.Find("Logo").GetComponent<LogoController>().disableLogo();
// Managers initialises only the first managers object, and a later UserManager never replaces
// Instance, so Report and the shop below keep reading this same save object.
PlayerSave save = UserManager.Instance.GetPlayerSave();
Console.WriteLine("Save file: " + UserManager.Instance.GetSavePath());

LevelsManager.Instance.LoadCurrentLevel();
// A new PlayerSave has tutorial set, so a first run without a save file takes this branch.
if (CurrentLevelManager.Instance.IsTutorialMode())
{
    CurrentLevelManager.Instance.SetTutorialFinished();
    CurrentLevelManager.Instance.PauseOrResume();
}
Scenes.PlayLevel();
Report();
LevelsManager.Instance.PickNextLevel();
Scenes.PlayLevel();
Report();

// Reloading Menu builds a second managers object, which Managers destroys, and a fresh Swiper at
// cube 0; two frames let its Start number the cubes and show the panels.
SceneManager.LoadScene("Menu");
Scenes.Frames(2);
Swiper swiper = GameObject.Find("Swiper").GetComponent<Swiper>();
// Swipes along the shop until the current model is not owned or the last cube, the king cube, is
// reached, which the length check never passes; owning {0, 1} stops it at cube 2.
while (UserManager.Instance.IsModelExist(swiper.GetCurrentIndex()) && swiper.GetCurrentIndex() < swiper.cubesPrices.Length - 1)
{
    Scenes.Swipe();
}
int coinsBefore = save.GetCoins();
// Cube n stands at local x 3n and the slide leaves the Swiper at x −3n, so the current cube is at
// x 0, where this touch lands.
Scenes.Touch(0, 0);
Console.WriteLine($"Shop: touched cube {swiper.GetCurrentIndex()} (price {swiper.cubesPrices[swiper.GetCurrentIndex()]}), "
    + $"coins {coinsBefore} -> {save.GetCoins()}, models owned: {string.Join(", ", save.playerModels)}");

// Reads allLevels at the key GetCurrentLevel gives; a key not in the dictionary throws
// KeyNotFoundException.
void Report()
{
    LevelInfo level = save.GetAllLevels()[save.GetCurrentLevel()];
    // GameObject.Find sees only active objects, and ChestScene is built inactive under the exit,
    // so it is found only once something has turned the chest on.
    string shown = GameObject.Find("ChestScene") != null ? "chest with model " + CurrentLevelManager.Instance.GetNewCubeIndex() : "finish panel";
    Console.WriteLine($"Level {level.orderNumber}: keys {level.collectedKeys} of {KeysManager.Instance.AllKeysCount()}, {shown}, "
        + $"levels open: {save.GetAllLevels().Values.Count(l => !l.closed)}, coins: {save.GetCoins()}, models owned: {string.Join(", ", save.playerModels)}");
}

/// <summary>
/// The scenes, built in code with blank art and the names that the game looks up, and the player's input.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.builders["Menu"] = BuildMenu;
        // Level1 and Level3 get three keys, Level2 none.
        SceneManager.builders["Level1"] = () => BuildLevel(3);
        SceneManager.builders["Level2"] = () => BuildLevel(0);
        SceneManager.builders["Level3"] = () => BuildLevel(3);
    }

    /// <summary>
    /// Each frame advances the engine by 0.05 s, so Frames(20) is one second of game time.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(0.05f);
        }
    }

    /// <summary>
    /// Runs frames until the rolling cube has gone into the exit and the finish has run.
    /// </summary>
    public static void PlayLevel()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The player is looked up once; the loop ends when it leaves the hierarchy or after 400
        // frames (20 s), so a run where it never leaves still returns. At rotatingSpeed 4 from x 0
        // it reaches the exit at 10 in 2.5 s, about 50 frames, if it stays in RUN.
        for (int i = 0; i < 400 && player.activeInHierarchy; i++)
        {
            Frames(1);
        }
    }

    public static void Touch(float x, float y, TouchPhase phase = TouchPhase.Began)
    {
        // Replaces every touch with this single one; the frame that follows lets components read
        // it through Input.
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
        Frames(1);
    }

    /// <summary>
    /// Drags to the left below the cubes, which brings in the next cube, and waits for the slide.
    /// </summary>
    public static void Swipe()
    {
        // A Began touch at x 0, then a Moved one at x −3: the 3-unit drag passes swipeThreshold 1
        // and, being leftward, picks currentIndex + 1; at slideSpeed 20 the 3-unit slide takes 3
        // frames of 0.05 s, well within the 10.
        Touch(0, -5);
        Touch(-3, -5, TouchPhase.Moved);
        Frames(10);
    }

    public static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        // A null parent passes null to SetParent, which leaves the object at the scene root.
        made.transform.SetParent(parent?.transform);
        return made;
    }

    private static GameObject Place(GameObject target, float x, float z = 0f)
    {
        target.transform.position = new Vector3(x, 0, z);
        return target;
    }

    public static void BuildMenu()
    {
        Place(Make("Main Camera", null, typeof(Camera)), 0, -10).tag = "MainCamera";

        GameObject managers = Make("Managers", null, typeof(UserManager), typeof(CurrentLevelManager), typeof(KeysManager),
            typeof(IAPManager), typeof(GlobalBlocker), typeof(AudioSource));
        LevelsManager levels = managers.AddComponent<LevelsManager>();
        levels.levels = new List<string> { "Level1", "Level2", "Level3" };
        levels.levelsPerPage = 2;
        GoogleMobileAdsManager ads = managers.AddComponent<GoogleMobileAdsManager>();
        ads.winCountForBanner = 2;
        ads.rewardVideoPeriod = 2;
        SoundManager sounds = managers.AddComponent<SoundManager>();
        sounds.collectKeySound = new AudioClip { name = "key" };
        sounds.winPopupSound = new AudioClip { name = "win" };
        sounds.losePopupSound = new AudioClip { name = "lose" };
        sounds.chestWinSound = new AudioClip { name = "chest" };
        sounds.buttonSound = new AudioClip { name = "button" };
        ColorsManager colors = managers.AddComponent<ColorsManager>();
        // RandomChangeProfile sets materials[i] from colors[i], so each profile needs at least as
        // many colours as there are materials; here there are two of each.
        colors.materials = new[] { new Material(), new Material() };
        colors.profiles = new[]
        {
            new ColorProfile { colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1) } },
            new ColorProfile { colors = new[] { new Color(0, 1, 0), new Color(1, 1, 0) } }
        };
        // Four models, the king cube last; the odd ones have a leak material for each side.
        PlayerResourcesManager resources = managers.AddComponent<PlayerResourcesManager>();
        // Four models make 3 the king cube (shopCubes.Length − 1), so AddNewNextModel only grants
        // 0 to 2.
        resources.shopCubes = new GameObject[4];
        resources.leaksMaterials = new LeakMaterial[4];
        for (int i = 0; i < 4; i++)
        {
            resources.shopCubes[i] = Make("Model" + i, managers, typeof(Renderer), typeof(MeshFilter));
            resources.shopCubes[i].GetComponent<Renderer>().material = new Material { name = "Model" + i };
            resources.shopCubes[i].GetComponent<MeshFilter>().mesh = new Mesh { name = "Model" + i };
            // ToArray runs the query within this pass, so each model's filter reads its own i; the
            // even models get an empty array.
            resources.leaksMaterials[i] = new LeakMaterial
            {
                mainmaterial = new Material(),
                cubeSidesWithMaterials = Enum.GetValues<CubeSide>().Where(side => i % 2 == 1)
                    .Select(side => new CubeSideWithMaterial { cubeSide = side, material = new Material() }).ToArray()
            };
        }
        // Added last: creating each component runs its Awake, so every manager above has set its
        // Instance before Managers.Awake calls their Init.
        managers.AddComponent<Managers>();

        Make("Logo", null, typeof(Animator), typeof(LogoController));
        GameObject coinsPanel = Make("CoinsPanel", null, typeof(RectTransform));
        GameObject coinsText = Make("CoinsText", coinsPanel, typeof(RectTransform), typeof(Text), typeof(UIFixedAnimation));
        GameObject swiperObject = Make("Swiper", null, typeof(RectTransform));
        for (int i = 0; i < 4; i++)
        {
            // Cubes at x 0, 3, 6 and 9 match cubesDistance 3, and the Touches layer is the one
            // OnTouchDown hands touches from.
            GameObject cube = Place(Make("ShopCube" + i, swiperObject, typeof(RectTransform), typeof(Renderer), typeof(Collider)), 3 * i);
            cube.layer = LayerMask.NameToLayer("Touches");
            cube.GetComponent<Renderer>().material = new Material { color = new Color(0.5f, 0.5f, 0.5f) };
            cube.AddComponent<ShopCubeController>().speed = 5;
        }
        Swiper swiper = swiperObject.AddComponent<Swiper>();
        swiper.scaleMultiplierOnClick = 1.2f;
        swiper.scaleMultiplierMainCube = 1.5f;
        swiper.cubesPrices = new[] { 100, 100, 100, 0 };
        swiper.prizePanel = Make("PrizePanel", null, typeof(RectTransform));
        swiper.activeButton = Make("ActiveButton", null, typeof(RectTransform));
        swiper.totalCoins = coinsText.GetComponent<Text>();
        swiper.cubesDistance = 3;
        swiper.swipeThreshold = 1;
        swiper.slideSpeed = 20;
        Make("TouchInput", null, typeof(OnTouchDown));
    }

    /// <summary>
    /// A level along +x: the player cube at 0, its keys from 3 on, the exit's shine at 9 and the exit at 10;
    /// a rotating block and a tunnel stand aside at z 5.
    /// </summary>
    public static void BuildLevel(int keys)
    {
        GameObject canvas = Make("LevelMainCanvas", null, typeof(RectTransform));
        foreach (string panelName in new[] { "FailMenu", "WinMenu", "RateUsPanel" })
        {
            GameObject panel = Make(panelName, canvas, typeof(RectTransform), typeof(UIParallelAnimation));
            Make("Button", panel, typeof(RectTransform), typeof(UIFixedAnimation));
            panel.SetActive(false);
        }
        GameObject coins = Make("CoinsOnLevel", canvas, typeof(RectTransform), typeof(UIFixedAnimation));
        Make("CoinsText", coins, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "0";
        GameObject keysPanel = Make("KeysPanel", canvas, typeof(RectTransform));
        // Three key frames are built whatever keys is, so Level2 has frames but no keys.
        for (int i = 0; i < 3; i++)
        {
            GameObject frame = Make("KeyFrame", keysPanel, typeof(RectTransform), typeof(Image), typeof(UIParallelAnimation));
            Make("Key", frame, typeof(RectTransform), typeof(Image)).SetActive(false);
        }
        Make("Progress", Make("ProgressPanel", canvas, typeof(RectTransform)), typeof(RectTransform)).SetActive(false);
        Make("RewardPopup", Make("AdsRewardWinPanel", canvas, typeof(RectTransform)), typeof(RectTransform)).SetActive(false);
        Make("Cover", canvas, typeof(RectTransform), typeof(Image), typeof(HidingBack)).GetComponent<Image>().color = new Color(0, 0, 0);

        GameObject player = Make("Player", null, typeof(Renderer), typeof(MeshFilter), typeof(Animator), typeof(Collider));
        player.tag = "Player";
        GameObject rotationPoint = Make("RotationPoint", player);
        Make("DieParticles", rotationPoint, typeof(ParticleSystemRenderer));
        Make("DieParticles", rotationPoint, typeof(ParticleSystemRenderer));
        player.AddComponent<PlayerNewController>().rotatingSpeed = 4;
        Make("ForwardPoint", null, typeof(ForwardPoint)).GetComponent<ForwardPoint>().cube = player;

        GameObject keysHolder = Make("Keys", null);
        for (int i = 0; i < keys; i++)
        {
            // With three keys they stand at x 3, 5 and 7, all ahead of the shine at 9.
            GameObject key = Place(Make("LevelKey", keysHolder, typeof(Collider), typeof(Animator)), 3 + 2 * i);
            key.GetComponent<Collider>().isTrigger = true;
            key.AddComponent<KeyController>().shadow = Make("KeyShadow", key);
        }

        GameObject exit = Place(Make("Exit", null, typeof(Collider)), 10);
        exit.GetComponent<Collider>().isTrigger = true;
        GameObject chest = Make("ChestScene", exit);
        Exit exitScript = exit.AddComponent<Exit>();
        exitScript.winBoxScene = chest;
        exitScript.innerCube = Make("InnerCube", chest, typeof(Renderer), typeof(MeshFilter));
        // Deactivated after Exit is added, so the chest starts hidden and Report finds it only
        // once it is shown.
        chest.SetActive(false);
        GameObject shine = Place(Make("ExitShine", null, typeof(Collider), typeof(ExitShine)), 9);
        shine.GetComponent<Collider>().isTrigger = true;
        Make("Shine", shine, typeof(Animator));

        RotatingCubeControllerNew rotating = Place(Make("RotatingBlock", null, typeof(RotatingCubeControllerNew)), 3, 5).GetComponent<RotatingCubeControllerNew>();
        rotating.rotateAngle = 90;
        rotating.rotationSpeed = 5;
        rotating.rotationLimitAngle = 1;
        rotating.rotatinBackLimitAngle = 89;
        // Opening speed 2 takes a block from closed to open in 0.5 s, 10 frames here; TunnelIn
        // starts open, while TunnelOut, left at startOpened false, starts closed.
        TunnelCubeController tunnel = Place(Make("TunnelIn", null, typeof(TunnelCubeController)), 0, 5).GetComponent<TunnelCubeController>();
        tunnel.startOpened = true;
        tunnel.openingSpeed = 2;
        tunnel.tunnelCubeControolerOut = Place(Make("TunnelOut", null, typeof(BaseCubeControllerNew)), 6, 5).GetComponent<BaseCubeControllerNew>();
        tunnel.tunnelCubeControolerOut.openingSpeed = 2;
    }
}
