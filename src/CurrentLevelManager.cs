/*
 * Keeps the state of whichever gameplay scene is loaded: the pause flag and time scale, the coins
 * collected in the level, a running win count, the leak materials for the active player model, and
 * references to the level's UI panels. On every scene load except "Menu" it finds scene objects by
 * name and tag. It then gives the player cube and its death particles the material and mesh of the
 * shop prefab for the active model. Init has to run before the scene loads, because it creates the
 * dictionary that InitLeakMaterials clears and it restores normal time. LevelsManager.LoadNewLevel
 * calls it for this reason.
 */
using EasyUIAnimator;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CurrentLevelManager : MonoBehaviour, IManager
{
    public bool isMobile;

    private GameObject levelMainCanvas;
    private GameObject failPanel;
    private GameObject finishPanel;
    private GameObject rateUsPanel;

    private bool pause;

    private GameObject playerCube;
    private List<ParticleSystemRenderer> dieParticleSystemRenderers;

    /// <summary>
    /// Read only when leakMaterial is null, which means the model defines separate materials per
    /// cube side.
    /// </summary>
    private Dictionary<CubeSide, Material> complexLeakMaterials;
    private Material leakMaterial;

    private Text levelCoinsText;
    private int currentLevelCoins;

    /// <summary>
    /// Only IncrementWinCount changes it, and Init does not reset it, so it builds up across levels
    /// for the life of this object. GoogleMobileAdsManager compares it with its banner threshold
    /// and reward period.
    /// </summary>
    private int winCount;

    private static CurrentLevelManager instance;

    private UIFixedAnimation coinsAnimation;

    /// <summary>
    /// Set back to 0 on every scene load, Menu included.
    /// </summary>
    private int newCubeIndex;

    public static CurrentLevelManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A later instance's Awake leaves Instance pointing at the first one.
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Runs for every scene, Menu included, so a UI block raised while a reward video loads
        // does not last past a scene change.
        GlobalBlocker.Instance.UnBlockUI();
        if (!scene.name.Equals("Menu"))
        {
            // Must come first: the lines below use playerCube and dieParticleSystemRenderers,
            // which this call fills in.
            InitComponents();
            int model = UserManager.Instance.GetPlayerSave().GetActivePlayerModel();
            // The same model index selects both the leak materials and the shop prefab below.
            InitLeakMaterials(model);

            GameObject playerPrefab = PlayerResourcesManager.Instance.shopCubes[model];
            playerCube.GetComponent<Renderer>().material = playerPrefab.GetComponentInChildren<Renderer>().sharedMaterial;
            playerCube.GetComponent<MeshFilter>().mesh = playerPrefab.GetComponentInChildren<MeshFilter>().sharedMesh;

            foreach (ParticleSystemRenderer particleSystemRenderer in dieParticleSystemRenderers)
            {
                particleSystemRenderer.material = playerPrefab.GetComponentInChildren<Renderer>().sharedMaterial;
            }

            // Tutorial levels open frozen at time scale 0.
            if (IsTutorialMode())
            {
                Pause();
            }

            SwipeManager.swipeEnabled = false;

            ColorsManager.Instance.RandomChangeProfile();
        }

        newCubeIndex = 0;

        // Runs for any scene. ShowBanner returns early by itself when ads are skipped or too few
        // wins have been recorded.
        UIAnimator.Instance.RemoveAllAnimations();
        GoogleMobileAdsManager.Instance.ShowBanner();
    }

    public void Init()
    {
        // Clears a pause left by Fail or the tutorial, so the next level runs at normal speed.
        pause = false;
        Time.timeScale = 1f;
        complexLeakMaterials = new Dictionary<CubeSide, Material>();
        currentLevelCoins = 0;
    }

    public void Pause()
    {
        pause = true;
        Time.timeScale = 0f;
    }

    public void PauseOrResume()
    {
        pause = !pause;
        if (pause)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public bool IsPaused()
    {
        return pause;
    }

    public bool IsTutorialMode()
    {
        return UserManager.Instance.GetPlayerSave().IsTutorial();
    }

    public void SetTutorialFinished()
    {
        UserManager.Instance.GetPlayerSave().SetTutorial(false);
        UserManager.Instance.SavePlayer();
    }

    /// <summary>
    /// Pauses first so gameplay stops behind the fail panel.
    /// </summary>
    public void Fail()
    {
        Pause();
        failPanel.SetActive(true);
        failPanel.GetComponentInChildren<UIParallelAnimation>().Play();
        foreach (UIFixedAnimation uiFixedAnimation in failPanel.GetComponentsInChildren<UIFixedAnimation>())
        {
            uiFixedAnimation.Play();
        }
        SoundManager.Instance.PlayLosePopupSound();
    }

    public GameObject GetFinishPanel()
    {
        return finishPanel;
    }

    public GameObject GetRateUsPanel()
    {
        return rateUsPanel;
    }

    public void IncreaseCurrentCoins(int coins)
    {
        currentLevelCoins += coins;
        // The on-screen total is parsed from the label's current text, so the label must hold an
        // integer or int.Parse throws. For example, text "12" plus 5 coins gives "17".
        levelCoinsText.text = "" + (int.Parse(levelCoinsText.text) + coins);
        coinsAnimation.Play();
    }

    /// <summary>
    /// Passes the level total but does not reset it; only Init sets currentLevelCoins back to 0.
    /// </summary>
    public void FlushCoins()
    {
        UserManager.Instance.FlushCoins(currentLevelCoins);
    }

    public int GetCurrentLevelCoins()
    {
        return currentLevelCoins;
    }

    /// <summary>
    /// A single material serves every side. Otherwise a side missing from the dictionary throws
    /// KeyNotFoundException.
    /// </summary>
    public Material GetLeakMaterial(CubeSide cubeSide)
    {
        if (leakMaterial != null)
        {
            return leakMaterial;
        }
        return complexLeakMaterials[cubeSide];
    }

    public void IncrementWinCount()
    {
        winCount++;
    }

    public int GetWinCount()
    {
        return winCount;
    }

    public void SetNewCubeIndex(int index)
    {
        newCubeIndex = index;
    }

    public int GetNewCubeIndex()
    {
        return newCubeIndex;
    }

    /// <summary>
    /// GameObject.Find and FindGameObjectWithTag see only active objects. The panels are found
    /// through FindUIObject instead, which also searches inactive children.
    /// </summary>
    private void InitComponents()
    {
        levelMainCanvas = GameObject.Find("LevelMainCanvas");

        failPanel = FindUIObject(levelMainCanvas, "FailMenu");
        finishPanel = FindUIObject(levelMainCanvas, "WinMenu");
        rateUsPanel = FindUIObject(levelMainCanvas, "RateUsPanel");

        playerCube = GameObject.FindGameObjectWithTag("Player");
        dieParticleSystemRenderers = FindObjectsByType<ParticleSystemRenderer>(GameObject.Find("RotationPoint"));
        GameObject coinsOnLevelObj = GameObject.Find("CoinsOnLevel");
        levelCoinsText = coinsOnLevelObj.GetComponentInChildren<Text>();
        coinsAnimation = coinsOnLevelObj.GetComponent<UIFixedAnimation>();
    }


    /// <summary>
    /// Returns the first RectTransform with that exact name, parent included and inactive objects
    /// included, or null if none matches.
    /// </summary>
    private GameObject FindUIObject(GameObject parentObject, string name)
    {
        var panelsTransform = parentObject.GetComponentsInChildren<RectTransform>(true);
        foreach (RectTransform rectTransform in panelsTransform)
        {
            if (rectTransform.name == name)
            {
                return rectTransform.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The true argument includes components on inactive children.
    /// </summary>
    private List<T> FindObjectsByType<T>(GameObject parentObject)
    {
        return new List<T>(parentObject.GetComponentsInChildren<T>(true));
    }

    /// <summary>
    /// If the model's cubeSidesWithMaterials is empty, mainmaterial is used for every side.
    /// Otherwise each listed side maps to its own material, and a side listed twice keeps the later
    /// entry.
    /// </summary>
    private void InitLeakMaterials(int model)
    {
        leakMaterial = null;
        complexLeakMaterials.Clear();

        LeakMaterial leakMaterialsByModel = PlayerResourcesManager.Instance.leaksMaterials[model];
        if (leakMaterialsByModel.cubeSidesWithMaterials.Length == 0)
        {
            leakMaterial = leakMaterialsByModel.mainmaterial;
        }
        else
        {
            foreach (CubeSideWithMaterial cubeSideWithMaterial in leakMaterialsByModel.cubeSidesWithMaterials)
            {
                complexLeakMaterials[cubeSideWithMaterial.cubeSide] = cubeSideWithMaterial.material;
            }
        }
    }
}
