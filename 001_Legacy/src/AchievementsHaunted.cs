/// <summary>
/// The haunted edition's own achievements.
/// </summary>
public static class AchievementsHaunted
{
	public static readonly Achievements.Achievement ACHIEVEMENT_GHOST_HUNTS_TIMES_PLAYED_1000 = new Achievements.Achievement("GhostHuntsTimesPlayed1000", 1000);
}
