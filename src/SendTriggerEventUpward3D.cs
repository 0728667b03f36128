using UnityEngine;


public class SendTriggerEventUpward3D : MonoBehaviour
{
    // Hands the child's trigger enter and exit to the parent's OnTriggerEnterFromChild/Exit.
    private void OnTriggerEnter(Collider other)
    {
		transform.parent.SendMessage("OnTriggerEnterFromChild", other, SendMessageOptions.DontRequireReceiver);
    }
  
	private void OnTriggerExit(Collider other)
    {
		transform.parent.SendMessage("OnTriggerExitFromChild", other, SendMessageOptions.DontRequireReceiver);
	}
}
