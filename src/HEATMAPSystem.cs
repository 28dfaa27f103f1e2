/*
 * Holds the static heat-map flag that Heat objects read. The On and Off buttons set it, tinting
 * the chosen button yellow and the other white.
 */
using UnityEngine;
using UnityEngine.UI;


public class HEATMAPSystem : MonoBehaviour
{
    public static bool Heat;
    public GameObject HEATON;
    public GameObject HEATOFF;
    // Start is called before the first frame update
    void Start()
    {
        // Each time this component starts, the flag goes back to on.
        Heat=true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void On()
    {
        HEATON.GetComponentInChildren<Image>().color=new Color(1, 0.99607843f, 0.36078432f,1);
        HEATOFF.GetComponentInChildren<Image>().color=new Color(1, 1,1,1);
        Heat=true;
    }

     public void Off()
    {
        HEATOFF.GetComponentInChildren<Image>().color=new Color(1, 0.99607843f, 0.36078432f,1);
        HEATON.GetComponentInChildren<Image>().color=new Color(1, 1,1,1);
        Heat=false;
    }

    public static bool HEAT()
    {
        return Heat;
    }
}
