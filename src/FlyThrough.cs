 /*
  * Free-fly camera in which mouse axes add to yaw and pitch, and axis input moves along the facing
  * and right directions, scaled per frame rather than by elapsed time.
  */
 using UnityEngine;

 [System.Serializable]
 public class FlyThrough : MonoBehaviour {

	public float lookSpeed = 15.0f;
	public float moveSpeed = 15.0f;
	public float rotationX = 0.0f;
	public float rotationY = 0.0f;
 	
 	public virtual void  Update (){
 		rotationX += Input.GetAxis("Mouse X") * lookSpeed;
 		rotationY += Input.GetAxis("Mouse Y") * lookSpeed;
 		// Clamping pitch to ±90 degrees keeps the view from flipping past straight up or down.
 		rotationY = Mathf.Clamp(rotationY, -90.0f, 90.0f);
 		
 		transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
 		transform.localRotation = transform.localRotation * Quaternion.AngleAxis(rotationY, Vector3.left);
 		
 		transform.position += transform.forward * moveSpeed * Input.GetAxis("Vertical");
 		transform.position += transform.right * moveSpeed * Input.GetAxis("Horizontal");
 	}
 	
 	public virtual void  Main (){
 	}
 }
