/*
 * Each frame, moves this object to the target's world position and, when faceForward is set, turns
 * it to face the target's forward direction.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;
    public Boolean faceForward = false;

    private Transform thisTransform = null;

    public virtual void Start()
    {
        // Update reads this cached transform, so Start must run before the first Update.
        thisTransform = transform;
    }

    public virtual void Update()
    {
        thisTransform.position = targetTransform.position;

        if (faceForward == true)
            thisTransform.forward = targetTransform.forward;
    }
}
