/*
 * Lazily finds the field and touch-character cameras by scene path and caches them, looking again
 * whenever a cached camera is null or destroyed.
 */
using UnityEngine;

public class ObjectCamera : MonoBehaviour
{
	private static Camera _Fieldbox;
	private static Camera _TouchCharacter;
	
	public static Camera Fieldbox
	{
		get
		{
			if (_Fieldbox == null)
			{
				_Fieldbox = GameObject.Find("Fieldbox/Camerabox/cam:main").camera;
			}
			return _Fieldbox;
		}
	}

	public static Camera TouchCharacter
	{
		get
		{
			if (_TouchCharacter == null)
			{
				_TouchCharacter = GameObject.Find("UIStatusArea/Camera").camera;
			}
			return _TouchCharacter;
		}
	}

}
