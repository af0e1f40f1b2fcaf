/*
 * Global item-mode flag, shared statically and false by default.
 */
using UnityEngine;

public static class MonsterLibraryMode
{
	public static bool		m_IsItemMode = false;
}
