/*
 * The achievements a player profile can earn (AchievementManager).
 */
public enum Achievements
{
	ACHIEVEMENT_00,
	ACHIEVEMENT_01,
	ACHIEVEMENT_02,
	ACHIEVEMENT_03,
	ACHIEVEMENT_04,
	ACHIEVEMENT_05
}
