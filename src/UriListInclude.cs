/*
 * Loads a named XML include config and applies it later. Each method queues a check that the
 * config is ready for the target's root object. The queued callback stores the node matching
 * contentId into result and then removes the config. Set reuses the given LoadPrefabs, while
 * LoadConfigure builds a new LoadPrefabs component on an auto-created object.
 */
using System;
using System.Xml.XPath;
using UnityEngine;

public class UriListInclude : UriPrefabs
{
	public LoadPrefabs result;

	public UriListInclude Set(LoadPrefabs target, string includename ,string contentId)
	{
		ILoadXmlUser xmlloader = LoaderAttatch.setConfig<LoadXmls_PrefabPartssetting>( includename ).Load( includename );

		// The key combines target hash, include name, content id and current time; identical calls
		// in the same frame get the same key, while calls at other times get distinct ones.
		string key = string.Format( "{0}/{1}/{2}/{3}" ,target.GetHashCode() , includename ,contentId ,Time.time);
		Func< bool > action = ()=>
		{
			return LoaderAttatch.checkConfigReady<GameObject>( LoadUri.getRootTransform(target.transform).gameObject );
		};
		Action callback = ()=>
		{
			result = target;

			result. childnode = UriPrefabs._setOnMnual( LoaderAttatch.getConfigData( includename ) ,contentId);

			LoaderAttatch.RemoveConfig( includename );
		};
		QueboxCollection.createQueboxAndAddQue( key ,action ,callback );


		// Returns at once, so result stays unset until the queued callback has run.
		return this;
	}
	public UriListInclude LoadConfigure(GameObject target, string includename ,string contentId)
	{
		ILoadXmlUser xmlloader = LoaderAttatch.setConfig<LoadXmls_PrefabPartssetting>( includename ).Load( includename );

		string key = string.Format( "{0}/{1}/{2}/{3}" ,target.GetHashCode() , includename ,contentId ,Time.time);
		Func< bool > action = ()=>
		{
			return LoaderAttatch.checkConfigReady<GameObject>( LoadUri.getRootTransform(target.transform).gameObject );
		};
		Action callback = ()=>
		{
			result = LoaderAttatch.CreateAutoComponentObject( target )
				.AddComponent< LoadPrefabs >()
					.setCustomConfigure( includename ).setChildnodeFromIndex( contentId );

			LoaderAttatch.RemoveConfig( includename );
		};
		QueboxCollection.createQueboxAndAddQue( key ,action ,callback );


		return this;
	}
}
