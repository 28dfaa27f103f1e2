using UnityEngine;

public class Present : MonoBehaviour
{
    public GameObject kirakiraParticle;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "ball")
        {
            // Spawns at this object's position, turned -90° on X; the object
            // then removes itself, so it triggers only once.
            Instantiate(kirakiraParticle, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));

            Destroy(this.gameObject);
        }
    }
}
