/*
 * Tracks the key icons on a level's KeysPanel as a list of Images; the number of active icons is
 * the key count. On each non-Menu scene load it collects the icons. InitComponents only appends to
 * the list, so Init must create a fresh list before the load. ActivateNewKeyOnUI turns on the
 * first inactive icon and DeactivateKeyOnUI turns off the first active one, and both play the
 * parent's animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KeysManager : MonoBehaviour, IManager
{
    private static KeysManager keyManager;

    private List<Image> keysImages;

    public static KeysManager Instance
    {
        get { return keyManager; }
    }

    void Awake()
    {
        if (keyManager == null)
        {
            keyManager = this;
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

    public void Init()
    {
        keysImages = new List<Image>();
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (!scene.name.Equals("Menu"))
        {
            InitComponents();
        }
    }

    public void ActivateNewKeyOnUI()
    {
        foreach (Image image in keysImages)
        {
            if (!image.gameObject.activeSelf)
            {
                image.transform.parent.GetComponent<UIParallelAnimation>().Play();
                image.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void DeactivateKeyOnUI()
    {
        foreach (Image image in keysImages)
        {
            if (image.gameObject.activeSelf)
            {
                image.transform.parent.GetComponent<UIParallelAnimation>().Play();
                image.gameObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Returns true for an empty list.
    /// </summary>
    public bool IsAllKeysActive()
    {
        foreach (Image image in keysImages)
        {
            if (!image.gameObject.activeSelf)
            {
                return false;
            }
        }
        return true;
    }

    public int KeysCount()
    {
        int keysCount = 0;
        foreach (Image image in keysImages)
        {
            if (image.gameObject.activeSelf)
            {
                keysCount++;
            }
        }
        return keysCount;
    }

    public int AllKeysCount()
    {
        return keysImages.Count;
    }

    private void InitComponents()
    {
        GameObject panel = GameObject.Find("KeysPanel");
        // The outer call sees only active images. The inner call includes inactive descendants and
        // the image itself, so hidden key icons are collected while anything named "KeyFrame" is
        // skipped.
        foreach (Image image in panel.GetComponentsInChildren<Image>())
        {
            Image[] allImages = image.GetComponentsInChildren<Image>(true);
            foreach (Image childImage in allImages)
            {
                if (childImage.name != "KeyFrame")
                {
                    keysImages.Add(childImage);
                }
            }
        }
    }
}
