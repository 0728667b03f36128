/*
 * Holds the text label that shows a resource's count.
 */
using TMPro;
using UnityEngine;

public class Resource : MonoBehaviour
{
    public TMP_Text countText;
}
