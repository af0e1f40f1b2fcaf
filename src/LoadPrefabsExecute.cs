using System;
using System.Collections;
using UnityEngine;

public partial class LoadPrefabs
{
	/// <summary>
	/// Builds the elements in order: each is loaded, handed to its decorator, then its include or
	/// child content gets a loader of its own. The loader leaves ProgressList when all are done.
	/// </summary>
	private IEnumerator Execute(UriElement[] items)
	{
		startQue_LoadPrefabRoot();
		foreach (var element in items)
		{
			while (customlimiter(this))
			{
				yield return null;
			}
			LoadResult[element] = new LoadResultFormat();
			var decorator = getLPDecorate(element.decorat);
			decorator.loadprefab = this;
			decorator.Ready(transform.parent, element);

			// An element found or made at once (no bundle to wait for) goes on in the same frame.
			var factory = new FactoryPrefabFromUriElement();
			var loading = StartCoroutine(factory.LoadFromUriElement(element, this));
			if (!factory.result.loaded)
			{
				yield return loading;
			}
			LoadResult[element].gameObject = factory.result.gameObject;
			nowexecuteVALVORIA(decorator, element);

			GameObject result = LoadResult[element].gameObject;
			if (result != null && !element.Destroy)
			{
				if (!string.IsNullOrEmpty(element.include))
				{
					var include = new UriListInclude().Set(this, element.include_source_name, element.include_content_id);
					while (include.result == null)
					{
						yield return null;
					}
					executeInclude(element, result, include.result);
				}
				else if (element.childcontent != null)
				{
					executeChildcontent(element, result, element.childcontent);
				}
			}
			LoadResult[element].finished = true;
		}
	}
}
