/*
 * Blinks the child object named "model" by writing an "_AddColor" shader property through one
 * reused MaterialPropertyBlock. StartAnmBlink stops running coroutines and, if the object is
 * active, starts AnmBlink, which fades between black and the given color or holds the color
 * steadily. StopAnm stops the coroutine and writes black back.
 */
using UnityEngine;
using System.Collections;

public class CharacterColorAnm : MonoBehaviour
{
	//==============================================
	// Memeber Variables
	//==============================================
	bool mIsFlashing = true;
	MaterialPropertyBlock propBlock = new MaterialPropertyBlock();
	
	/// <summary>
	/// Seconds taken by one fade, in either direction.
	/// </summary>
	static readonly float BlinkTime = 0.5f;
	/// <summary>
	/// Pause in seconds after each fade before the next one starts.
	/// </summary>
	static readonly float BlinkWait = 0.5f;


	//==============================================
	// Event Function
	//==============================================
    void Start()
    {
	
	}

    void Update()
    {
    
	}
    //==============================================
    // Function
    //==============================================
	public void StartAnmBlink(Color color, bool isFlashing = true)
	{
		StopAllCoroutines();
		// Only an active object can start a coroutine.
		if (gameObject.activeSelf)
		{
			// AnmBlink reads this on each loop pass.
			mIsFlashing = isFlashing;
			StartCoroutine("AnmBlink", color);
		}
	}
	
	public void StopAnm()
	{
		StopAllCoroutines();
		
		Transform trans = transform.gameObject.transform.FindChild("model");
		if(trans == null)
		{
			return;
		}
		
		GameObject model = trans.gameObject;
		if (model.GetComponent<Renderer>() == null)
		{
			return;
		}
		
		propBlock.Clear();
		propBlock.AddColor("_AddColor", Color.black);
		model.GetComponent<Renderer>().SetPropertyBlock(propBlock);
	}


	private IEnumerator AnmBlink(Color color)
	{
		Transform trans = transform.gameObject.transform.FindChild("model");
		if(trans == null)
		{
			yield break;
		}
		
		GameObject model = trans.gameObject;
		if (model.GetComponent<Renderer>() == null)
		{
			yield break;
		}
		
		AppCharacter chr = transform.gameObject.GetComponent<AppCharacter>();
		Debug.Log("AnmBlink : Chr {0}",chr);
		
		bool isTgt = false;
		while (true)
		{
			if (mIsFlashing)
			{
				Color srcColor;
				Color destColor;
				
				if (isTgt == false)
				{
					srcColor = Color.black;
					destColor = color;
				}
				else
				{
					srcColor = color;
					destColor = Color.black;
				}
				
				float blinkCount = 0.0f;
				while(BlinkTime > blinkCount)
				{
					// Uses the character's own DeltaTime when an AppCharacter is present. The
					// clamp makes the last step end exactly on destColor: at 0.45 with a step of
					// 0.1 the count becomes 0.5, so the lerp factor is 1.
					blinkCount = Mathf.Min(blinkCount + (chr ? chr.DeltaTime : Time.deltaTime), BlinkTime);
					Color lerpColor = Color.Lerp(srcColor, destColor, blinkCount / BlinkTime);
					
					propBlock.Clear();
					propBlock.AddColor("_AddColor", lerpColor);
					model.GetComponent<Renderer>().SetPropertyBlock(propBlock);
					
					yield return new WaitForEndOfFrame();
				}

				// Flips direction so the next fade runs back the other way.
				isTgt = (isTgt == true) ? false : true;
				yield return new WaitForSeconds(BlinkWait);
			}
			else
			{
				// Steady mode writes the full color again every frame.
				propBlock.AddColor("_AddColor", color);
				model.GetComponent<Renderer>().SetPropertyBlock(propBlock);
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
