/*
 * Copies the player's score into a string each frame and draws it after the display prefix, in
 * black, at the top-left corner.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    public GameObject player;
    public string display;
    private string score;
    
    // Update is called once per frame
    void Update()
    {
       score = player.GetComponent<MarcoController>().score.ToString();
    }

    void OnGUI() {
        GUIStyle style = new GUIStyle(GUI.skin.label);
        style.normal.textColor = Color.black;
        style.fontSize = 25;
        GUI.Label(new Rect(0, 0, 150, 50), display + score, style);
    }
}
