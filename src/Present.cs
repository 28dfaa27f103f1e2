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
            Vector3 Ball_Point = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Vector3 Ball_Size = transform.localScale;
            // Spawns at this object's position, despite the name, turned -90° on X; the object
            // then removes itself, so it triggers only once.
            Instantiate(kirakiraParticle, new Vector3(Ball_Point.x, Ball_Point.y, Ball_Point.z), Quaternion.Euler(new Vector3(-90, 0, 0)));

            Destroy(this.gameObject);
        }
    }
}
