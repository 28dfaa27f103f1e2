/*
 * Declares an empty component with no fields or behavior.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlockTypeSystem : MonoBehaviour
{
}
