/*
 * Keeps the object's world scale at its starting value by adjusting localScale every frame against
 * the current lossy scale. If a parent doubles, lossy x goes from 1 to 2 and local x is halved.
 */
using UnityEngine;

 public class lossyscale : MonoBehaviour {

    Vector3 defaltscale = Vector3.zero;

    void Start()
    {
        defaltscale = this.transform.lossyScale;
    }

    void Update()
    {
        Vector3 parentscale = this.transform.lossyScale;
        Vector3 localscale = this.transform.localScale;

        this.transform.localScale = new Vector3((localscale.x / parentscale.x) * defaltscale.x
            , (localscale.y / parentscale.y) * defaltscale.y
            , (localscale.z / parentscale.z) * defaltscale.z);
    }
}
