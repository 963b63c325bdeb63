/*
 * Moves the ball at constant speed along one of two axes once the game has started and the ball is
 * allowed, flips the axis on Space or keypad 0, and triggers a full game reset when it drops below
 * y = -3. Allow is hooked to GameManager's start event, Disallow clears the flag and fires
 * OnDisallow, and Init returns the ball to its spawn point.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    [SerializeField] private float speed;
    public bool isAllowed;
    public callback OnDisallow = delegate () { };
    private Vector3 direction;
    private Rigidbody rb;
    private Vector3 spawn;

    // Start is called before the first frame update
    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        spawn = transform.position;
        // Respawn height is always 10, whatever height the ball was placed at in the scene.
        spawn.y = 10;
        GameManager.instance.OnGameStart += Allow;
        Init();
    }

    // Update is called once per frame
    private void Update()
    {
        if (GameManager.instance.hasStarted && isAllowed)
        {
            rb.velocity = direction * speed;
            if (Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Space))
            {
                Turn();
            }
        }
        // STATUS - DEATH
        if (this.transform.position.y < -3)
        {
            GameManager.instance.ResetGame();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Crystal
        Crystal crystal = other.GetComponent<Crystal>();
        if (crystal != null)
        {
            crystal.Collect();
        }

    }

    private void Turn()
    {
        // Invert direction
        direction = (direction == this.transform.forward) ? -this.transform.right : this.transform.forward;
    }
    private void Allow(){
        isAllowed = true;
    }
    public void Disallow(){
        isAllowed = false;
        OnDisallow.Invoke();
    }
    public void Init(){
        rb.velocity = Vector3.zero;
        transform.position = spawn;
        isAllowed = false;
        direction = - this.transform.right;
    }
}
