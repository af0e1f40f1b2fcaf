/*
 * Abstract base that carries the loaded object, its parent transform, a URI element, the loader
 * and an action instance between Ready and Execute. Both methods return a decorator, so calls can
 * be chained.
 */
using UnityEngine;

public abstract class ILoadPrefabsDecorator
{
    /// <summary>
    /// アクションの継承用インスタンス.
    /// loadprefab内でのActionsOfLoadPrefabと共通しなければならない.
    /// </summary>
    public IActionsOfVALVORIA ActionClass;
    /// <summary>
    /// ロードしたオブジェクト.
    /// </summary>
    public GameObject newpref;
    /// <summary>
    /// ロードしたオブジェクトをアタッチするトランスフォーム.
    /// </summary>
    public Transform parent_transform;

    public UriElement element;

    public LoadPrefabs loadprefab;

    public abstract ILoadPrefabsDecorator Ready(Transform _parent_transform, UriElement _element);

    public abstract ILoadPrefabsDecorator Execute(GameObject newpref);

}
