/*
 * Reports a single loader type, LoadJsons_Particlesetting, as this collection's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LSUser_GetCard<T> : ILoadStreamUserCollection<T> {

	public override System.Type[] List() {
		return new System.Type[] {
			typeof(LoadJsons_Particlesetting),
		};
	}
}
