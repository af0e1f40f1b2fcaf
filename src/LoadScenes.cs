/*
 * Loads scenes additively: LoaderStart hands this loader to UriScenes.loadSetting, and
 * ImplementLoad starts an asynchronous additive load for each element's name, yielding after each
 * request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadScenes : LoadBase
{
    protected override void LoaderAwake(){
    }

    protected override void LoaderStart(){
        UriScenes.loadSetting(this);
    }

    protected override IEnumerator ImplementLoad(){

        if (this.elements == null) yield break;

        foreach (KeyValuePair<int, UriElement> element in elements.values)
        {
            LoadAdditive(element.Value.name);
            // The async operation is discarded, so the yield only spaces out the requests; scene
            // completion is not awaited here.
            yield return true;
        }
    }

    public static void Load( string name ){
        Application.LoadLevelAsync(name);
    }

    public static void LoadAdditive(string name)
    {
        Application.LoadLevelAdditiveAsync(name);
    }
}
