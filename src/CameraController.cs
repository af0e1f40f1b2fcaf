/*
 * Keeps a single registry of camera entities keyed by their name and hands out the active one.
 * Entities register and unregister themselves through Add and Remove, Get picks a current camera,
 * and AddSomeQueStack schedules a chain of Activate calls. Each queued call runs on whichever
 * camera Get returns at the moment it fires.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class CameraController : Singleton<CameraController>
{
	public Dictionary<object, ICameraEntity> entitys = new Dictionary<object, ICameraEntity>();
	
	public object current_camera{ get; set; }

    public static ICameraEntity Get()
    {
		// With no current key chosen, the first entry the dictionary enumerates becomes current;
		// with an empty registry it stays null.
		if(Singleton<CameraController>.GetInstance().current_camera == null){
			foreach(var pair in Singleton<CameraController>.GetInstance().entitys){
				Singleton<CameraController>.GetInstance().current_camera = pair.Key;
				break;
			}
		}

		return Get(Singleton<CameraController>.GetInstance().current_camera);
    }

    public static ICameraEntity Get(object key)
    {
		return
			Singleton<CameraController>.GetInstance().entitys.ContainsKey(key) ?
			Singleton<CameraController>.GetInstance().entitys[key] : null;
    }

    public static void Add(ICameraEntity c)
    {
		// Dictionary.Add throws if an entity with the same name is already registered.
		Singleton<CameraController>.GetInstance().entitys.Add(c.name, c);
    }

    public static void Remove(ICameraEntity c)
    {
		Singleton<CameraController>.GetInstance().entitys.Remove(c.name);
    }

	/// <summary>
	/// カメラ演出を積む
	/// </summary>
	/// <param name="settings">Settings.</param>
	public static float AddSomeQueStack(CameraStacksetting settings){
		
		float totaltime = 0;

		Action<GameObject,CameraSetting> addAction = (t,s)=>{

			// Times accumulate, so each step fires after all earlier moves: move times 1 and 2
			// queue actions at 1 and 3 and return 3.
			totaltime += (float)s.camera_move_time;

			QueboxCollection.createAndAddQue( ()=>{
				CameraController.Get().
				Activate(t, s);
			}, totaltime);
		};

		foreach(CameraStackData data in settings.data){
			addAction(GameObject.Find(data.camera_target), ISettingGetter<LitJson.JsonData, CameraSetting>.table(data.camera_style));
		}
		
		return totaltime;
	}
}
