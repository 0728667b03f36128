/*
 * Rotates each configured part every frame about its own axis, optionally scaled by a
 * NavMeshAgent's current speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class Spinner : MonoBehaviour
{
    [SerializeField] private Spin[] spins;
    [SerializeField] private NavMeshAgent agent;
    [SerializeField] private bool isVelocity;

    #region Base Methods
    private void Update()
    {
        for (var i = 0; i < spins.Length; i++)
        {
            // With isVelocity on and an agent set, a speed of 90 at velocity magnitude 2 turns 180
            // degrees per second, and a stopped agent stops the spin.
            var speed = agent == null || !isVelocity ? 
                spins[i].speed : 
                spins[i].speed * agent.velocity.magnitude;

            spins[i].part.Rotate(spins[i].up * (speed * Time.deltaTime));
        }
    }
    #endregion
}
