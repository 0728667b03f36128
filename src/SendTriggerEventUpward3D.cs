using UnityEngine;


public class SendTriggerEventUpward3D : MonoBehaviour
{
    /// <summary>
    /// Both trigger callbacks have empty bodies, so entering or leaving a trigger has no effect
    /// here.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
		
    }
  
	private void OnTriggerExit(Collider other)
    {
		
	}
}
