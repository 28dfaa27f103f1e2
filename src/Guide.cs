/*
 * Hides this object at Start when Option.Guide is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Guide : MonoBehaviour
{
    [SerializeField]
    private int guide;

    void Awake()
    {
        // Read in Awake so the value is fixed before Start decides.
        guide=Option.Guide;
    }
    void Start()
    {
        if(guide==0)
        {
            this.gameObject.SetActive(false);     
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

 
}
