/*
 * Fades the attached UI Image from opaque black to transparent black.
 */
using UnityEngine;
using System.Collections;

public class HidingBack : MonoBehaviour {

    Color startColor;
    float timer = 0f;
    Color finishColor;	
	
    void Start()
    {
        startColor = new Color32(0, 0, 0, 255);
        finishColor = new Color32(0, 0, 0, 0);
    }

    void Update()
    {
        StartCoroutine(show());    
	}

    public IEnumerator show()
    {
        // timer is a shared field, so each coroutine started from Update advances it by 0.01.
        // Alpha equals 1 minus timer, so the fade stops once timer passes 0.95.
        timer += 0.01f;
        while (transform.GetComponent<UnityEngine.UI.Image>().color.a >= 0.05)
        {
            transform.GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(startColor, finishColor, timer);
            yield return null;
    
        }
    }
}
