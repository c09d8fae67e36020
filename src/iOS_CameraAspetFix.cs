/*
 * In Awake, this caps the frame rate at 60. It forces orthographic cameras to the X_ratio/Y_ratio
 * aspect, which is 0.75 by default. Perspective cameras get field of view 44 or 39 depending on
 * their aspect band.
 */
using UnityEngine;

public class iOS_CameraAspetFix : MonoBehaviour {
	
	public float X_ratio = 3;
	public float Y_ratio = 4;
	void Awake () {
		
		Application.targetFrameRate = 60;
		if(camera.isOrthoGraphic)
		{
		camera.aspect = X_ratio/Y_ratio;
		}
		//1024*768
		else if(  (camera.aspect > 1.3f  && camera.aspect < 1.4f)) {
			camera.fieldOfView = 44f;	
		}
	
		//1920*1200	1680*1050	1280*800
		else if(  (camera.aspect > 1.45f  && camera.aspect < 1.7f))
		{
			camera.fieldOfView = 39f;	
		}
		
	}
}
