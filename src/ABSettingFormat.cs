/*
 * Plain settings record for an asset bundle; Set copies name, version, crc and contents_crc from
 * an ABundleHundler and returns the same instance.
 */
using UnityEngine;
using LoadRecoverActions2;


public class ABSettingFormat{
	public ABSettingFormat(){
	}
	public string name{get;set;}
	public int version{get;set;}
	public uint crc{get;set;}
	public uint contents_crc{get;set;}
	public ABSettingFormat Set(ABundleHundler s){
		this.name=s.name;
		this.version=s.version;
		this.crc=s.crc;
		this.contents_crc=s.contents_crc;
		return this;
	}
}
