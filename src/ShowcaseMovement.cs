using UnityEngine;

public class ShowcaseMovement : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Full horizontal input moves one unit per second along world z.
        transform.position += Vector3.forward * Input.GetAxis("Horizontal") * Time.deltaTime;
    }
}
