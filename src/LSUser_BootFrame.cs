/*
 * Boot stream collection whose type list holds only LoadJsons_ApiEndPoint.
 */
using UnityEngine;

public class LSUser_BootFrame<T> : ILoadStreamUserCollection<T>
{
    public override System.Type[] List ()
    {
        return new System.Type[] { 
            typeof(LoadJsons_ApiEndPoint),
        };
    }
}
