/*
 * Builds and extends the path of floor blocks. The single instance records and hides the scene's
 * start block. InitLD then rebuilds the level: it destroys the tracked blocks, spawns a start
 * block copy at the recorded spot, places block 0 at the origin and appends blocks until nbBlock
 * exist. Foot calls AddBlock each time the ball leaves a block, and each Block removes itself from
 * the list when it falls away.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    public static LevelGenerator instance;
    [SerializeField] private GameObject startBlock_scene; 
    private Vector3 startSpawn;
    [SerializeField] private GameObject startBlock_prefab; 
    public int nbBlock = 10;
    [SerializeField] private GameObject block_prefab;
    [SerializeField] private GameObject crystal_prefab;
    public List<Block> blocks = new List<Block>();

    // Start is called before the first frame update
    private void Start()
    {
        if(instance == null)
        {
            instance = this;
            startSpawn = startBlock_scene.transform.position;
            startBlock_scene.SetActive(false);
            InitLD();
        }else{
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
    public void InitLD(){
       

        //CLEAR LEVEL

        if(blocks.Count > 0){
        foreach(Block b in blocks){
            Destroy(b.gameObject);
        }
        blocks.Clear();

        }

        // INIT LEVEL
        Instantiate(startBlock_prefab, startSpawn, Quaternion.identity);

        // INIT BLOCK 0
        GameObject block = Instantiate(block_prefab, Vector3.zero, Quaternion.identity);
        // Block 0 must be in the list before AddBlock runs, because AddBlock reads the last entry.
        blocks.Add(block.GetComponent<Block>());

        // DO BLOCK 1 to nbBlock - 1
        for(int i =1; i<nbBlock;i++)
        {
            AddBlock();
        }
    }
    public void RemoveBlock(Block _blockToRemove){
        blocks.Remove(_blockToRemove);
    }
    public void AddBlock()
    {
        // Precedent Block
        Block previousBlock = blocks[blocks.Count - 1];

        float roll = Random.Range(-1f, 1f);
        // With identity rotation, forward is +z and -right is -x, so each block sits one unit
        // beside the last. A negative roll, about half the time, goes forward.
        Vector3 spawn = previousBlock.transform.position +(roll<0? previousBlock.transform.forward : -previousBlock.transform.right);
 
       
        GameObject block = Instantiate(block_prefab, spawn , Quaternion.identity);
        blocks.Add(block.GetComponent<Block>());

        // Crystal
        roll = Random.Range(0f , 10f);
        // A roll in 0 to 10 below 1 gives about a one in ten chance of a crystal one unit above
        // the new block.
        if(roll <1)
        {
            // Create crystal
            Instantiate(crystal_prefab, spawn + Vector3.up , Quaternion.identity);
        }

    }

}
