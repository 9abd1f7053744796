/*
 * Sets this camera's field of view, position and rotation to a blend of two other cameras at a
 * given fraction: lerped values and slerped rotation. E.g. 0.5 puts it halfway between them.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraBlender : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	void DoBlend(Camera cameraFrom, Camera cameraTo, float percentage)
	{
		camera.fieldOfView = Mathf.Lerp( cameraFrom.fieldOfView, cameraTo.fieldOfView, percentage );
		camera.transform.position = Vector3.Lerp( cameraFrom.transform.position, cameraTo.transform.position, percentage );
		camera.transform.rotation = Quaternion.Slerp( cameraFrom.transform.rotation, cameraTo.transform.rotation, percentage );
	}
}
