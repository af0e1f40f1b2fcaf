/*
 * Puts message sources behind one abstract interface. Each concrete class builds a category name
 * in its constructor, turns it into a loader path, configures a loader component for that path and
 * starts loading. Lookups run an XPath query built from the key on the loaded XML and return the
 * first match's text. They fall back to an empty string while loading or on any error. Destroy
 * removes the loader's GameObject.
 */
using System.Xml;
using System;
/**
 * Show data of SelectionMessage
 **/
public abstract class ILanguage
{
	public string category;
	public string filename;
	public abstract string get (string index);
	public abstract bool isLoaded();
	public abstract void Destroy();
}
public class Message_ja
		: ILanguage
{
	private LoadXmls_Messages instance {get; set;}

	public Message_ja (string c)
	{
		category = c;
		filename = LoaderSetting_Method.getApiPath(c, LoadXmls_Messages.mytype);
		instance = LoaderAttatch.setConfig<LoadXmls_Messages>(filename) as LoadXmls_Messages;
		// Loading starts here but may finish later, so get returns empty text until isLoaded is
		// true.
		instance.Load(c);
	}
	public override bool isLoaded()
	{
		return this.instance.isLoaded();
	}

	public override string get (string index)
	{
		XmlNodeList nodeList;
		try{
			if(this.instance.isLoaded())
			{
				nodeList = this.instance.data.SelectNodes(LoadUri.getSelectNodeString(index));
				// When nothing matches, Item(0) is null, so the InnerText read throws and the
				// catch below returns an empty string.
				return nodeList.Item(0).InnerText;
			}
			else
			{
				Debug.LogWarning("is not Loaded!   ...{0}, {1}, {2}, {3}, {4}", isLoaded(), instance, category, index, LoadUri.getSelectNodeString(index));
				return string.Empty;	
			}
		}
		catch(Exception)
		{
			Debug.LogWarning("Exception!   *******\n..{0}, {1}, {2}, {3}, {4}", isLoaded(), instance, category, index, LoadUri.getSelectNodeString(index));
			return string.Empty;
		}
	}


	public override void Destroy()
	{
		UnityEngine.GameObject.Destroy(this.instance.gameObject);
	}
}



public class Message_jaAdv
		: ILanguage
{
	private LoadXmls_VSequenceMessages instance {get; set;}
	public Message_jaAdv (VSequence c)
	{
		// The category joins the sequence's runtime type name and event id through name_format, so
		// each event of one type gets its own file.
		category = string.Format(VSequence.name_format, c.GetType().ToString(), c.eventid);
		filename = LoaderSetting_Method.getApiPath(category, LoadXmls_VSequenceMessages.mytype);
		instance = LoaderAttatch.setConfig<LoadXmls_VSequenceMessages>(filename) as LoadXmls_VSequenceMessages;
		instance.Load(category);
	}
	public override bool isLoaded()
	{
		return this.instance.isLoaded();
	}

	public override string get (string index)
	{
		XmlNodeList nodeList;
		try{
			if(this.instance.isLoaded())
			{
				 nodeList = this.instance.data.SelectNodes(LoadUri.getSelectNodeString(index));
				return nodeList.Item(0).InnerText;
			} 
			else
			{
				Debug.LogWarning("is not Loaded!   ...{0}, {1}, {2}, {3}, {4}", isLoaded(), instance, category, index, LoadUri.getSelectNodeString(index));
				return string.Empty;
			}
		}
		catch(Exception)
		{
			Debug.LogWarning("Exception!   *******\n..{0}, {1}, {2}, {3}, {4}", isLoaded(), instance, category, index, LoadUri.getSelectNodeString(index));
			return string.Empty;
		}

	}

	public override void Destroy()
	{
		UnityEngine.GameObject.Destroy(this.instance.gameObject);
	}
}
