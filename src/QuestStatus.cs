/*
 * Location type that only inherits LocationDefault, adding no members.
 */
using UnityEngine;

public class QuestStatus : LocationDefault<QuestStatus>
{
}
