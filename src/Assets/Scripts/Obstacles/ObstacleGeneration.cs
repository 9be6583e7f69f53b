/*
 * Spawns random obstacle prefabs as children in a row along x, starting one gap past the camera.
 * While fewer than density exist, it adds one per frame. Otherwise it destroys those whose screen
 * x is below despawnDistance, which frees room for new ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleGeneration : MonoBehaviour
{

    public int density;
    public float separator;
    // pourcentage de random de l'espace (séparation minimum et maximum en pourcentage différencé d'un objet à l'autre)
    public float minRNGSeparator;
    public float maxRNGSeparator;

    public GameObject[] prefabs;
    public float despawnDistance;

    private Camera gameCamera;
    private ArrayList obstacles;
    private Vector3 obsLastPosition;

    // Start is called before the first frame update
    void Start()
    {
        gameCamera = Camera.main;
        obstacles = new ArrayList();
        obsLastPosition = gameCamera.transform.position;
        obsLastPosition.z = 0f;
        obsLastPosition.y = 0f;
        incObsLastPosition();
    }

    // Update is called once per frame
    void Update()
    {
        if (obstacles.Count < density)
        {
            createObstacle();
        }
        else
        {
            checkOutOfView();
        }
    }

    void checkOutOfView()
    {
        // ToArray loops over a copy, so obstacles can be removed from the list during the loop.
        foreach (GameObject obs in obstacles.ToArray())
        {
            if (gameCamera.WorldToScreenPoint(obs.transform.position).x < despawnDistance)
            {
                obstacles.Remove(obs);
                Destroy(obs);
            }
        }
    }

    void createObstacle()
    {
        int rng = UnityEngine.Random.Range(0, prefabs.Length);
        obstacles.Add(Instantiate(prefabs[rng], obsLastPosition, Quaternion.identity, transform));
        incObsLastPosition();
    }

    void incObsLastPosition()
    {
        // The percentages become fractions. With separator 10, min 80 and max 120, the gap is
        // between 8 and 12 units.
        float separatedRNG = UnityEngine.Random.Range(minRNGSeparator / 100, maxRNGSeparator / 100);
        obsLastPosition.x += separator * separatedRNG;
    }
}
