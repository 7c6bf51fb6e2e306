/*
 * Keeps this object's scale copied from the Parent object's local scale on each allowed axis.
 * Start detaches the object from its hierarchy and copies once; LateUpdate repeats the copy every
 * frame while AlwaysUpdate is set, and destroys this object once Parent is gone if
 * DestroyOnUnparent is set.
 */
using System;
using UnityEngine;

// This script allows a floor or wall object to match the
// scale of an object

[Serializable]
public class ScaleMatch : MonoBehaviour
{
    private Transform DefTransform;
	
	public GameObject Parent;
    public bool AlwaysUpdate=true;
    public bool AllowX=true;
    public bool AllowY=true;
    public bool AllowZ=true;
    public bool DestroyOnUnparent=true;
    
    public virtual void Start(){
     	Init();   
    }
    
    /// <summary>
    /// Each enabled axis is copied on its own, so a disabled axis keeps its value: with AllowY
    /// false, parent scale (2,3,4) applied to (1,1,1) gives (2,1,4).
    /// </summary>
    public virtual void UpdatePos(){
    	if(!Parent) return;
    	if(AllowX)
    	{
    		Vector3 scale = transform.localScale;
    		scale.x = Parent.transform.localScale.x;
    		transform.localScale = scale;
    	}
        if(AllowY)
        {
        	Vector3 scale = transform.localScale;
        	scale.y = Parent.transform.localScale.y;
        	transform.localScale = scale;
        }
        if(AllowZ)
        {
        	Vector3 scale = transform.localScale;
        	scale.z = Parent.transform.localScale.z;
        	transform.localScale = scale;
        }
    }
    
    public virtual void Init(){
        if(Parent)
        {
        	DefTransform = transform;
        	// Once detached, this object's local scale is also its world scale.
        	transform.parent = null;
        	UpdatePos();
        }
    }
    
    public virtual void LateUpdate(){
    	if(AlwaysUpdate)
        {	
            UpdatePos();
            if(!Parent && DestroyOnUnparent)Destroy(this.gameObject);
        }
    }
}
