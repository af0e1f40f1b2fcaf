/*
 * Location with no auto component name and an empty message table.
 */
using UnityEngine;

public class AssetBundleWaiting : LocationDefault<AssetBundleWaiting>
{
    public override string AutoComponentName(){
        return null;
    }
    public override void setMessageTable(){
    }
}
