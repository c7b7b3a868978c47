/*
 * The badge a profile holds for a level, saved as its int value; a higher value is a better badge.
 */
public enum AwardBadge
{
	NONE,
	BRONZE,
	SILVER,
	GOLD
}
