/*
 * Sets up a location of type T in three steps. First it creates a SaveGame named after the
 * GameObject and attaches each user component type that a subclass lists. It then reports setup
 * finished once that collection says so. Finally it loads T's message table before running the
 * base post-action.
 */
using UnityEngine;
public abstract class LocationDefault<T>
	: LocationEntityBase<T>
		where T : class
{
	protected LocationDefault()
	{

	}

	/**
	 * データの口座をリネームした時に使う
	 */
	protected virtual string getSaveDataVersion()
	{
		return LoaderSetting.instance.SAVEGAME_VERSION;
	}
	/// <summary>
	/// Null until AutoComponentPreAction has run; the static getSaveInstance reads it through the
	/// current instance.
	/// </summary>
	protected  SaveGame save_instance{get;private set;}



	public static SaveGame getSaveInstance()
	{
		// The as-cast gives null when the registered instance is not a LocationDefault<T>, and the
		// property read then throws.
		return (getInstance() as LocationDefault<T>).save_instance;
	}


	/**
	 * 【Override】 自動生成スクリプトをアタッチするかどうか。
	 * アタッチするなら、アタッチして実行する
	 */
	public override string AutoComponentName()
	{
		return this.name;
	}

	public virtual void setMessageTable()
	{
		// The key is T's full type name, so a class Town in namespace Game gives "Game.Town";
		// Messages creates that table on first request.
		Messagetable = Messages.table(typeof(T).ToString());
	}

	public override void AutoComponentPreAction()
	{
		save_instance = new SaveGame(this.name, this.getSaveDataVersion());
		if(getLSUserCollectionClass() != null)
		{
			foreach(var x in getLSUserCollectionClass().List())
			{
				this.gameObject.AddComponent(x);
			}
		

		}
	}
	public override bool AutoComponentPreActionFinished()
	{
		var c = getLSUserCollectionClass() as ILoadStreamUserCollection<T>;
		if(c != null)
		{
			return c.isFinished();	
		}

		// With no collection, as with the default getLSUserCollectionClass, setup counts as
		// finished at once.
		return true;

	}

	public override void AutoComponentPostAction()
	{
		this.setMessageTable();


		base.AutoComponentPostAction();
	}

	/**
	 * Componentのこと。
	 * ILoadStreamUserCollection<T>をImplementsしたCompenentを関数を返却する。
	 * 取得した値をもとに、ユーザーコンポーネントをActivateする。
	 */
	protected virtual ILoadStreamUserCollection<T> getLSUserCollectionClass()
	{
		return null;
	}

}
