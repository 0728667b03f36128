/*
 * Holds a character's ragdoll bodies kinematic under animator control until ApplyForce switches
 * them to physics and throws each body along a direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ragdoll : MonoBehaviour
{
    [SerializeField] private Transform root;

    private List<Rigidbody> bodies;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        bodies = new List<Rigidbody>();

        // Only the direct children of root are scanned, not deeper descendants, and children
        // without a Rigidbody are skipped.
        foreach (Transform tr in root)
        {
            var rb = tr.GetComponent<Rigidbody>();
            if (rb == null)
            {
                continue;
            }
            rb.isKinematic = true;
            bodies.Add(rb);
        }
    }

    private void EnableRagdoll()
    {
        animator.enabled = false;

        foreach (var body in bodies)
        {
            body.isKinematic = false;
        }
    }

    #region Base Implementation
    public void ApplyForce(Vector3 dir)
    {
        EnableRagdoll();
        
        foreach (var body in bodies)
        {
            // Only the x part of dir is randomized, scaled by a value from -0.5 to 0.5, while y
            // and z pass through unchanged. For dir (4, 2, 0) and a draw of 0.25, scaledDir is (1,
            // 2, 0).
            var rndScale = new Vector3(Random.Range(-.5f, .5f), 1f, 1f);
            var scaledDir = Vector3.Scale(rndScale, dir);

            // Objects on layers 9, 10 and 11 get an extra impulse of 1–2, 4–8 or 20–30 times
            // scaledDir. Every body also gets a further 0–3 times scaledDir, so other layers
            // receive only that.
            if (gameObject.layer == 9)
            {
                body.AddForce(scaledDir * Random.Range(1f, 2f), ForceMode.Impulse);
            }
            else if (gameObject.layer == 10)
            {
                body.AddForce(scaledDir * Random.Range(4f, 8f), ForceMode.Impulse);
            }
            else if (gameObject.layer == 11)
            {
                body.AddForce(scaledDir * Random.Range(20f, 30f), ForceMode.Impulse);
            }

            body.AddForce(scaledDir * Random.Range(0f, 3f), ForceMode.Impulse);
        }
    }
    #endregion
}
