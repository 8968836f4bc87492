/*
 * One cube in a shop carousel run by Swiper. Each frame it checks whether it is the main cube: the
 * current index when not swiping, or the incoming index during a swipe. The main cube spins and
 * eases to mainCubeScale, pulses to clickedScale when clicked, and flashes after a purchase. Every
 * other cube eases back to a fixed tilt and unit scale. Clicking the current cube buys it when the
 * player does not own it yet. All animation uses unscaled time, so it still moves when timeScale
 * is 0.
 */
using System.Globalization;
using UnityEngine;

public class ShopCubeController : BaseCubeController
{
    public float speed;
    private int index;
    private RectTransform rectTransform;
    private Swiper swiper;
    private Quaternion defaultQuaternion;
    private Vector3 clickedScale;
    private Vector3 mainCubeScale;


    private Renderer rend;
    private Color startMaterialColor;

    private float colorTimer = 0;
    private bool isCubeBuyed = false;

    private UIFixedAnimation anim;

    void Awake()
    {
        // GetComponentInParent also matches this object, so the transform being animated may be
        // the cube itself.
        rectTransform = GetComponentInParent<RectTransform>();
        defaultQuaternion = Quaternion.Euler(new Vector3(30, 45, 30));
        rend = GetComponent<Renderer>();
        // The original colour is kept so it can be restored after the purchase flash.
        startMaterialColor = rend.material.color;
    }

    // Use this for initialization
    void Start()
    {
        swiper = GetComponentInParent<Swiper>();
        GameObject coinsPanel = GameObject.Find("CoinsPanel");
        // The animation on the coin counter's text plays when the player cannot afford a cube.
        anim = coinsPanel.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.GetComponent<UIFixedAnimation>();
        // Both target scales are uniform and built from Swiper's multipliers.
        clickedScale = new Vector3(swiper.scaleMultiplierOnClick, swiper.scaleMultiplierOnClick, swiper.scaleMultiplierOnClick);
        mainCubeScale = new Vector3(swiper.scaleMultiplierMainCube, swiper.scaleMultiplierMainCube, swiper.scaleMultiplierMainCube);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsMainCube())
        {
            if (swiper.IsClicked())
            {
                // The click pulse grows at twice the normal easing speed.
                float animationSpeed = speed * 2 * Time.unscaledDeltaTime;
                rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, clickedScale, animationSpeed);
                // A squared distance below 0.01, about 0.1 units, counts as reached; clearing the
                // click flag returns the cube to its idle spin and main scale.
                if ((rectTransform.localScale - clickedScale).sqrMagnitude < 0.01f)
                {
                    swiper.SetClicked(false);
                }
            }
            else
            {
                if (isCubeBuyed)
                {
                    // For one second after a purchase, RGB is the original colour scaled by the
                    // elapsed time, so it brightens from black. At 0.5 s it is at half brightness,
                    // and after that the original colour is restored.
                    colorTimer += Time.unscaledDeltaTime;
                    if (colorTimer > 1f)
                    {
                        colorTimer = 0;
                        rend.material.color = startMaterialColor;
                        isCubeBuyed = false;
                    }
                    else
                    {
                        rend.material.color = new Color(startMaterialColor.r * colorTimer, startMaterialColor.g * colorTimer, startMaterialColor.b * colorTimer, 255f);
                    }
                }

                // Spins at 50 degrees per second backwards around both x and y.
                rectTransform.Rotate(new Vector3(-50 * Time.unscaledDeltaTime, -50 * Time.unscaledDeltaTime, 0));
                rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, mainCubeScale, speed * Time.unscaledDeltaTime);
            }
        }
        else
        {
            // Non-main cubes ease back to a 30/45/30 degree tilt and unit scale.
            rectTransform.localRotation = Quaternion.Lerp(rectTransform.localRotation, defaultQuaternion, Time.unscaledDeltaTime * speed);
            rectTransform.localScale = Vector3.Lerp(rectTransform.localScale, Vector3.one, speed * Time.unscaledDeltaTime);
        }
    }

    bool IsMainCube()
    {
        // During a swipe, the incoming index decides which cube is main, so the new cube starts
        // its main animation before the swipe settles.
        return (!swiper.IsSwipe() && swiper.GetCurrentIndex() == index) || (swiper.IsSwipe() && swiper.GetNewCurrentIndex() == index);
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }

    public override void ClickOnCube()
    {

        // Clicks are ignored while GlobalBlocker holds the UI.
        if (GlobalBlocker.Instance.IsUIBlocked())
        {
            return;
        }

        // Only the centred cube responds; the pulse plays even when it is already owned.
        if (this.index == swiper.GetCurrentIndex())
        {
            SoundManager.Instance.PlayButtonSound();

            swiper.SetClicked(true);
            if (!UserManager.Instance.IsModelExist(index))
            {
                BuyCube();
            }
        }
    }

    public void BuyCube()
    {
        int cubePrice = swiper.cubesPrices[index];
        // A price of 0 marks a cube that cannot be bought here.
        if (cubePrice == 0)
        {
            Debug.Log("This is king cube");
            return;
        }

        PlayerSave ps = UserManager.Instance.GetPlayerSave();
        if (ps.GetCoins() < cubePrice)
        {
            Debug.Log("Need more money");
            anim.Play();
            return;
        }

        // Deducts coins, records ownership and saves before the UI changes.
        ps.DecreaseCoins(cubePrice);
        ps.AddPlayerModel(index);
        UserManager.Instance.SavePlayer();

        swiper.prizePanel.SetActive(false);
        swiper.activeButton.SetActive(true);
        // Formats with spaces as thousands separators, e.g. 1234567 shows as "1 234 567".
        string separateNumbers = "#,0";
        NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        nfi.NumberGroupSeparator = " ";
        swiper.totalCoins.text = ps.GetCoins().ToString(separateNumbers, nfi);
        // Starts the colour flash that Update runs for the main cube.
        isCubeBuyed = true;
    }

}
