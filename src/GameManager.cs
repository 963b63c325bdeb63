/*
 * Holds the one game state shared through the static instance: run flag, score, highscore, money
 * and game count. Start keeps only the first instance, loads saved values from PlayerPrefs and
 * registers Save for app quit. Update starts a run on Space or keypad 0 only while the ball's Foot
 * touches ground. StartGame and Init fire OnGameStart and OnInit for subscribers such as Ball and
 * HUD. ResetGame records the highscore, clears crystals and re-initialises the level, ball and
 * follower.
 */
using UnityEngine;

public delegate void callback();
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    [SerializeField] private Ball ball;
    private Foot foot;
    [SerializeField] private Follower follower;
    public callback OnGameStart = delegate () { };
    public callback OnInit = delegate () { };
    public bool hasStarted;
    public int score;
    public int highscore = 5;
    public int money;
    public int nbGame;
    // Start is called before the first frame update

    private void Start()
    {
        if(instance == null)
        {
            instance = this;

            foot = ball.GetComponentInChildren<Foot>();

            Application.quitting += Save;

            Load();

            Init();

        }else{
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if(!hasStarted && foot.nbGround>0){
            if(Input.GetKeyDown(KeyCode.Keypad0)||Input.GetKeyDown(KeyCode.Space))
            {
                StartGame();
            }

        }
    }
    public void StartGame()
    {
        hasStarted = true;
        nbGame++;
        OnGameStart();
    }
    public void Init()
    {
        hasStarted = false;
        score = 0;
        OnInit();
    }
    public void ResetGame(){
        //highscore
        if(score>highscore){
            highscore = score;
        }
        // crystals
        Crystal[] crystals = FindObjectsOfType<Crystal>();
        foreach(Crystal c in crystals){
            Destroy(c.gameObject);
        }

        Init();
        LevelGenerator.instance.InitLD();
        ball.Init();
        follower.Attach();
    }

    private void Load(){
        // The nbGame key marks that a save exists; without it the field defaults stay, including
        // highscore 5.
        if(PlayerPrefs.HasKey("nbGame"))
        {
            highscore = PlayerPrefs.GetInt("highscore");
            money = PlayerPrefs.GetInt("money");
            nbGame = PlayerPrefs.GetInt("nbGame");
        }
    }
    private void Save(){
        PlayerPrefs.SetInt("highscore",highscore);
        PlayerPrefs.SetInt("money",money);
        PlayerPrefs.SetInt("nbGame",nbGame);
    }

}
