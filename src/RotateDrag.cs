/*
 * Spins this object when the user drags across it, as seen through the GUI_Camera, and lets it
 * coast to a stop afterwards. A press only starts a drag if a ray from the mouse hits the object's
 * collider within 500 units. While dragging, Speed is the mouse movement since the last frame and
 * AvgSpeed is a smoothed copy of it. On release, or when the pointer leaves the collider, Speed
 * takes AvgSpeed and then decays toward zero each frame.
 */
using UnityEngine;

public class RotateDrag : MonoBehaviour {
    public Vector3 Speed;
	public Vector3 AvgSpeed;
	public float lerpSpeed = 1;
	public Vector3 rotationSpeed = new Vector3(1,1,0);
	private float xDeg;
	private float yDeg;
	
	private Quaternion fromRotation;
	private Quaternion toRotation;
	
	bool MouseDrag = false;
	
	Ray mouseClickRay;
	RaycastHit mouseHit;
	
	Vector2 lastMousePosition;
	
	Camera Cam;
	
	public virtual void Start(){
		
		Cam = (Camera) GameObject.Find("GUI_Camera").GetComponent("Camera");	
	}
	
	
	public virtual void StopSpeed(){
		Speed.x = 0;
		Speed.y = 0;
		Speed.z = 0;
		
		AvgSpeed.x = 0;
		AvgSpeed.y = 0;
		AvgSpeed.z = 0;
		
	}
	
	 public virtual void Update () {
		if(!Cam)
			return;
		
		
		float tmpTime = 0.0f;
		
     if (Input.GetMouseButton(0))
     {
         if(!MouseDrag){
		 	mouseClickRay = Cam.ScreenPointToRay(Input.mousePosition);
           if (collider.Raycast(mouseClickRay, out mouseHit, 500.0f))
           {
			MouseDrag = true;
			
		 	
           }else{
			 if(MouseDrag){
			 	Speed = AvgSpeed;
			 	MouseDrag = false;
			 }
			 tmpTime = Time.deltaTime * lerpSpeed;
		 	// With lerpSpeed 1 at 50 frames a second, each frame removes 2% of Speed.
		 	Speed = Vector3.Lerp(Speed , Vector3.zero, tmpTime);
		 }
		 }else if(MouseDrag){
			// Moving the mouse 10 pixels left gives Speed.x 10. That turns the object 10 ×
			// rotationSpeed.x degrees about the camera's up axis.
			Speed = new Vector3(lastMousePosition.x - Input.mousePosition.x , lastMousePosition.y - Input.mousePosition.y , 0f);
		 	AvgSpeed = Vector3.Lerp(AvgSpeed , Speed, Time.deltaTime*5f);
			
			 mouseClickRay = Cam.ScreenPointToRay(Input.mousePosition);
           if (collider.Raycast(mouseClickRay, out mouseHit, 500.0f))
           {
			MouseDrag = true;
		   }else{
			 if(MouseDrag){
			 	Speed = AvgSpeed;
			 	MouseDrag = false;
			 }
			 tmpTime = Time.deltaTime * lerpSpeed;
			 Speed = Vector3.Lerp(Speed , Vector3.zero, tmpTime);
		 }
		 }
     }else{
		 if(MouseDrag){
		 	Speed = AvgSpeed;
		 	MouseDrag = false;
		 }
		 tmpTime = Time.deltaTime * lerpSpeed;
		 Speed = Vector3.Lerp(Speed , Vector3.zero, tmpTime);
	 }
	 
	 	transform.Rotate(Cam.transform.up * Speed.x * rotationSpeed.x, Space.World);
    	// The y term is negated, so dragging the mouse upward tilts the object the opposite way
    	// about the camera's right axis.
    	transform.Rotate(Cam.transform.right * Speed.y * -rotationSpeed.y, Space.World);
		transform.Rotate(Cam.transform.forward * Speed.z * rotationSpeed.z, Space.World);
		lastMousePosition = Input.mousePosition;
	 }
}
