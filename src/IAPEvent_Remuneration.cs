/*
 * Base class for reward and achievement UI. Objects register through SetTarget_Remuneration into a
 * static map keyed by objectType, and each subclass sets up the registered object in swiching.
 * Subclasses can override getType to map registration names differently. getListObject reads the
 * map, and Event_Select_Prev delegates to the dungeon screen's back handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class IAPEvent_Remuneration : IAPEvent_Lobby_Dungeon {
	public enum objectType
	{
		Remuneration,
		Remuneration_Item,
		Remuneration_Window,
		Remuneration_Achivement,
		label_title,
		achievement_bronze,
		achievement_silver,
		achievement_gold,
		Treasure_Item,
		Treasure_Window,
		achievement_icon,
		achievement_label,
		achievement_label_remuneration,
		achievement_state_icon,
		item_title,
		item_gold,
		item_silver,
		item_bronze,
	}

    /// <summary>
    /// Static and shared by every subclass, so each type holds one object across all of them; a
    /// later registration replaces an earlier one.
    /// </summary>
    private static Dictionary<IAPEvent_Remuneration.objectType, GameObject> listObject = new Dictionary<IAPEvent_Remuneration.objectType, GameObject>();

    private void SetTarget_Remuneration(VALVORIASendMessageTelegram args)
    {
        GameObject gameObject = args.gameObject;
        string[] array = args.Parameter.Split(new char[]
		{
		    ','
		});
        // The Parameter has the form "type[,active]". The raw type name, not the parsed enum, is
        // what swiching receives.
        IAPEvent_Remuneration.listObject[this.getType(array[0])] = args.gameObject;
        if (array.Length > 1)
        {
            args.gameObject.SetActive(bool.Parse(array[1]));
        }
        this.swiching(gameObject, array[0]);
    }

    public static GameObject getListObject(IAPEvent_Remuneration.objectType type)
    {
        if (IAPEvent_Remuneration.listObject.ContainsKey(type))
        {
            return IAPEvent_Remuneration.listObject[type];
        }
        return null;
    }

    public static GameObject getListObject(string typename)
    {
        IAPEvent_Remuneration.objectType type = (IAPEvent_Remuneration.objectType)Enum.Parse(typeof(IAPEvent_Remuneration.objectType), typename);
        return IAPEvent_Remuneration.getListObject(type);
    }

    protected virtual IAPEvent_Remuneration.objectType getType(string str)
    {
        return MyRefretion.parseEnum<IAPEvent_Remuneration.objectType>(str);
    }

    /// <summary>
    /// Returns "" for null and the same string otherwise.
    /// </summary>
    protected static string Parameter(string _inparam)
    {
        if (_inparam == null)
        {
            _inparam = string.Empty;
        }
        return _inparam.ToString();
    }

    private void Event_Select_Prev()
    {
        APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
    }

    protected abstract void swiching(GameObject target, string typename);
}
