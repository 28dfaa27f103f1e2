/*
 * Runs a falling title block. While it moves down, its cubes are snapped to its height each frame.
 * When it touches the floor, it and any cubes past the first four go to the default layer, its
 * body is frozen, and later syncing is limited to four cubes. When it touches a ball, it is
 * destroyed 3 seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class title_4block : MonoBehaviour {
    [SerializeField]
    private GameObject[] cube;
    private Vector3 pos, d_pos;
    private int num;

    private void Awake()
    {
        pos = transform.position;
        num = cube.Length;
        if (GetComponent<Rigidbody>() != null) GetComponent<Rigidbody>().mass = 10;
        gameObject.layer = 10;
    }
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        d_pos = transform.position;
        // A drop of more than 0.01 since the last frame counts as falling. Rising or resting
        // leaves the cubes alone.
        if(pos.y - d_pos.y > 0.01f)
        {
            for(int i = 0; i < num; i++)
            {
                cube[i].transform.position = new Vector3(cube[i].transform.position.x, transform.position.y, cube[i].transform.position.z);
            }
        }
        pos = transform.position;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "floor")
        {
            gameObject.layer = 0;
            if (num > 4)
            {
                for (int i = 4; i < num; i++)
                {
                    cube[i].layer = 0;
                }
            }
            Debug.Log(name);
            if (GetComponent<Rigidbody>() != null) GetComponent<Rigidbody>().isKinematic = true;
            num = 4;
        }
        if (collision.gameObject.tag == "ball") Invoke("Dest", 3f);
    }
    private void Dest()
    {
        Destroy(gameObject);
    }
 
}
