using System.Collections;
using UnityEngine;

public class RotatingObsController : MonoBehaviour
{

    // afinité cube distance/ grandeur
    public float radius;
    public int numberOfCubes;
    public float speed;
    public GameObject prefab;
    private ArrayList boxes;

    private void Awake()
    {
        boxes = new ArrayList();
        Vector3 v = transform.position;
        // Forces the pivot height to 7.5 wherever it was placed.
        v.y = 7.5f;
        transform.position = v; // fix l'empechement du cube
        createBoxes();
    }

    void createBoxes()
    {
        for (int i = 0; i < numberOfCubes; i++)
        {
            GameObject box = Instantiate(prefab, this.transform);

            Vector3 relativePos = new Vector3(radius, 0f, 0f); // le point relatif du cube sur le point xCenter yCenter
            // Spreads cubes evenly around the centre: 4 cubes sit at 0, 90, 180 and 270 degrees.
            // Zero cubes means no loop and no division.
            relativePos = Quaternion.Euler(0f, 0f, i * (360f / numberOfCubes)) * relativePos; // permet de créer ajouter une rotation angulaire sur le point relatif
            box.transform.localPosition = relativePos;
            Vector3 scale = new Vector3(2f, 2f, 2f);
            // Overrides the prefab's own scale.
            box.transform.localScale = scale;

            boxes.Add(box);
        }
    }


    void FixedUpdate()
    {
        foreach (GameObject box in boxes)
        {
            rotate(box);
        }
    }

    void rotate(GameObject box)
    {
        Vector3 point = transform.position;

        // Rotate box according to point and speed
        box.transform.RotateAround(point, Vector3.forward, speed * Time.deltaTime);

        // Pulls the box back toward the radius by at most 0.5 units per second to correct drift.
        Vector3 newPos = ((box.transform.position - point).normalized * radius) + point;

        box.transform.position = Vector3.MoveTowards(box.transform.position, newPos, 0.5f * Time.deltaTime);
    }
}
