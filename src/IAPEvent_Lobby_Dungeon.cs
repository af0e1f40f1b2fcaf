/*
 * Holds the current dungeon setting and on Awake adds an APEvent_Lobby_Dungeon unless one is
 * already attached.
 */
using UnityEngine;

public class IAPEvent_Lobby_Dungeon : AttachPrefabEvent_Base
{
    public ISetting currentdata;



    void Awake()
    {
        if (this.gameObject.GetComponent<APEvent_Lobby_Dungeon>() == null)
        {
            this.gameObject.AddComponent<APEvent_Lobby_Dungeon>();
        }
    }
}
