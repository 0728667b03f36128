using _Project.Scripts.GamePlay.Services;
using UnityEngine;

// The spot that shows the shop button; a click anywhere else hides the button.
public class ShopButtonPoint : MonoBehaviour
{
    [SerializeField] private GameObject shopButton;

    private void Awake()
    {
        Ioc.BindToInstance(this);
    }

    public void onClickOutside()
    {
        shopButton.SetActive(false);
    }

    private void OnDestroy()
    {
        Ioc.Unbind<ShopButtonPoint>();
    }
}
