/*
 * Shows the game-over screen. It reads the final score from the player carried over from the main
 * scene, then removes that player. After that it waits for r to reload the main scene or escape to
 * quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour
{

    private int score;

    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The score is read before the player is removed, because the player object survives scene
        // loads through DontDestroyOnLoad.
        score = player.GetComponent<MarcoController>().score;
        player.SetActive(false);
        Destroy(player);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("r"))
        {
            SceneManager.LoadScene("mainScene", LoadSceneMode.Single);
        }
        else if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
    }

    private void OnGUI()
    {
        GUIStyle style = new GUIStyle(GUI.skin.label);
        style.normal.textColor = Color.white;
        style.fontSize = 80;

        string message = "GAME OVER\nScore : " + score.ToString() + "\n\nPress r to retry!\nPress esc to exit.";

        GUI.Label(new Rect(Screen.width / 2 - 240, Screen.height / 2 - 240, Screen.width, Screen.height), message, style);
    }
}
