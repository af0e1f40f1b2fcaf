/*
 * Restarts every UITweener found in its subtree at Awake, each time the object is enabled, if
 * PlayWhenEnabled is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITweenPlayer : MonoBehaviour
{
    public bool PlayWhenEnabled = true;
    private List<UITweener> tweeners = new List<UITweener>();

    void Awake()
    {
        // Collected once, active objects only, so tweeners added or activated later are not
        // replayed.
        var childTweeners = GetComponentsInChildren<UITweener>();
        if(childTweeners != null)
        {
            tweeners.AddRange(childTweeners);
        }
    }

	// Use this for initialization
	void Start ()
	{
	
	}

    // Update is called once per frame
    void Update()
	{

	}

    void OnEnable()
    {
        if(PlayWhenEnabled)
        {
            tweeners.ForEach(obj => {
                obj.ResetToBeginning();
                obj.PlayForward();
            });
        }
    }
}
