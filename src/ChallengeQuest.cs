/*
 * Serializable holder for two int counters, player_death and enemy_death, both starting at zero.
 */
using System;

[System.Serializable]
public class ChallengeQuest
{
	public ChallengeQuest(){}
	public int player_death;
	public int enemy_death;
}
