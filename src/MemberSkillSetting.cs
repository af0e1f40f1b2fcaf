/*
 * Holds member SP skill rows as eight string fields, with the turn count kept as text, and offers
 * a static lookup through the shared generic loader instance.
 */
using System;


public class LoadJsons_MemberSkillSetting : ILoadJsonUserDefault<MemberSkillSetting>
{
	public override string	getApiName() { return base.getApiName(); }
	public static MemberSkillSetting Get( string index )
	{
		MemberSkillSetting setting = new MemberSkillSetting();

		// Any exception during the lookup is logged with the key and becomes a null result, so
		// callers must handle null.
		try
		{
			setting = ILoadJsonUserDefault<MemberSkillSetting>.GetInstance().Get( index );
		}
		catch( Exception e )
		{
			Debug.LogWarning( "LoadJsons_MemberSkillSetting.Get : index {0}, Exception {1}", index, e );
			setting = null;
		}

		return setting;
	}
}

[Serializable]
public class MemberSkillSetting : ISetting
{
	public MemberSkillSetting(){}
	public string sp_skill_name					{ get ; set ; }
	public string sp_skill_categoly				{ get ; set ; }
	public string sp_skill_explain_text			{ get ; set ; }
	public string sp_skill_turn					{ get ; set ; }
	public string sp_skill_value_1				{ get ; set ; }
	public string sp_skill_value_2				{ get ; set ; }
	public string sp_skill_value_3				{ get ; set ; }
	public string sp_skill_value_4				{ get ; set ; }
}
