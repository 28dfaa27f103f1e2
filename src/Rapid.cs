/*
 * Reads Option.Rapid once in Awake. Unless it equals 1, the object deactivates itself in Start.
 */
using UnityEngine;

public class Rapid : MonoBehaviour
{
    bool Rapid_flag;

    void Awake()
    {
        if (Option.Rapid == 1)
        {
            Rapid_flag = true;

        }
        else
        {
            Rapid_flag = false;
        }
    }

    void Start()
    {
        if(Rapid_flag == false)
        {
            this.gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
