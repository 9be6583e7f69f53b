/*
 * Builds a row of numberOfCubes prefab copies spaced separator apart along x. Each copy's
 * ObstacleController slides it between yTop and yBot, with neighbours moving in opposite
 * directions.
 */
using UnityEngine;

public class UpDownsController : MonoBehaviour
{
    public int numberOfCubes;
    public float separator;
    public float yTop;
    public float yBot;
    public float speed;
    public GameObject prefab;

    private ObstacleController[] boxesScript;

    private float bEvenStart;
    private float bEvenEnd;
    private float bOddStart;
    private float bOddEnd;

    private void Awake()
    {
        createBoxes();
        computeYPos();
        // This runs after createBoxes so the newly created boxes are found.
        boxesScript = GetComponentsInChildren<ObstacleController>(true);
        for (int i = 0; i < boxesScript.Length; i++)
        {
            // Even boxes start at the top and odd ones at the bottom, each inset by half the
            // prefab height. For example, yTop 5, yBot -5 and height 2 give stops at 4 and -4.
            boxesScript[i].startPosition = new Vector3(i*separator, (i%2 != 0) ? bOddStart : bEvenStart, 0f);
            boxesScript[i].endPosition = new Vector3(i * separator, (i % 2 != 0) ? bOddEnd : bEvenEnd, 0f);
            boxesScript[i].speed = speed;
        }
    }

    void createBoxes()
    {
        for (int i = 0; i < numberOfCubes; i++)
        {
            GameObject box = Instantiate(prefab, this.transform);
            box.transform.localPosition = new Vector3(i * separator, 0f, 0f);
        }
    }




    void computeYPos()
    {
        float boxyScaleDiv2 = prefab.transform.localScale.y / 2;
        bEvenStart = yTop - boxyScaleDiv2;
        bEvenEnd = yBot + boxyScaleDiv2;
        bOddStart = bEvenEnd;
        bOddEnd = bEvenStart;
    }
}
