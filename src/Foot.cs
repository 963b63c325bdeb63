using UnityEngine;

public class Foot : MonoBehaviour
{
    private Ball ball;
    public int nbGround;
    // Start is called before the first frame update
    void Start()
    {
        ball = this.transform.parent.GetComponent<Ball>();
    }

    // Update is called once per frame
    void Update()
    {
        // Zero ground contacts during a run means the ball has rolled off every tile.
        if(GameManager.instance.hasStarted && nbGround <1){
            ball.Disallow();
        }
    }
    void OnTriggerEnter(Collider other){
        // Sol
        if(other.tag=="ground"){
            nbGround++;
            // Score counts tiles entered, so overlapping two tiles scores each one.
            GameManager.instance.score++;
        }
    }
    void OnTriggerExit(Collider other){
        // Sol
        if(other.tag=="ground"){
            nbGround--;
            // Each tile left behind drops after a delay and is replaced by one new tile ahead,
            // keeping the path length constant.
            other.gameObject.GetComponent<Block>().DelayedRemove();
            LevelGenerator.instance.AddBlock();
        }
    }
}
