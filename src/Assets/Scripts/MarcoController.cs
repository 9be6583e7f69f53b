using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves toward the mouse, tilts, scores by furthest x, and dies on obstacles or at the left edge.
/// </summary>
public class MarcoController : MonoBehaviour
{
    public float movementSpeedThreshold;    // joue sur la vitesse maximum de déplacement de Marco latéralement
    public float distanceThreshold;         // distance minimale requise entre le pointeur de la souri et Marco avant lequel il ne bougera plus. prend en compte l'Ortho
    public float rotationDistanceThreshold; // distance à partir de laquelle Marco est reconnu comme un objet ayant bougé
    public float maxRotationThreshold;      // l'angle maximum que Marco peut prendre
    public float restingAngle;              // l'angle de base que Marco prend lorsque rien a bougé depuis n unités de temps
    public float rotationSpeed;             // vitesse de rotation de Marco sur Z
    public int score;

    private Camera gameCamera;
    private float precedentAngle;           // l'angle précedent.
    private float toResting;            // vitesse de rotation de Marco lorsqu'il se repose.
    private float maxMovementSpeed;

    // Start is called before the first frame update
    

    void Start()
    {
        gameCamera = Camera.main;
        // Overwrites the inspector value, so it stops once the cursor is within half its own
        // width.
        distanceThreshold = transform.localScale.x / 2;
        // Returning to rest turns twice as fast as tilting.
        toResting = rotationSpeed * 2;
        // Kept across scene loads so GameOverController can read the score.
        DontDestroyOnLoad(transform.gameObject);

    }

    /// <summary>
    /// The cap follows the camera's growing scrollingSpeed, so the player can always outpace the
    /// scroll by movementSpeedThreshold.
    /// </summary>
    private void FixedUpdate()
    {
        // Mouvements du personnage
        maxMovementSpeed = gameCamera.GetComponent<CameraController>().scrollingSpeed + movementSpeedThreshold;
        processMovementVector();
    }

    void processMovementVector()
    {
        // On exprime la position de la souris dans le monde de Unity.
        Vector3 pos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
        // Measures distance in the z = 0 plane only.
        pos.z = 0;

        float distance = Vector3.Distance(transform.position, pos);
        // Speed per second is the smaller of the distance and the cap, so it slows near the
        // cursor: 0.5 units away gives 0.5 units per second.
        float actualMovement = Mathf.Min(distance, maxMovementSpeed);
        // On applique le changement de position seulement si la distance entre le personnage et le clique sont supérieur au sitanceThreshold établi
        if (distance >= distanceThreshold)
            transform.position = transform.position + (pos - transform.position).normalized * actualMovement * Time.deltaTime;

        // Les mouvements de rotations du personnage sont gérés ici.
        processRotation(pos, distance);

    }

    void processRotation(Vector3 targetPosition, float distance)
    {

        // Tilts only when the cursor is far enough away and to its right.
        if (distance >= rotationDistanceThreshold && targetPosition.x > transform.position.x)
        {
            applyRotation(true);
        }
        else
        {
            applyRotation(false);
        }
    }

    void applyRotation(bool apply)
    {
        if (apply)
        {
            // eulerAngles.z is reported in 0..360, so these tests depend on where
            // maxRotationThreshold and restingAngle sit in that range.
            if (transform.eulerAngles.z >= maxRotationThreshold)
            {
                transform.Rotate(new Vector3(0, 0, -rotationSpeed) * Time.deltaTime);
            }
            else if (transform.eulerAngles.z < restingAngle)
            {
                transform.Rotate(new Vector3(0, 0, toResting) * Time.deltaTime);
            }
        }
        else
        {
            if (transform.eulerAngles.z < restingAngle)
            {
                transform.Rotate(new Vector3(0, 0, toResting) * Time.deltaTime);
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("isObstacle"))
        {
            kill();
        }
    }


    void Update() {
        resetZPos();
        checkCollision();
        // The furthest whole x reached, so the score never decreases when moving back.
        score = Mathf.Max((int)transform.position.x, score);
    }

    void kill() {
        SceneManager.LoadScene("gameOver", LoadSceneMode.Single);
    }

    void resetZPos() {
        //fix le z à 0 chaque frame
        Vector3 tmp = transform.position;
        // Keeps it in the z = 0 plane that the mouse target uses.
        tmp.z = 0;
        transform.position = tmp;
    }

    void checkCollision() {
        if (checkLeftBorderCollision()) {
            kill();
        }
    }

    bool checkLeftBorderCollision() {
        Vector3 screenPos = gameCamera.WorldToScreenPoint(transform.position);
        // Compares screen pixels with localScale.x, so it dies within that many pixels of the left
        // edge.
        return (screenPos.x <= transform.localScale.x);
    }

}
