/*
 * Lazily binds a component-type collection to the singleton's game object, replaces the per-user
 * data components on reload, and reports loading as finished once every attached component says it
 * has loaded. The static helpers read the master monster table and the owned and library tables,
 * filter and sort the master rows, and pair them into MonsterJoin records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

public class MonsterManager : Lobby_Basic<MonsterManager>
{
	public override void setMessageTable()
	{
	}

	protected override ILoadStreamUserCollection<MonsterManager> getLSUserCollectionClass()
	{
		return collection as ILoadStreamUserCollection<MonsterManager>;
	}

	private System.Object _collection;
	/// <summary>
	/// Created on first access and kept afterwards, so the game object is taken from the singleton
	/// only once.
	/// </summary>
	private System.Object collection { get {
			if( _collection == null )
			{
				_collection = new LSUser_MonsterManager<MonsterManager> {
					gameObject = LocationEntityBase<MonsterManager>.getInstance().gameObject // singleton
				};
			}
			return _collection;
	}}

	private void _Reload()
	{
		Debug.Log( "BackGroundFrame.getInstance().laststate? {0}", LocationEntityBase<BackGroundFrame>.getInstance().laststate );
		Debug.LogWarning("call MonsterManager.Reload...");
		// Destroy -> AddComponent するだけ
		var coll = this.collection as LSUser_MonsterManager<MonsterManager>;
		// Each reload type ends up with a freshly added component whether or not one existed;
		// Destroy only takes effect at the end of the frame.
		foreach(var t in coll.ReloadList)
		{
			var cmp = coll.gameObject.GetComponent(t);
			if( cmp != null )
			{
				GameObject.Destroy(cmp);
			}
			coll.gameObject.AddComponent(t);
		}
	}

	public static void Reload()
	{
		LocationEntityBase<MonsterManager>.getInstance()._Reload();
	}

	private bool _isProgressFinish()
	{
		var coll = collection as LSUser_MonsterManager<MonsterManager>;
		// A type with no attached component is skipped, so it never holds up completion; the first
		// component that is not loaded makes the result false.
		foreach( var t in coll.List() )
		{
			var cmp = coll.gameObject.GetComponent(t);
			if( cmp == null )
			{
				continue;
			}
			var lsu = cmp as ILoadStreamUser;
			if( ! lsu.isLoaded() )
			{
				return false;
			}
		}
		return true;
	}

	public static bool isProgressFinish()
	{
		return LocationEntityBase<MonsterManager>.getInstance()._isProgressFinish();
	}

	public static IEnumerable<MonsterJoin> JoinOfLibrary( Func<MstMonster,bool> filter = null, Func<MstMonster,object> order = null, bool isDescending = false)
	{
		var filter_ = filter;
		// The default order parses index as an integer, so "9" sorts before "10", where string
		// order would put "10" first; a non-numeric index makes int.Parse throw.
		var order_ = order ?? (mst => { return int.Parse(mst.index); } );

		// Checked first because FindMaster returns null, not an empty list, when no row passes the
		// filter.
		if( 0 < MstMonsterCount( filter_ ) )
		{
			var mstlst = FindMaster( filter_, order_, isDescending );			// Masterが全検索なのは重い？
			var trnlst = FindTrnLib();

			var rslt = new List<MonsterJoin>();

			foreach(var mst in mstlst)
			{
				// Rows whose chara_book_id is 0 are left out of the join.
				if( int.Parse( mst.chara_book_id ) == 0 )
				{
					continue;
				}
				// lib stays null when no library record matches; the pair is still added.
				var lib = trnlst.Find( obj => { return obj.index == mst.chara_book_id; });

				if( mst != null )
				{
					var obj = new MonsterJoin();

					obj.lib = lib;
					obj.mst = mst;

					rslt.Add( obj );
				}
			}

			return rslt;
		}

		return new List<MonsterJoin>();
	}

	/**
	 *	所持モンスターのJoin
	 */
	public static IEnumerable<MonsterJoin> JoinOfHaving( Func<MstMonster,bool> filter = null, Func<MstMonster,object> order = null, bool isDescending = true)
	{
		var filter_ = filter;
		var order_ = order ?? (mst =>{ return mst.index; } );

		if( 0 < MstMonsterCount( filter_ ) )
		{
			var mstlst = FindMaster( filter_, order_, isDescending );			// 所有数が増えると Master の方も重い？
			// Results follow the order of the owned records, one per owned record whose mstId
			// matches a filtered master row; the others are dropped.
			var trnlst = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Values;

			var rslt = new List<MonsterJoin>();

			foreach(var trn in trnlst )
			{
				var mst = mstlst.Find( obj => { return obj.index == trn.mstId; });

				if( mst != null )
				{
					var obj = new MonsterJoin();
		
					obj.trn = trn;
					obj.mst = mst;
		
					rslt.Add( obj );
				}
			}

			return rslt;
		}

		return new List<MonsterJoin>();
	}

	public static int MstMonsterCount( Func<MstMonster,bool> filter = null )
	{
		if( filter == null )
		{
			filter = f=>true;
		}
		return ISettingGetter<JsonData, MstMonster>.GetAll().Values.Count(filter);
	}

	public static MstMonster getMonster( string inventoryId )
	{
		// Single throws when no master row or more than one has this index; with no match
		// FindMaster gives null, which Single also rejects.
		return FindMaster( f=>f.index == inventoryId, null ).Single();
	}

	public static List<MstMonster> FindMaster( Func<MstMonster,bool> filter,
						Func<MstMonster,object> order,
						bool isDescending = false)
	{
		if( filter == null ) { filter = f=>true; }
		// The default order compares index as a string, so "10" comes before "9".
		if( order == null ) { order = f=>{ return f.index; }; }

		if( ISettingGetter<JsonData, MstMonster>.GetAll().Values.Where( c=> filter(c) ).Count() > 0 )
		{
			var arr =
				isDescending
				?	from c in ISettingGetter<JsonData, MstMonster>.GetAll().Values select c
						into c where filter(c)
						orderby order(c) descending
						select c
				:	from c in ISettingGetter<JsonData, MstMonster>.GetAll().Values select c
						into c where filter(c)
						orderby order(c)
						select c;

				var rslt = new List<MstMonster>();
				foreach(var c in arr)
				{
					rslt.Add( c );
				}

			return rslt;
		}
		return null;
	}

	public static IEnumerable<KeyValuePair<string,TrnMonster>> FindTrn(Func<KeyValuePair<string,TrnMonster>,bool> filter,
						Func<KeyValuePair<string,TrnMonster>,object> order,
						bool isDescending = true)
	{
		if( filter == null ) { filter = f=>true; }
		if( order == null ) { order = f=>{ return f.Value.index; }; }

		if( ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll().Where( c=> filter(c) ).Count() > 0 )
		{
			// The query is returned unevaluated, so it reads the table and runs filter and order
			// only when the caller enumerates it.
			return
				isDescending
				?	from c in ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll() where filter(c)
						orderby order(c) descending
						select c
				:	from c in ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll() where filter(c)
						orderby order(c)
						select c;
		}
		return null;
	}

	static List<TrnMonsterLibrary> FindTrnLib()
	{
		var t = ISettingGetter<JsonData_TrnMonsterLibrary, TrnMonsterLibrary>.GetAll();
		if( t != null )
		{
			// Copies the values into a new list; a null table gives an empty list.
			return new List<TrnMonsterLibrary>(t.Values);
		}

		return new List<TrnMonsterLibrary>();
	}

	public static List<TrnMonsterLibrary> FindTrnLib( Func<TrnMonsterLibrary,bool> filter,
						Func<TrnMonsterLibrary,object> order,
						bool isDescending = true)
	{
		if( filter == null ) { filter = f=>true; }
		if( order == null ) { order = f=>{ return f.index; }; }

		// Each call to FindTrnLib() copies the table again; null is returned when nothing passes
		// the filter.
		if( FindTrnLib().Where( c=> filter(c) ).Count() > 0 )
		{
			var arr =
				isDescending
				?	from c in FindTrnLib() where filter(c)
						orderby order(c) descending
						select c
				:	from c in FindTrnLib() where filter(c)
						orderby order(c)
						select c;

			var rslt = new List<TrnMonsterLibrary>();
			foreach(var c in arr)
			{
				rslt.Add( c );
			}

			return rslt;
		}
		return null;
	}

}
