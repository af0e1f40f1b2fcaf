/*
 * Returns an empty dictionary for every name, including :EnemyList and :HealthGauge, and setData
 * ignores its input.
 */
using UnityEngine;
using System.Collections.Generic;

class DataPreproduction : DataAccess {

	/// <summary>
	/// Set once in the constructor; it picks the switch case in getData.
	/// </summary>
	string _dataname;
	
	public DataPreproduction( string dataname ){
		_dataname = dataname;
	}
	
	public override void setData(Dictionary<int, string> data ){

	}

	public override Dictionary<int, string> getData() {
		Dictionary<int, string> output = new Dictionary<int, string>();

		switch (_dataname) {
		case ":EnemyList":
			output = new Dictionary<int, string>();
			break;
		case ":HealthGauge":
			output = new Dictionary<int, string>();
			break;
		}
		return output;
	}
}
