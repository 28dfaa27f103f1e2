/*
 * Deactivates this object at Start when HEATMAPSystem's flag, read once in Awake, is off; later
 * flag changes have no effect.
 */
using UnityEngine;

public class Heat : MonoBehaviour
{
    [SerializeField]
    private bool heat;
    void Awake()
    {
        heat=HEATMAPSystem.HEAT();     
    }
    void Start()
    {
        if(heat==false)
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
