using UnityEngine;

/// <summary>
/// Keeps this point one unit ahead of the cube on x, at the cube's height, keeping its own z.
/// </summary>
public class ForwardPoint : MonoBehaviour
{
    public GameObject cube;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(cube.transform.position.x + 1f, cube.transform.position.y, transform.position.z);
    }
}
