/*
 * Loads prefabs from Resources and instantiates them, with every Create overload ending in the
 * four-argument Create. That Create instantiates the original and passes the copy to the
 * five-argument Initialize. Initialize renames the copy, sets its active state and reparents it.
 * It then copies the local transform, layer and tag from the original, or, with no original, sets
 * scale to one and position to zero. Load wraps Resources.Load, logs an error when the asset is
 * missing or an exception occurs, and returns null in both cases.
 */
using UnityEngine;
using System;

// プレハブインスタンス生成のユーティリティクラス
public class FactoryPrefab
{
    public static GameObject Create(string path)
    {
        // The cast selects the GameObject-parent overload, so a null parent is passed on and the
        // instance stays at the scene root.
        return Create(Load<GameObject>(path), (GameObject)null);
    }
    public static GameObject Create(string path, GameObject parent)
    {
        return Create(Load<GameObject>(path), parent);
    }

    public static GameObject Create(string path, GameObject parent, string name, bool awake)
    {
        return Create(Load<GameObject>(path), FactoryPrefab.getTransform(parent), name, awake);
    }

    public static GameObject Create(GameObject original)
    {
        // The parent is the original's own parent, so the copy becomes its sibling; passing
        // original.name replaces the "(Clone)" suffix that Instantiate adds.
        return Create(original, getParentTransform(original), original.name, true);
    }

    public static GameObject Create(GameObject original, string name)
    {
        return Create(original, getParentTransform(original), name, true);
    }

    public static GameObject Create(GameObject original, GameObject parent)
    {
        return Create(original, FactoryPrefab.getTransform(parent), original.name, true);
    }

    public static GameObject Create(GameObject original, Transform parent, string name, bool awake)
    {
        // The original is passed along so that Initialize can copy its local transform, layer and
        // tag once the copy is reparented.
        return Initialize(UnityEngine.Object.Instantiate(original) as GameObject, original, parent, name, awake);
    }

    public static GameObject Initialize(GameObject go, GameObject parent)
    {
        // With no original, the object gets scale one and position zero under the given parent,
        // keeps its current name (the name is null) and is activated.
        return Initialize(go, null, getTransform(parent));
    }

    public static GameObject Initialize(GameObject go, GameObject original, Transform parent)
    {
        return Initialize(go, original, parent, null, true);
    }

    // Prefabをコピーして、コピー元と同じ親をもつ
    public static GameObject Initialize(GameObject go, GameObject original, Transform parent, string name, bool awake)
    {
        if (name != null)
        {
            go.name = name;
        }

        // The active state is applied before reparenting, so a copy created with awake false never
        // runs active under its new parent.
        go.SetActive(awake);

        // オブジェクトの親の変更
        if(parent != null) {
            // Assigning transform.parent keeps the world pose, so the local values written below
            // overwrite whatever this assignment produced.
            go.transform.parent = parent;
        }

        // 各パラメータの継承
        if(original != null){
            // These are written after reparenting, so the values are relative to the new parent:
            // an original at localPosition (1,0,0) lands at (1,0,0) under the new parent.
            go.transform.localScale    = original.transform.localScale;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.layer                = original.layer;
            go.tag                  = original.tag;
        } else {
            // Rotation is left as instantiated in this branch; only scale and position are reset.
            go.transform.localScale    = UnityEngine.Vector3.one;
            go.transform.localPosition = UnityEngine.Vector3.zero;
        }
        return go;
    }

    private static Transform getTransform(GameObject original)
    {
        return original != null ? original.transform : null;
    }

    private static Transform getParentTransform(GameObject original)
    {
        return original != null && original.transform.parent != null? original.transform.parent : null;
    }

    public static T Load<T>(string filename) where T: 	UnityEngine.Object
    {
        try
        {
            // The "as T" cast also yields null when the asset exists but is not a T, and that case
            // is logged the same way as a missing file.
            var obj = UnityEngine.Resources.Load(filename) as T;

            if(obj == null) {
                Debug.LogError( "! missing file  ...name: " + filename );
            }

            return obj;
        }
        catch (Exception e)
        {
            // The exception is written to the console and a Unity error is logged; default(T) is
            // null for the Object types allowed here.
            Console.WriteLine("{0} Exception caught.", e);
            Debug.LogError( "! missing file  ...name: " + filename );
            return default(T);
        }
    }
}
