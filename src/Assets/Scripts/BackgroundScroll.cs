using UnityEngine;

/// <summary>
/// Keeps the background centred on the camera and scrolls its texture sideways.
/// </summary>
public class BackgroundScroll : MonoBehaviour
{

    public float speed;
    public float depth;

    private Camera gameCamera;
    private float pos;

    // Start is called before the first frame update
    void Start()
    {
        gameCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        pos += speed;
        // Keeps the texture offset between 0 and 1 so it never grows without bound.
        if (pos > 1) { pos--; }
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(pos, 0);
    }

    void FixedUpdate()
    {
        Vector3 v = gameCamera.transform.position;
        // Follows the camera in x and y but keeps its own depth.
        v.z = depth;
        transform.position = v;
    }
}
