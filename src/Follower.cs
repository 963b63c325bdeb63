using UnityEngine;

public class Follower : MonoBehaviour
{
    [SerializeField]private Ball ball;
    private Transform target;
    private float initialY;
    private bool isAttached;
    // Start is called before the first frame update
    private void Start()
    {
        // Detach on loss of ground, so the camera stays put while the ball falls away.
        ball.OnDisallow += Detach;
        target = ball.transform;
        // Height is fixed from the start so the follower tracks only x and z.
        initialY = target.position.y;
        Attach();
    }

    // Update is called once per frame
    private void Update()
    {
        if(isAttached){
        transform.position = new Vector3(target.position.x, initialY, target.position.z);
        }
    }
    public void Attach(){
        isAttached = true;
    }
    private void Detach(){
        isAttached = false;
    }

}
