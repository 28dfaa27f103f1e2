using UnityEngine;

public class prism_ : MonoBehaviour
{
    [SerializeField]
    private Material material;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }


    void Update()
    {
        if (this.gameObject.transform.position.z < -13)
        {
            // Removes only this component, not the GameObject, once z drops below -13.
            Destroy(this);
        }
    }
}
