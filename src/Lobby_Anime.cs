/*
 * Empty lobby screen type relying only on Lobby_Basic, with itself as type argument.
 */
using UnityEngine;

public class Lobby_Anime : Lobby_Basic<Lobby_Anime> {
}
