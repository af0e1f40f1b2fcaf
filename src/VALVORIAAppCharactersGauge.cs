/*
 * Clones a gauge template per character and, for tag and gauge-type pairs in a static table, makes
 * the clone follow the character on screen via the battle camera. Each clone is registered on the
 * character's StatusController, and the template is hidden once the listed locations progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターにパーツを取り付ける
/// </summary>
public class VALVORIAAppCharactersGauge : VALVORIADefault
{
    /// <summary>
    /// Maps a character tag to the gauge types needing screen tracking; unlisted pairs get no
    /// follower.
    /// </summary>
    static Dictionary<string, Dictionary<StatusController.GaugeType, bool>> forACIWorldToScreen;
    static VALVORIAAppCharactersGauge()
    {
        forACIWorldToScreen = new Dictionary<string, Dictionary<StatusController.GaugeType, bool>>()
        {
            { "Enemys",     new Dictionary<StatusController.GaugeType, bool>(){ { StatusController.GaugeType.mini_status, true } } },
            { "Players",    new Dictionary<StatusController.GaugeType, bool>(){ { StatusController.GaugeType.mini_status, true } } },
        };
    }



    public override void PostAction()
    {
        AddComponentFixList();

        // Captured locally so the later callback hides this template.
        var origin = newpref;
        Utility.LocationProgressQue(new ILocationEntity[] { LocationEntityBase<Quest>.getInstance(),
            LocationEntityBase<QuestMainMenu>.getInstance() },
            () =>
            {
                origin.SetActive(false);
            }
        );
    }

    void attachCharacter(GameObject origin, GameObject chara, StatusController.GaugeType type)
    {
        var parent = origin.transform.parent;
        var obj = FactoryPrefab.Create(origin, parent, setName(type, chara.name), true);
        // Both keys must match, e.g. tag "Players" with mini_status.
        if (forACIWorldToScreen.ContainsKey(chara.tag) &&
            forACIWorldToScreen[chara.tag].ContainsKey(type))
        {
            // The lambda defers the camera lookup until ACIWorldToScreen invokes it.
            Func<Camera> acquisition = () => SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
            var proxy = obj.AddComponent<ACIWorldToScreen>();
            proxy.setTargetObject(chara)
                .setTargetCamera(acquisition)
                .toActionOfIn();
        }
        chara.GetComponent<StatusController>().AttachGauge(type, obj);
    }

    static string setName(StatusController.GaugeType type, string name)
    {
        // For mini_status and character "Hero", gives "mini_status@Hero".
        return string.Format("{0}@{1}", type, name);
    }
}
