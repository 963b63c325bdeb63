using UnityEngine;

public class Crystal : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Collect()
    {
       // Each crystal adds 2 to money, which is saved on quit.
       GameManager.instance.money +=2;

       // On se supprime after collect
        Destroy(this.gameObject);
    }

}
