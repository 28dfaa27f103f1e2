/*
 * A component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class Water_Instance : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
