using _Project.Scripts.GamePlay.Services;
using UnityEngine;

namespace _Project.Scripts.UI.Guide
{
    public class JoyStickUIController : MonoBehaviour
    {
        [SerializeField] private GameObject joystick;

        private void Awake()
        {
            Ioc.BindToInstance(this);
        }

        // Hides the stick, so it gives no input and the player stands idle until SetActive(true).
        public void SetIdle()
        {
            joystick.SetActive(false);
        }

        public void SetActive(bool a)
        {
            joystick.SetActive(a);
        }

        private void OnDestroy()
        {
            Ioc.Unbind<JoyStickUIController>();
        }
    }
}
