/*
 * Data holders for an extra panel: source, event and state types, load target and item, object
 * factories and a reload test; the generic subclass adds a keyed collection getter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class extraPanel_container<Tdata> : extraPanel_container
{
    public Func<Dictionary<string, Tdata>> getCollection;

}
public class extraPanel_container
{
    public object from;
    public System.Type apevent;
    public System.Type state;

    public object loadtarget;
	public object loaditem = APEvent_Lobby_Dungeon.objectType.None;

	public string xml_node_string
	{
		get
		{
			return loaditem.ToString();
		}
	}

	public Func<GameObject> getPanelObject;
	public Func<GameObject> getItemObject;

	public GameObject list_root_object;
	public GameObject origin_item_object;

	/// <summary>
	/// By default a reload is always requested, whatever behaviour is passed.
	/// </summary>
	public Func<MonoBehaviour, bool> toReLoad = (MonoBehaviour last) => true;
}
