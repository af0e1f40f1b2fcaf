using System;

/// <summary>
/// A support character's parameters, by style name (VALVORIAAppSupport); element is a
/// ChrDefine.eElement name.
/// </summary>
[Serializable]
public class Supportsetting : ISetting
{
	public float attack					{ get ; set ; }
	public float defence				{ get ; set ; }
	public float accel					{ get ; set ; }
	public float speedMax				{ get ; set ; }
	public float speedMaxCoefficient	{ get ; set ; }
	public string element				{ get ; set ; }
}
