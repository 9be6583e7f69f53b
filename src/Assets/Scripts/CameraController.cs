using UnityEngine;

/// <summary>
/// Scrolls the camera right, follows the player's height within the locks, and recycles a fixed set
/// of tagged buildings ahead of it.
/// </summary>
public class CameraController : MonoBehaviour
{
    public float speed;
    public float difficulty;
    public float topLock;
    public float botLock;
    public int nbBuilding; // le nb de gameObjects généré par chunks
    public float spaceBtwBuilding; // l'espace entre les buildings

    private Camera gameCamera;
    private GameObject[] GameObjects; // le tableau de gameObjects chargé par le script
    private int[] LoadedGOS; // le tableau des gameObjects chargée par le script
    private int cptLoaded; // le compteur des gameObjects update
    private int cptToCheck; // le compteur indiquant quand refresh

    public float scrollingSpeed;
    public float offset;
    public GameObject player;
    private float x = -9f; //position x des buildings

    // Start is called before the first frame update
    void Start()
    {
        gameCamera = Camera.main;
        // Holds indices into GameObjects for the active buildings and is used as a ring of
        // nbBuilding slots.
        LoadedGOS = new int[nbBuilding];
        LoadObjectBuildings();  // on charge tous les gameObjects buildings
        HideBuildings();        // tous les désactive
        InitialBuildingGenerate();  // et en affiche les n premiers chargés
        // Set after the initial generation, which advances this counter. It then watches the
        // middle slot (slot 3 of 6), so the oldest building is recycled once the camera reaches
        // the middle one.
        cptToCheck = nbBuilding / 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (CheckToUpdate())
        {
            UpdateBuildings();  // si le onscreen head est sur sur un des buildings à update, alors update tout
        }
    }

    // recup et charge le tableau de building
    void LoadObjectBuildings()
    {
        GameObject[] tmp = GameObject.FindGameObjectsWithTag("Building");
        GameObjects = new GameObject[tmp.Length];
        for (int i = 0; i < tmp.Length; i++)
            GameObjects[i] = tmp[i].gameObject;
    }

    // cache tous les buildings
    void HideBuildings()
    {
        foreach (GameObject i in GameObjects)
            i.SetActive(false);
    }

    // génère les buildings au début du jeu
    void InitialBuildingGenerate()
    {
        for (int i = 0; i < LoadedGOS.Length; i++)
        {
            GenerateBuildings();
        }
    }

    void GenerateBuildings()
    {
        int rng = 0;
        rng = Random.Range(0, GameObjects.Length);
        // Only inactive buildings are picked. There must be at least nbBuilding tagged buildings,
        // or this loop never ends.
        while (GameObjects[rng].active)
            rng = Random.Range(0, GameObjects.Length);

        GameObjects[rng].SetActive(true);
        LoadedGOS[cptLoaded] = rng; // on stock les gameObjects loadeds dans un tableau
        cptLoaded++;
        UpdateCptToCheck(); // on met à jour le compteur de chunks

        // calcule du changement de pos des buildings
        float z, y;
        z = GameObjects[rng].transform.position.z;
        y = GameObjects[rng].transform.position.y;
        // Keeps the building's y and z. x grows by spaceBtwBuilding on each call, so buildings
        // line up left to right from -9.
        GameObjects[rng].transform.position = new Vector3(x, y, z);
        x += spaceBtwBuilding;
    }

    void UpdateBuildings()
    {
        // cptLoaded points at the oldest slot. It wraps so slot 0 is overwritten next.
        if (cptLoaded == LoadedGOS.Length)
            cptLoaded = 0;
        // Deactivated before GenerateBuildings so the random pick may reuse it; that slot's index
        // is then overwritten.
        GameObjects[LoadedGOS[cptLoaded]].SetActive(false);
        GenerateBuildings();
    }

    bool CheckToUpdate() // calcule si le chunk en question est à l'écran
    {
        Vector3 tmp = GameObjects[LoadedGOS[cptToCheck]].transform.position;

        // Stays true until the watched slot moves, which happens in GenerateBuildings.
        if(tmp.x <= gameCamera.transform.position.x)
        {
            return true;
        }

        return false;
    }

    void UpdateCptToCheck() // met à jour le compteur de chunks en fonction des indexes max
    {
        cptToCheck++;
        if (cptToCheck == LoadedGOS.Length)
            cptToCheck = 0;
    }

    void LateUpdate()
    {
        yScroll();
        sideScroll();
        // Applied every frame, so a difficulty above 1 grows the speed exponentially: 1.001
        // doubles it in about 693 frames.
        scrollingSpeed *= difficulty;
    }

    void sideScroll()
    {
        Vector3 move = new Vector3(scrollingSpeed, 0f, 0f);
        // Scaled by deltaTime, so scrollingSpeed is in units per second.
        transform.position = transform.position + move * Time.deltaTime;
    }

    void yScroll()
    {

        Vector3 newPos = transform.position;
        newPos.y = player.transform.position.y - offset;


        newPos.y = (newPos.y >= topLock) ? topLock : newPos.y;
        // Clamps y to botLock..topLock. If botLock is above topLock, botLock wins because it is
        // applied last.
        newPos.y = (newPos.y <= botLock) ? botLock : newPos.y;

        transform.position = newPos;
    }

    void moveCamera()
    {
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.Translate(new Vector3(speed * Time.deltaTime, 0f, 0f));
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Translate(new Vector3(-speed * Time.deltaTime, 0f, 0f));
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.Translate(new Vector3(0f, -speed * Time.deltaTime, 0f));
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.Translate(new Vector3(0f, speed * Time.deltaTime, 0f));
        }
    }
}
