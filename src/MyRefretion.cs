/*
 * Reflection helpers for finding the calling method, parsing enums, creating objects and invoking
 * methods by name, and filling public properties from strings. convert turns each string into the
 * property's type, using the vector and color parsers below for Unity types.
 */
using UnityEngine;
using System.Reflection;
using System.Diagnostics;
using System;
using System.Globalization;

public class MyRefretion {
	
	/// <summary>
	/// The +1 skips this method's own frame, and each public wrapper adds one more, so methodName()
	/// called from Foo returns Foo and methodName(1) returns Foo's caller.
	/// </summary>
	static MethodBase GetMethod(int index = 0) {
		return new System.Diagnostics.StackTrace(true).GetFrame(index + 1).GetMethod();
	}

	public static string methodName(int index = 0) {
		return GetMethod (index + 1).Name;
	}
	public static string className(int index = 0) {
		return GetMethod (index + 1).DeclaringType.ToString ();
	}

	public static T parseEnum<T>( string str ){
		// A null string yields the first element of Enum.GetValues; any other string goes to
		// Enum.Parse, which throws for an unknown name.
		return str == null ? (T)System.Enum.GetValues (typeof(T)).GetValue (0) : (T)System.Enum.Parse (typeof(T), str);
	}

	public static T createInstance<T>(string typename , object[] args = null) where T : class {
		// Type.GetType needs an assembly-qualified name for types outside this assembly and
		// mscorlib; an unknown name ends in the logged exception below and a null result.
		Type t = Type.GetType (typename);
		return createInstance (t, args) as T;
	}
	public static object createInstance( Type t , object[] args = null) {
		try{
			return Activator.CreateInstance (t, args);
		}catch(Exception e){
			Debug.Log ("Exception! *******************\n at... {0}\n arg at ...{1}\n e at ...{2}" , t, args , e);
		}
		return null;
	}

	public static T MethodInvoke<T> ( string methodname = "GetInstance" , T instance = null , object[] args = null ) where T : class {
		return (T)MethodInvoke<T> (typeof(T) , instance, methodname, args);
	}
	public static T MethodInvoke<T> ( Type type , string methodname = "GetInstance" , T instance = null , object[] args = null ) where T : class {
		return (T)MethodInvoke<T> (type , instance, methodname, args);
	}

	public static object MethodInvoke<T> ( Type type , T instance , string methodname , object[] args ) {
		// Only public methods are found by name; a null instance invokes a static method, and a
		// missing method gives null.
		var method = type.GetMethod (methodname);
		return method != null ? method.Invoke (instance, args) : null;
	}

	public static PropertyInfo GetProperty<T>(T instance , string name) {
		// Looks up on the static type T, not on the instance's runtime type, so a subclass's extra
		// properties are not seen.
		return typeof(T).GetProperty (name);
	}

	public static PropertyInfo[] GetPropertys<T>(T instance) {
		return typeof(T).GetProperties ();
	}
	
	public static void convertRefrection<T , Tdata>(ref T element , Tdata d ){
		foreach (PropertyInfo p in GetPropertys (d)) {
			// Null property values are sent as an empty string, and convert ignores any name that
			// element lacks.
			object obj = p.GetValue (d, null) != null ? p.GetValue (d, null) : string.Empty;
			convert (ref element, p.Name, obj.ToString());
		}
	}

	public static void convert<T>(ref T element , string name , string val){
		PropertyInfo p = GetProperty (element, name );
		if (p != null) {
			if (p.PropertyType == typeof(Vector2)) {
				p.SetValue (element, convertVector2(val), null);
			} else if (p.PropertyType == typeof(Vector3)) {
				p.SetValue (element, convertVector3 (val), null);
			} else if (p.PropertyType == typeof(Vector4)) { 
				p.SetValue (element, convertVector4 (val), null);
			} else if (p.PropertyType == typeof(float)) {
				p.SetValue (element, float.Parse (val, CultureInfo.InvariantCulture), null);
			} else if (p.PropertyType == typeof(int)) {
				p.SetValue (element, int.Parse (val), null);
			} else if (p.PropertyType == typeof(string)) {
				p.SetValue (element, val, null);
			} else if (p.PropertyType == typeof(bool)) {
				p.SetValue (element, bool.Parse (val), null);
			} else { 
				p.SetValue (element, val, null);
			}
		}	
	}

	static void getVectorString (ref string str ){
		// Null or empty input becomes all zeros, so each converter returns zero components.
		if (string.IsNullOrEmpty (str)) {
			str = "0,0,0,0";
		}
	}

	public static Vector2 convertVector2(string str) {
		getVectorString (ref str);
		var ar = str.Split (',');
		return new Vector2( float.Parse( ar[0], CultureInfo.InvariantCulture ), float.Parse( ar[1], CultureInfo.InvariantCulture ));
	}
	public static Vector3 convertVector3(string str) {
		getVectorString (ref str);
		var ar = str.Split (',');
		return new Vector3( float.Parse( ar[0], CultureInfo.InvariantCulture ), float.Parse( ar[1], CultureInfo.InvariantCulture ), float.Parse( ar[2], CultureInfo.InvariantCulture ));
	}
	public static Vector4 convertVector4(string str) {
		getVectorString (ref str);
		var ar = str.Split (',');
		return new Vector4( float.Parse( ar[0], CultureInfo.InvariantCulture ), float.Parse( ar[1], CultureInfo.InvariantCulture ), float.Parse( ar[2], CultureInfo.InvariantCulture ), float.Parse( ar[3], CultureInfo.InvariantCulture ));
	}

	public static Color convertColor (string str) {
		getVectorString (ref str);
		var ar = str.Split (',');
		return new Color( float.Parse( ar[0], CultureInfo.InvariantCulture ), float.Parse( ar[1], CultureInfo.InvariantCulture ), float.Parse( ar[2], CultureInfo.InvariantCulture ), float.Parse( ar[3], CultureInfo.InvariantCulture ));
	}

	public static iTween.EaseType convertiTweenEaseType (string str) {
		return parseEnum<iTween.EaseType>(str);
	}
	public static UITweener.Method convertUITweenerMethod (string str) {
		return parseEnum<UITweener.Method>(str);
	}
}
