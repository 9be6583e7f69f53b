using UnityEngine;

public class WallController : MonoBehaviour
{

    private Camera gameCamera;

    // Start is called before the first frame update
    void Start()
    {
        gameCamera = Camera.main;
    }

    void FixedUpdate()
    {
        Vector3 newPos = transform.position;
        // Keeps its own y and z and tracks the camera's x each physics step.
        newPos.x = gameCamera.transform.position.x;
        transform.position = newPos;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
