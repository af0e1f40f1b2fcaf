/*
 * After loading, parses each tutorial record's index as an int into the static tutorialIds array,
 * then runs the base handling.
 */
using UnityEngine;
using System.Linq;

public class LoadJsons_MstTutorial : ILoadJsonUserDefault<MstTutorial>
{
    public static int[] tutorialIds;

    public override void OnLoad()
    {
        if (data != null && data.Count > 0)
        {
            tutorialIds = data.Select(c => int.Parse(c.Value.index)).ToArray();
        }

        base.OnLoad();
    }
}
