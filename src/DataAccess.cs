using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data access.
/// ２Ｄカードドア を作る時の連番で存在しないリストを指定可能にさせるためにこのクラスを利用して実装する
/// </summary>
public abstract class DataAccess{
	/// <summary>
	/// Keys are sequence numbers and values become the "name" attribute of each cloned item.
	/// </summary>
	public abstract void setData ( Dictionary<int , string> data );
	public abstract Dictionary<int , string> getData ();
}
