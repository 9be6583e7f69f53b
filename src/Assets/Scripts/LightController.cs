using UnityEngine;

public class LightController : MonoBehaviour
{

    public float yOffset;

    private Camera gameCamera;

    // Start is called before the first frame update
    void Start()
    {
        gameCamera = Camera.main;
    }

    void FixedUpdate()
    {
        Vector3 v = gameCamera.transform.position;
        // Tracks the camera each physics step, raised by yOffset.
        v.y = v.y + yOffset;
        transform.position = v;
    }
}
