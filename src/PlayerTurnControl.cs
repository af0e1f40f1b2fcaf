/*
 * Sets the sprite names of the team logo and team name under "turn_your_team" to fixed values when
 * SetUp is called; Awake does nothing.
 */
using UnityEngine;

public class PlayerTurnControl : SystemBase<PlayerTurnControl> {
    
	// Use this for initialization
	void Awake () {
	
	}
	
    public void SetUp()
    {
        UISprite logo = gameObject.transform.Find("turn_your_team/team_logo").GetComponent<UISprite>();
        logo.spriteName = "team_logo_S23";
        UISprite txt = gameObject.transform.Find("turn_your_team/team_logo/team_name").GetComponent<UISprite>();
        txt.spriteName = "team_name_S23";
    }
}
