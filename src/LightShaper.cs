/*
 * Keeps this object at a fixed offset from its original parent after detaching from it. Each frame
 * it aims the object along the line from the nearest light in the LightGroup object to the parent.
 * Start caches the parent, computes the offset, unparents the object and collects every child of
 * the group as a light. LateUpdate then repositions the object, finds the nearest light and turns
 * to face a point beyond the parent on the side away from that light.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LightShaper : MonoBehaviour
{
    public string LightGroup;
    public GameObject[] Lights;

    private Transform DefTransform;

    private Vector3 Offset;

    private Transform Parent;

    private GameObject closestObject;

    private float closestDst;

    private int lightCount;

    public LightShaper()
    {
        LightGroup = "RealTimeLights";
    }

    public virtual void Start()
    {
        DefTransform = transform;
        Parent = transform.parent;
        // The offset is taken while still parented, scaling every axis by the parent's x scale
        // alone. For example, localPosition (0, 2, 0) with parent x scale 3 gives (0, 6, 0).
        Offset = new Vector3(transform.localPosition.x * Parent.transform.localScale.x,
                             transform.localPosition.y * Parent.transform.localScale.x,
                             transform.localPosition.z * Parent.transform.localScale.x);
        // After detaching, the object no longer follows its parent automatically, so LateUpdate
        // re-applies the offset by hand.
        transform.parent = null;

        GameObject Group = GameObject.Find(LightGroup);

        // The array is sized to the group's child count, and each child's GameObject fills one
        // slot in enumeration order.
        lightCount = Group.transform.childCount;
        Lights = new GameObject[lightCount];
        int count = 0;

        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Group.transform);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if(!(current is Transform))
            	current = RuntimeServices.Coerce(current, typeof(Transform));
            Transform childTransform = (Transform) current;
            UnityRuntimeServices.Update(enumerator, current);

            print(childTransform.gameObject);
            Lights[count] = childTransform.gameObject;
            count++;
        }

        if (lightCount > 0)
        {
            closestObject = Lights[0];
            closestDst = Vector3.Distance(closestObject.transform.position, Parent.transform.position);
        }

        // Calling LateUpdate once here places and orients the object before the first frame is
        // drawn.
        LateUpdate();
    }

    public virtual void LateUpdate()
    {
        // Once the parent is destroyed, this detached object destroys itself rather than being
        // left behind.
        if(Parent)
            transform.position = Parent.transform.position + Offset;
        else {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        if(lightCount==0) return;

        float newDst = 0;
        float DstToBeat = (float.PositiveInfinity);

        for(int i = 0; i < lightCount; i++)
        {
            newDst = Vector3.Distance(Lights[i].transform.position, Parent.transform.position);
            // Only a strictly shorter distance replaces the current best, so on a tie the earlier
            // light in the array wins.
            if(!(newDst >= DstToBeat)) {
                DstToBeat = newDst;
                closestObject = Lights[i];
                closestDst = DstToBeat;
            }
        }

        Vector3 direction = Parent.transform.position - closestObject.transform.position;
        // The look target is the parent's position plus half of the light-to-parent vector, so the
        // object faces away from the light.
        transform.LookAt(Parent.transform.position + direction*0.5f);
    }
}
