using UnityEngine;
using UnityEngine.UI;

// Shows an offer's icon on its button.
public class VisualFeedback : MonoBehaviour
{
    [SerializeField] private Image icon;

    public void SetInfo(Sprite sprite)
    {
        icon.sprite = sprite;
    }
}
