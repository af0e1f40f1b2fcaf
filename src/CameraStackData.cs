using System;

/// <summary>One step of a camera stack: the object to look at (path) and the camera style to use.</summary>
[Serializable]
public class CameraStackData
{
	public string camera_target	{ get ; set ; }
	public string camera_style	{ get ; set ; }
}
