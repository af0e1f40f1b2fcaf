using UnityEngine;

/// <summary>
/// Added to the lobby while one of its screen tutorials is unfinished. mIsWindowActive is true
/// while a lobby tutorial window is up; the screens wait for it to fall before they save their
/// tutorial as done.
/// </summary>
public class LobbyTutorialSystem : SystemBase<LobbyTutorialSystem>
{
	public bool mIsWindowActive = false;
}
