/*
 * Turns each touch that began this frame into a raycast against the "Touches" layer. It picks one
 * of the hit objects and calls ClickOnCube on the BaseCubeController above it.
 */
using UnityEngine;

public class OnTouchDown : MonoBehaviour
{
    int touchLayer;

    void Awake()
    {
        // Converts the layer index into a single-bit mask, as Physics.RaycastAll expects.
        touchLayer = 1 << LayerMask.NameToLayer("Touches");
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                // Only colliders on the Touches layer within 100 units of the camera are
                // considered.
                RaycastHit[] touches = Physics.RaycastAll(ray, 100f, touchLayer);
                if (touches != null && touches.Length > 0)
                {
                    RaycastHit nearestHit = touches[0];
                    for (int j = 1; j < touches.Length; j++)
                    {
                        RaycastHit hit = touches[j];
                        // The winning hit is the one whose hit point lies closest to its own
                        // object's pivot, not to the camera. For example, offsets of 0.4 and 0.7
                        // select the first.
                        float distanceHit = Vector3.Distance(hit.point, hit.transform.position);
                        float distanceNearestHit = Vector3.Distance(nearestHit.point, nearestHit.transform.position);
                        if (distanceHit < distanceNearestHit)
                        {
                            nearestHit = hit;
                        }
                    }

                    BaseCubeController cubeController = nearestHit.transform.GetComponentInParent<BaseCubeController>();
                    cubeController.ClickOnCube();

                }
            }
        }
    }


}
