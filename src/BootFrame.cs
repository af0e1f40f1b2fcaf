/*
 * Boot location that lazily builds an LSUser_BootFrame collection bound to its own GameObject and
 * hands it to the base class as its stream collection. Start sets OutSideFrameControll.FrameEnable
 * to false and OnDestroy sets it back to true, so the outside frame is disabled while this frame
 * exists.
 */
using UnityEngine;

public class BootFrame : LocationDefault<BootFrame>
{
    private object _collection;
    public override void setMessageTable ()
    {
    }
    object collection
    {
        get
        {
            if (_collection == null) {
                _collection = new LSUser_BootFrame<BootFrame> () {
                    gameObject = this.gameObject
                };
            }
            return _collection;
        }
    }
    protected override ILoadStreamUserCollection<BootFrame> getLSUserCollectionClass ()
    {
        return collection as ILoadStreamUserCollection<BootFrame>;
    }

    void Start () {
        OutSideFrameControll.FrameEnable = false;
    }
    void OnDestroy () {
        OutSideFrameControll.FrameEnable = true;
    }
}
