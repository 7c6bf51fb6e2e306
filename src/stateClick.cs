//When clicking it will perform the "state" animation; clicking while it plays switches to the "returnState" animation.
//The game object clicked on must have a collider attached to it.

using System;
using UnityEngine;

[Serializable]
public class stateClick : MonoBehaviour
{
    public String state = "";
    /// <summary>
    /// With the default "None" the early return below never fires; only an empty string blocks
    /// clicks while state plays.
    /// </summary>
    public String returnState = "None";
    public Boolean exactHit;
    public Boolean turnColliderOff;

    public virtual void OnMouseDown()
    {
        if (animation.IsPlaying(state) && returnState == "")
            return;

        // Acts only while the left mouse button is held.
        if (Input.GetMouseButton(0))
        {
            if (exactHit)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // Casts a ray from the main camera through the cursor against this object's
                // collider alone, up to 400 units.
                if ((GetComponent(typeof(Collider)) as Collider).collider.Raycast(ray, out hit, 400))
                {
                    // Indexing animation by a missing clip name gives null, so without a return
                    // clip this branch is skipped and a playing state is left alone.
                    if (animation.IsPlaying(state) && animation[returnState])
                    {
                        animation.Play(returnState);
                    }
                    else if (!animation.IsPlaying(state))
                    {
                        animation.Play(state);
                    }

                    // The collider sits on this object, so this shrinks the whole object to zero
                    // scale, which keeps it from being clicked again.
                    if (turnColliderOff)
                        (GetComponent(typeof(Collider)) as Collider).collider.transform.localScale = new Vector3(0, 0, 0);
                }
            }
            else
            {
                if (animation.IsPlaying(state) && animation[returnState])
                {
                    animation.Play(returnState);
                }
                else
                {
                    // Unlike the exact-hit path, this restarts state when it is playing and no
                    // return clip exists.
                    animation.Play(state);
                }

                if (turnColliderOff)
                    (GetComponent(typeof(Collider)) as Collider).collider.transform.localScale = new Vector3(0, 0, 0);
            }
        }
    }
}
