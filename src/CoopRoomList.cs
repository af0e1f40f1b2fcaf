using UnityEngine;

/// <summary>
/// Marks the row template of the co-op room list; each listed room is a copy of it.
/// </summary>
public class CoopRoomList : MonoBehaviour
{
}
