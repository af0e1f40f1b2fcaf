/*
 * Loads enemy prefabs in numbered steps under a temporary root object. setStepLoaderData counts
 * the steps found on this transform, and Start moves to step 1. Next, Prev and Reload rebuild the
 * root for the current step in a coroutine. In multi mode a telegram supplies the anchor name and
 * step count; in single mode the root hangs under this object and each load gets the enemy
 * limiter.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class StepLoaderData
{
    public int max;
    public int current;
    [SerializeField]
    public List<UriElements> elements = new List<UriElements>();

    public int object_count_total;
	public int entry_number;

    public int object_count(int waveNum)
    {
        // waveNum starts at 1, so wave 1 reads elements[0].
        return elements.ElementAt(waveNum-1).Count();
    }
}
public class StepLoaderController : MonoBehaviour {

    public static StepLoaderController instance;
    public static readonly string STEPLOADER_NAME = ".steploader";

    /// <summary>
    /// In multi mode, VALVORIAParameter.Parameter holds "anchorName,maxCount".
    /// </summary>
    string params_anchorname { get { return VALVORIAParameter.Parameter.Split(',')[0]; } }
    string params_max_count  { get { return VALVORIAParameter.Parameter.Split(',')[1]; } }

    /// <summary>
    /// The default limiter returns false for every loader.
    /// </summary>
    Func<LoadPrefabs, bool> enemy_limiter = (LoadPrefabs loader) => { return false; };

	[SerializeField]
    LoadPrefabs root_loader;

    [SerializeField]
    public StepLoaderData dataclass;

    GameObject Enemybox; // single mode

    [SerializeField]
    GameObject tmpRoot;

    #region don't touch VALVORIASendMessageTelegram.cs

    [SerializeField]
    VALVORIASendMessageTelegram VALVORIAParameter; // for multi-mode

    /// <summary>
    /// don't touch VALVORIASendMessageTelegram.cs
    /// </summary>
    /// <param name="args"></param>
    void Attach_WaveRoot(VALVORIASendMessageTelegram args)
    {
        VALVORIAParameter = args;
        Enemybox = args.gameObject;

        tmpRoot = new GameObject(params_anchorname);
        tmpRoot.transform.parent = Enemybox.transform;

        // For example, the parameter "root,4" gives the anchor name "root" and a max of 4; a
        // missing second field or a non-number throws.
        dataclass = new StepLoaderData { max = int.Parse(params_max_count) };
    }

    #endregion

	/// <summary>
	/// method before Start
	/// </summary>
	/// <param name="method"></param>
    public void setEnemyLimiter(Func<LoadPrefabs, bool> method)
    {
        enemy_limiter = method;

        // The limiter is also sent to children that already exist; single-mode loads made later
        // receive it in LoadCoroutine.
        BroadcastMessage("setCustomLimier", enemy_limiter, SendMessageOptions.DontRequireReceiver);
    }

    // entry
	public StepLoaderData setStepLoaderData(string keyname = "Enemys")
    {
		int next = 0;
		dataclass = new StepLoaderData ();
		while (true) {
			// Steps are probed as 1, 2, 3 and so on until getUriElements returns null, so with
			// three steps max ends at 3 and current stays 0 for Next to raise.
			var element = UriPrefabs.getUriElements (transform, ++next);
			if (element == null)
				break;

			dataclass.max = next;
			dataclass.elements.Add (element);

			dataclass.object_count_total += 
				element.values
				.Where (c => c.Value.Tag == keyname) // extract prefabs with the given tag only
				.Count ();
		}

		return dataclass;
	}

    void Awake()
    {
        instance = this;

        // If a telegram is already attached, this is multi mode, where Attach_WaveRoot creates the
        // root instead.
        if (VALVORIAParameter != null) {
            return; // don't create child object at awake time
        }

        Enemybox = gameObject;

        tmpRoot = new GameObject(STEPLOADER_NAME);
        tmpRoot.transform.parent = transform;
    }

    void Start()
    {
        if (dataclass == null) {
            setStepLoaderData("Enemys");
        }

        Next();
    }

    public void Prev()
    {
        if ( 0 <= dataclass.current-1 ) {
            dataclass.current--;
            Reload();
        } else {
            Debug.LogError("min step! {0}/{1}", dataclass.current, dataclass.max);
        }
    }
        
    public void Next()
    {
        // Here current rises to at most max; through Prev it can fall back to 0.
        if ( dataclass.max >= dataclass.current+1 ) {
            dataclass.current++;
			dataclass.entry_number = 0; // reset only "Next"
            Reload();
        } else {
            Debug.LogError("max step! {0}/{1}", dataclass.current, dataclass.max);
        }
    }

    public void Reload()
    {
        StartCoroutine(LoadCoroutine());
    }

    IEnumerator LoadCoroutine()
    {
        string root_anchor_name = tmpRoot.name;

        // The old root is renamed first so the new root can reuse its name. Destroy takes effect
        // at the end of the frame, so the new root is made only after one yield.
        tmpRoot.name = "_destroy";
        GameObject.Destroy(tmpRoot);
        yield return true; // destroy! (at next frame)

        tmpRoot = new GameObject(root_anchor_name);
        tmpRoot.transform.parent = Enemybox.transform;

        Debug.Log("Load step... {0}/{1} at gameObject.name: {2}", dataclass.current, dataclass.max, null);
        if (VALVORIAParameter != null) {

            // multi-mode
            LoaderAttatch.CreateAutoComponentObject(new GameObject(dataclass.current.ToString()) { transform = { parent = tmpRoot.transform } });
            yield break;

        } else {

            // single mode
            root_loader = LoaderAttatch.CreateAutoComponentObjectFromIndex(tmpRoot, dataclass.current.ToString());
            root_loader.setCustomLimier(enemy_limiter);

        }
    }
}
