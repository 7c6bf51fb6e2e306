using UnityEngine;

public class RenderFlicker : MonoBehaviour {

public float MinTime = .1f;
public float MaxTime = .25f;

public virtual void Flicker() {
    // Toggles the renderer and reschedules itself at a random interval, so the loop keeps running
    // until the object is disabled or destroyed.
    if (renderer.enabled)
        renderer.enabled = false;
    else
        renderer.enabled = true;
    //I call this function again, to create a loop
    Invoke("Flicker", Random.Range(MinTime , MaxTime));
}

public virtual void Start() {
    Flicker();
}


}
