/*
 * Hands two sections of the loaded quest JSON to separate loaders: OnLoad adds a player-setting
 * and an enemy-setting loader component to the Quest instance's game object and gives each its
 * section under the key "data".
 */
using System;
using LitJson;

public class QuestData : JsonData
{
}

public class LoadJsons_QuestData : ILoadJsonUserPlaneType<QuestData>
{
    public override string getApiName() {
        return base.getApiName();
    }

    public override void OnLoad ()
    {
        try {
            var playersetting = LocationEntityBase<Quest>.getInstance().gameObject.AddComponent<LoadJsons_Playersetting>();
            playersetting.AddJsonData(Get<JsonData>("PlayerSetting"), "data");

            var playerInfo = LocationEntityBase<Quest>.getInstance().gameObject.AddComponent<LoadJsons_EnemySetting>();
            playerInfo.AddJsonData(Get<JsonData>("EnemySetting"), "data");
        } catch(Exception ex) {
            // A failure is only logged: a throw in the player step skips the enemy step, and
            // base.OnLoad below still runs.
            Debug.LogError("*********************************** {0}", ex);
        }

        base.OnLoad ();
    }

}

/// <summary>
/// Loads the player settings.
/// </summary>
public class LoadJsons_Playersetting : LoadJsons_PlayerSetting
{

}
