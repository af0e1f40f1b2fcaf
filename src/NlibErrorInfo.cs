/*
 * Holds how one result code is handled: it is either skipped or passed to its action along with
 * the load info.
 */
using System;

public class NlibErrorInfo {

	public bool skip;
	public string code;

	public Action<ILoadStreamInfo> action;
	
}
