/*
 * Holds an integer index behind a plain read-write property.
 */
using UnityEngine;

public class MaterialSample : MonoBehaviour {
    private int index;
    public int Index {
        get { return index; }
        set { index = value; }
    }
}
