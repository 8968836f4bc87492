/*
 * Keeps the shop's current cube index and slides the carousel between cubes. Start numbers the
 * child ShopCubeControllers in hierarchy order and shows activeButton for an owned cube,
 * prizePanel otherwise. In each later Update, either a slide in progress moves the carousel toward
 * startX − newCurrentIndex × cubesDistance, or touches are read to start one. currentIndex
 * changes, and the panels refresh, only when a slide arrives, so during a slide GetCurrentIndex
 * still gives the old cube and GetNewCurrentIndex the coming one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop carousel, parent of the shop cubes, which stand cubesDistance apart on x. A horizontal drag
/// past swipeThreshold slides it to the neighbouring cube, which is current once the slide ends.
/// </summary>
public class Swiper : MonoBehaviour
{
    public float scaleMultiplierOnClick;
    public float scaleMultiplierMainCube;
    public int[] cubesPrices;
    public GameObject prizePanel;
    public GameObject activeButton;
    public Text totalCoins;
    public float cubesDistance;
    public float swipeThreshold;
    public float slideSpeed;

    private int currentIndex;
    private int newCurrentIndex;
    private bool swipe;
    private bool clicked;
    private float touchStartX;
    private float startX;

    void Start()
    {
        startX = transform.position.x;
        ShopCubeController[] cubes = GetComponentsInChildren<ShopCubeController>();
        for (int i = 0; i < cubes.Length; i++)
        {
            cubes[i].SetIndex(i);
        }
        ShowPanels();
    }

    void Update()
    {
        if (swipe)
        {
            Vector3 position = transform.position;
            // With startX 0 and cubesDistance 3, going to cube 2 gives target −6, which puts cube
            // 2 (local x 6) at world x 0.
            float targetX = startX - newCurrentIndex * cubesDistance;
            // Uses unscaled time, so a slide still ends while Time.timeScale is 0.
            transform.position = new Vector3(Mathf.MoveTowards(position.x, targetX, slideSpeed * Time.unscaledDeltaTime), position.y, position.z);
            // MoveTowards lands exactly on the target once it is within one step, so the exact
            // comparison does end the slide.
            if (transform.position.x == targetX)
            {
                swipe = false;
                currentIndex = newCurrentIndex;
                ShowPanels();
            }
            return;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                touchStartX = touch.position.x;
            }
            else if (touch.phase == TouchPhase.Moved && Mathf.Abs(touch.position.x - touchStartX) > swipeThreshold)
            {
                // Dragging to the left brings in the next cube from the right.
                int index = touch.position.x < touchStartX ? currentIndex + 1 : currentIndex - 1;
                // childCount counts every child, not only cubes.
                if (index >= 0 && index < transform.childCount)
                {
                    newCurrentIndex = index;
                    swipe = true;
                }
            }
        }
    }

    private void ShowPanels()
    {
        bool owned = UserManager.Instance.IsModelExist(currentIndex);
        activeButton.SetActive(owned);
        prizePanel.SetActive(!owned);
    }

    public bool IsSwipe()
    {
        return swipe;
    }

    public int GetCurrentIndex()
    {
        return currentIndex;
    }

    public int GetNewCurrentIndex()
    {
        return newCurrentIndex;
    }

    public bool IsClicked()
    {
        return clicked;
    }

    public void SetClicked(bool clicked)
    {
        this.clicked = clicked;
    }
}
