/*
 * Lets a parent receive trigger enter and exit events passed on by a child collider.
 */
using UnityEngine;

public interface ITrigger3dChild
{
    void OnTriggerEnterFromChild(Collider other);
    void OnTriggerExitFromChild(Collider other);
}
