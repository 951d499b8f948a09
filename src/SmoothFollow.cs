/*
 * A camera follower that, on each LateUpdate, eases its yaw and height toward the target's. It
 * then sits distance units behind the target along that yaw and looks at it.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	[AddComponentMenu("Camera-Control/Smooth Follow")]
	void  LateUpdate ()
	{
		// Early out if we don't have a target
		if (!target)
			return;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// Damping × deltaTime is the lerp fraction per frame; heightDamping 2 at 60 fps closes
		// about 3% of the gap.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	
		// Horizontal placement is not eased; only yaw and height lag behind.
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
	
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
	
		transform.LookAt (target);
	}
}
