/*
 * Declares an empty MonoBehaviour with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NAudio.Wave;
using DG.Tweening;
using NAudio.CoreAudioApi;

public class GideManager : MonoBehaviour
{

}
