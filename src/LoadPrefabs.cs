/*
 * Builds a tree of prefab loaders: each LoadPrefabs registers its GameObject in the owning
 * ILocationEntity's ProgressList, loads its settings in Start, and then runs Execute over a copy
 * of its elements. Child and include loaders are new GameObjects placed under a result object, and
 * they inherit the limiter, location component and custom configuration. Completion is judged by
 * counting finished LoadResult entries against the element count, and a queued check removes and
 * destroys the loader once that holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;
public partial class LoadPrefabs : LoadBase
{
  public string basedirectory;
  public string decorator;
  public string assetbundle;
  public XmlElement childnode;
  public string include_parameter;
  public XmlDocument custom_configure;
  public LoadPrefabs parent;
  public ILocationEntity location_component;
  /// <summary>
  /// One entry per loaded item; isProgressFinish counts the entries whose finished flag is set, and
  /// nowexecuteVALVORIA reads their gameObject.
  /// </summary>
  private Dictionary<object, LoadResultFormat> LoadResult = new Dictionary<object, LoadResultFormat>();

  /// <summary>
  /// By default the limiter reports false for every loader.
  /// </summary>
  private Func<LoadPrefabs, bool> customlimiter = (_c) =>
  {
    return false;
  };
  private static object hundler = new object();

  private class LoadResultFormat
  {
    public GameObject gameObject;
    public bool finished;
  }

  public bool isProgressFinish
  {
    get
    {
      // With 3 elements and 2 finished results this is false; it turns true at 3 finished, and is
      // true at once when elements is null.
      return elements == null || elements.values.Count <= LoadResult.Where(c => c.Value.finished).Count();
    }
  }

  public LoadPrefabs setCustomLimier(Func<LoadPrefabs, bool> func)
  {
    // These setters return this so calls can be chained on a new loader.
    customlimiter = func;
    return this;
  }
  public LoadPrefabs setChildnodeFromIndex(string index)
  {
    UriPrefabs.setChildnodeFromIndex(this, index);
    return this;
  }
  public LoadPrefabs setCustomConfigure(string filename)
  {
    custom_configure = FactoryUriList.get(filename);
    return this;
  }
  protected override void LoaderAwake()
  {
    // The cast makes Unity's overloaded null check apply, so a destroyed component counts as
    // missing and is looked up again on the root transform.
    if ((UnityEngine.Object)location_component == null)
    {
      location_component = LoadUri.getRootTransform(transform).GetComponent(typeof(ILocationEntity)) as ILocationEntity;
    }
    if ((UnityEngine.Object)location_component == null)
    {
      // Without a location component there is no progress list to report to, so the loader removes
      // itself.
      Destroy(gameObject);
      return;
    }
    location_component.ProgressList.Add(gameObject);
  }
  protected override void LoaderStart()
  {
    UriPrefabs.loadSetting(this, parent);
  }
  protected override IEnumerator ImplementLoad()
  {
    if (elements == null)
    {
      location_component.ProgressList.Remove(gameObject);
      Destroy(gameObject);
      yield break;
    }

    // ToArray snapshots the element values before Execute starts.
    StartCoroutine(Execute(elements.values.Values.ToArray()));
  }

  private LoadPrefabs executeInclude(UriElement element, GameObject result, LoadPrefabs _include)
  {
    var incluseobj = new GameObject(":include");
    incluseobj.transform.parent = result.transform;
    // Unity runs Awake inside AddComponent on an active object, so LoaderAwake looks up the root
    // location component before the assignments below overwrite it; Start comes later, after these
    // fields are set.
    var incl = incluseobj.AddComponent<LoadPrefabs>();
    incl.childnode = _include.childnode;
    // Unlike a child, an include takes its parent and childnode from _include rather than from
    // this loader.
    incl.parent = _include;
    incl.include_parameter = element.include_parameter;
    incl.customlimiter = customlimiter;
    incl.location_component = location_component;
    incl.custom_configure = custom_configure;
    return incl;
  }

  private LoadPrefabs executeChildcontent(UriElement element, GameObject result, XmlElement childcontent)
  {
    var prefabobj = new GameObject(":child");
    prefabobj.transform.parent = result.transform;
    var loadprefab = prefabobj.AddComponent<LoadPrefabs>();
    loadprefab.childnode = childcontent;
    loadprefab.parent = this;
    loadprefab.include_parameter = element.include_parameter;
    loadprefab.customlimiter = customlimiter;
    loadprefab.location_component = location_component;
    loadprefab.custom_configure = custom_configure;
    return loadprefab;
  }

  public static bool isAssetBundlePreload(UriElement element)
  {
    return element.name == "preload" && element.resource == "dummy";
  }
  public static bool isInstiate(UriElement element)
  {
    // Anything other than the exact string "false", null included, means instantiate.
    return element.instantiate != "false";
  }
  public static bool isSequence(UriElement element)
  {
    return element.seq != null;
  }


  private void startQue_LoadPrefabRoot()
  {

    var key = this.GetHashCode().ToString();
    Func<bool> func = () => isProgressFinish;
    Action action = () =>
    {
      // Unity's null check skips the cleanup when the loader was already destroyed before the
      // queue fired.
      if (this != null && gameObject != null)
      {
        location_component.ProgressList.Remove(gameObject);
        Destroy(gameObject);
      }
    };
    QueboxCollection.createQueboxAndAddQue(key,func,action);
  }

  private ILoadPrefabsDecorator getLPDecorate(string current_decorat_name)
  {
    // The decorator is chosen from the argument first, then this.decorator, then VALVORIADefault's type
    // name.
    return MyRefretion.createInstance<ILoadPrefabsDecorator>(current_decorat_name ?? this.decorator ?? typeof(VALVORIADefault).ToString(), null);
  }
  private ILoadPrefabsDecorator nowexecuteVALVORIA(ILoadPrefabsDecorator valvoria, object item)
  {
    // Returns null when the item has no load result, otherwise the decorator's Execute result for
    // the stored object.
    if (LoadResult.ContainsKey(item))
    {
      return valvoria.Execute(LoadResult[item].gameObject);
    }
    return null;
  }
}
