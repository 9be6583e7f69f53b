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
        GUIStyle styleu = new GUIStyle(GUI.skin.label);
        styleu.normal.textColor = Color.black;
        styleu.fontSize = 25;
        GUI.Label(new Rect(0, 0, 150, 50), display + score, styleu);
    }
}
