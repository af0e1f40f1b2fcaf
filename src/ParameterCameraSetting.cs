/*
 * Applies a telegram's Parameter as this camera's orthographic size, parsed with invariant culture
 * so that "2.5" reads the same in any locale.
 */
using UnityEngine;

[System.Serializable]
public class ParameterCameraSetting : MonoBehaviour
{
	public VALVORIASendMessageTelegram telegram;

	public void Attach(VALVORIASendMessageTelegram args)
	{
		telegram = args;
		Camera camera = gameObject.GetComponent<Camera>();

		if (args.Parameter != null)
		{
			camera.orthographicSize = float.Parse(args.Parameter, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
