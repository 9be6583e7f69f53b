/*
 * Moves an object back and forth in local space between startPosition and endPosition at speed
 * units per second. The crusher and up-down obstacles fill these fields in Awake, and Start then
 * snaps the object to the start point.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour
{

    public Vector3 startPosition;
    public Vector3 endPosition;
    public float speed;

    private float travelDistance;
    private bool movingBack;

    private void FixedUpdate()
    {
        checkTravelStatus();
        if (!movingBack)
        {
            moveTo(endPosition);
        }
        else
        {
            moveTo(startPosition);
        }
    }

    void checkTravelStatus()
    {
        if (movingBack)
        {
            if (Vector3.Distance(endPosition, transform.localPosition) >= travelDistance)
            {
                movingBack = false;
            }
        }
        else
        {
            // The direction flips once the object is at least the full start-to-end distance from
            // where it left, so it can pass the end by up to one step.
            if (Vector3.Distance(startPosition, transform.localPosition) >= travelDistance)
            {
                movingBack = true;
            }
        }
    }

    void moveTo(Vector3 destination)
    {
        transform.localPosition = transform.localPosition + (destination - transform.localPosition).normalized * speed * Time.deltaTime;
    }


    void Start()
    {
        movingBack = false;
        transform.localPosition = startPosition;
        travelDistance = Vector3.Distance(startPosition, endPosition);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
