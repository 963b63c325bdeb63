/*
 * Lets a floor block fall away: DelayedRemove waits one second and then sets the falling flag,
 * after which Update moves the block down at 10 units per second until it passes y = -10, where it
 * unregisters from LevelGenerator and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour
{
    private float speed = 10;
    private bool isFalling;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(isFalling){
       transform.position += Vector3.down * speed * Time.deltaTime;
       if(transform.position.y < -10){
           LevelGenerator.instance.RemoveBlock(this);
           Destroy(this.gameObject);
       }
        }
    }
    public void DelayedRemove(){
        StartCoroutine(RemoveCoroutine());
    }
    IEnumerator RemoveCoroutine(){
        yield return new WaitForSeconds(1);
        isFalling = true;
        yield return null;
    }
}
