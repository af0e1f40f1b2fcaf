/*
 * Empty other-menu inquiry screen type relying entirely on Lobby_Basic.
 */
using UnityEngine;

public class Lobby_OtherInquiry : Lobby_Basic<Lobby_OtherInquiry> {
}
