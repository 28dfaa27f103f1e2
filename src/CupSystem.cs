/*
 * Hides a reward canvas on Awake and flips its active state on each CupClicked call, so repeated
 * clicks alternate between showing and hiding it.
 */
using TMPro;
using UnityEngine;

public class CupSystem : MonoBehaviour
{
    //Main
    public GameObject RewardCanvas;
    // Start is called before the first frame update
    void Awake()
    {
        RewardCanvas.SetActive(false);

    }

    void Start()
    {

    }
    void Update()
    {
        
    }
    public void CupClicked()
    {
        if (RewardCanvas.activeSelf == true)
        {
            RewardCanvas.SetActive(false);
        }
        else
        {
            RewardCanvas.SetActive(true);
        }
    }
}
