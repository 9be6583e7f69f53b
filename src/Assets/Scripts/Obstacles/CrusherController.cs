using UnityEngine;

public class CrusherController : MonoBehaviour
{
    public float yTop;
    public float yBot;
    public float speed;

    private ObstacleController[] boxesScript;

    // contiendra le début indiquant la positionde la fin pour les deux cubes
    private float b1Start;
    private float b1End;
    private float b2Start;
    private float b2End;


    private void Awake()
    {
        // Includes inactive children. Expects at least two ObstacleController children: 0 is the
        // top box, 1 the bottom.
        boxesScript = GetComponentsInChildren<ObstacleController>(true);
        computeYPos();
        // Set in Awake so each box's Start sees these values when it snaps to start and measures
        // travel.
        boxesScript[0].startPosition = new Vector3(0f, b1Start, 0f);
        boxesScript[0].endPosition = new Vector3(0f, b1End, 0f);
        boxesScript[1].startPosition = new Vector3(0f, b2Start, 0f);
        boxesScript[1].endPosition = new Vector3(0f, b2End, 0f);
        boxesScript[0].speed = speed;
        boxesScript[1].speed = speed;
    }

    void computeYPos()
    {
        // The square root of the square gives the absolute gap.
        float distanceCrushingPoints = Mathf.Sqrt(Mathf.Pow(yBot - yTop, 2));
        // on commence de la même position puisque ce sont des cubes
        float boxyScaleDiv2 = boxesScript[0].transform.localScale.y / 2;
        b1Start = yTop - boxyScaleDiv2;
        // Each face stops 0.5 from the midpoint, leaving a 1 unit gap: yTop 10, yBot 0, height 2
        // gives 9 to 6.5 and 1 to 3.5.
        b1End = (yTop - (distanceCrushingPoints / 2)) + 0.5f + boxyScaleDiv2;
        b2Start = yBot + boxyScaleDiv2;
        b2End = (yBot + (distanceCrushingPoints / 2)) - 0.5f - boxyScaleDiv2;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
