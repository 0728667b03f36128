using System.Collections;
using UnityEngine;

namespace _Project.Scripts.UI.Upgrade
{
    // Notification offering the upgrade (WatchVideo: by a rewarded video); it hides itself when
    // its timer runs out.
    public class UpgradeAd : MonoBehaviour
    {
        [SerializeField] private GameObject notification;
        [SerializeField] private float notificationTime = 10f;

        public bool WatchVideo = true;

        private Coroutine timer;

        public void ShowNotification()
        {
            // Each notification offers the video unless the caller turns it off afterwards.
            WatchVideo = true;
            notification.SetActive(true);
            StopTimer();
            timer = StartCoroutine(HideAfterTime());
        }

        public void StopTimer()
        {
            if (timer == null) return;
            StopCoroutine(timer);
            timer = null;
        }

        private IEnumerator HideAfterTime()
        {
            yield return new WaitForSeconds(notificationTime);
            timer = null;
            notification.SetActive(false);
        }
    }
}
