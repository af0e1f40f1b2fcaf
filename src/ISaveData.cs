/*
 * Base for saved records; each subclass inherits its version string property.
 */
using System.Xml.Serialization;

//このクラスで全ての構造体のベースを提供する
public class ISavedata
{
	public string isave_version{get;set;}
}
