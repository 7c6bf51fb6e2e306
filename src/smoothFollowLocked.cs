using System;
using UnityEngine;


// This script is applied to menus which display a single ball.
// You will see that the camera moves from point a to point b, zooming in and out
[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow Locked")]
public class SmoothFollowLocked : MonoBehaviour
{
	private Transform target;
	private float distance=400.000f;
	private bool lookAtBall;
	private float yTarget=90.000f;
	private float yTargetTime=1.000f;
	private float yTargetVel;
	private float xTarget;
	private float xTargetTime=5.000f;
	private float xTargetVel;
	private Vector3 EndPoint;
	private Vector3 StopPoint;
	private float zVel;
	private float zDamp;
	private float fovTarget=30.000f;
	private float fovDefault=-1.000f;
	private float fovDamping=1.000f;
	private bool LockOn;
	private bool OnBall;
	private bool StopMovement=true;
	
	public virtual void Awake()
	{
		// Stored once so every reset and ease-out returns to the field of view the camera started
		// with.
		fovDefault = camera.fieldOfView;
	}
	
	public virtual void ResetPlayer()
	{
		LockOn=false;
		OnBall=false;
		target=null;
		zDamp=0;
		StopMovement=true;
		camera.fieldOfView=fovDefault;
	}
	
	public virtual bool IsLockedOn()
	{
		return LockOn;
	}
	
	public virtual void SetTarget(Transform tar)
	{
		LockOn = true;
		OnBall = false;
		StopMovement = false;
		target = tar;
		if(tar) xTarget=tar.position.x;

	}
	
	public virtual Transform GetTarget()
	{
		return target;
	}
	
	public virtual void StopCamMovement()
	{
		ResetPlayer();
	}

	
	public virtual void ResetFrame()
	{
		ResetPlayer();		
	}
	
	public virtual void ResetCameraSettings()
	{
		Debug.Log("ResetCameraSettings");
		StopMovement = true;
		ResetPlayer();
	}
	
	public virtual void StopFollow(bool EaseIn)
	{
		// Stops this camera from following a specific object and begins ease out
		if(!target) return;
		LockOn=false;
		StopPoint = transform.position;
		// The camera's displacement toward the target, scaled to a tenth, at the moment following
		// stops.
		EndPoint = (target.position - StopPoint)*.100f; 
		// Clamped to 0..900 so a fast ball cannot launch the ease-out at an extreme speed.
		zVel = Mathf.Clamp(camera.velocity.magnitude, 0, 900);
		zDamp = 0;
		// With EaseIn true the target is kept while LockOn is false, so LateUpdate still eases
		// out.
		if(!EaseIn)target=null;
	}
	
	public virtual void LateUpdate()
	{
		// This camera controller ease into position
		// When its locked on onto, a ball, it will ease towards to that ball and start easing out as it passes the ball
		// Until we are locked onto an object
		
		// We first check if we have a target
		if(StopMovement)return;
		if(!LockOn)
		{
			// If not, ease out using the previous velocity
			Vector3 easePos = transform.position;
			// Eases out by moving along negative z with the velocity left from following.
			easePos.z = transform.position.z - (zVel * Time.deltaTime);
			transform.position = easePos;
			zVel = Mathfx.Hermite(25, 1000, zVel * 0.950f);
			if(camera.fieldOfView!=fovDefault && fovDefault!=-1)camera.fieldOfView = Mathf.Lerp(camera.fieldOfView,fovDefault,fovDamping*2*Time.deltaTime);
			
		}else if(target)
		{
			// Following then eases out as it passes the object. Using the velocity before leaving the object.
			zVel = camera.velocity.magnitude;
			
			// When following the ball, keep the camera at a fixed distance behind it
			if(OnBall)
			{
				Vector3 ballPos = transform.position;
				ballPos.z = target.position.z+distance;
				transform.position = ballPos;

			}else if(!(transform.position.z < target.position.z+distance))
			{
				OnBall=true;
			
			}
			if(transform.position.y!=yTarget)
			{
				Vector3 yPos = transform.position;
				yPos.y = Mathf.SmoothDamp( transform.position.y,yTarget, ref yTargetVel, yTargetTime);
				transform.position = yPos;
			}
			if(transform.position.x!=0)
			{
				Vector3 xPos = transform.position;
				// The camera is drawn to x of 0 rather than the ball's x.
				xPos.x = Mathf.SmoothDamp( transform.position.x,0, ref xTargetVel, xTargetTime);
				transform.position = xPos;
			}
			// Also change the field of view and raise the camera a little higher.
			if(camera.fieldOfView!=fovTarget)camera.fieldOfView = Mathf.Lerp(camera.fieldOfView,fovTarget,fovDamping*Time.deltaTime);
			if(lookAtBall)transform.LookAt(target);
			
		}
	}
	
}
