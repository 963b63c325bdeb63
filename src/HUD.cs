/*
 * Shows the game's values in UI texts. Score and highscore are refreshed every frame, while money
 * and game count are written only when the menu layout is set up. It subscribes to OnInit to show
 * the tap prompt, money and game count, and to OnGameStart to hide them during play.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    [SerializeField]private Text tapToPlay;
    [SerializeField]private Text score;
    [SerializeField]private Text highscore;
    [SerializeField]private Text money;
    [SerializeField]private Text nbGame;

    // Start is called before the first frame update
    private void Start()
    {
        GameManager.instance.OnGameStart += InitPlayModeUI;
        GameManager.instance.OnInit += InitMenuModeUI;
        InitMenuModeUI();
    }
    // Update is called once per frame
    private void Update()
    {
        score.text = GameManager.instance.score.ToString();
        highscore.text = GameManager.instance.highscore.ToString();
    }
    private void InitMenuModeUI(){
        tapToPlay.enabled = true;
        money.text = GameManager.instance.money.ToString()+" $";
        money.enabled = true;
        nbGame.text = GameManager.instance.nbGame.ToString()+" games!";
        nbGame.enabled = true;
    }
    private void InitPlayModeUI(){
        tapToPlay.enabled = false;
        money.enabled = false;
        nbGame.enabled = false;
    }
}
