/*
 * Tracks six achievement flags and four per-level badges for one profile, plus the achievements
 * unlocked since the new-list was last cleared. It is built either blank or from a parsed JSON
 * node, and ToJson writes the same keys back, so a key added to one side must be added to the
 * other. Badge setters only move a badge upward, and GotAchievement both sets a flag and queues
 * first-time unlocks for HasAchievementNew.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

public class AchievementManager {

	/// <summary>
	/// Holds exactly the six keys added by the constructors; looking up any other Achievements
	/// value throws KeyNotFoundException.
	/// </summary>
	private Dictionary<Achievements, bool> _achievements;
	/// <summary>
	/// Unlocks recorded by GotAchievement since the last ClearNewAchievements call.
	/// </summary>
	private List<Achievements> _newAchievements;

	private AwardBadge _level0Badge;
	private AwardBadge _level1Badge;
	private AwardBadge _level2Badge;
	private AwardBadge _level3Badge;
	
	/// <summary>
	/// Blank profile: every flag is false, and the badge fields keep the enum's zero value.
	/// </summary>
	public AchievementManager() {
		_achievements = new Dictionary<Achievements, bool>();
		_achievements.Add(Achievements.ACHIEVEMENT_00, false);
		_achievements.Add(Achievements.ACHIEVEMENT_01, false);
		_achievements.Add(Achievements.ACHIEVEMENT_02, false);
		_achievements.Add(Achievements.ACHIEVEMENT_03, false);
		_achievements.Add(Achievements.ACHIEVEMENT_04, false);
		_achievements.Add(Achievements.ACHIEVEMENT_05, false);

		_newAchievements = new List<Achievements>();
	}

	public AchievementManager(JSONNode aNode) {
		_achievements = new Dictionary<Achievements, bool>();
		// Each flag key must hold text that bool.Parse accepts, such as "True" or "false"; unlike
		// badges, flags have no fallback.
		_achievements.Add(Achievements.ACHIEVEMENT_00, bool.Parse(aNode["ACHIEVEMENT_00"]));
		_achievements.Add(Achievements.ACHIEVEMENT_01, bool.Parse(aNode["ACHIEVEMENT_01"]));
		_achievements.Add(Achievements.ACHIEVEMENT_02, bool.Parse(aNode["ACHIEVEMENT_02"]));
		_achievements.Add(Achievements.ACHIEVEMENT_03, bool.Parse(aNode["ACHIEVEMENT_03"]));
		_achievements.Add(Achievements.ACHIEVEMENT_04, bool.Parse(aNode["ACHIEVEMENT_04"]));
		_achievements.Add(Achievements.ACHIEVEMENT_05, bool.Parse(aNode["ACHIEVEMENT_05"]));
		
		// A badge key that compares equal to null falls back to NONE; a present value is read as
		// the enum's integer.
		_level0Badge = aNode["LEVEL0_BADGE"] != null ? (AwardBadge)int.Parse(aNode["LEVEL0_BADGE"]) : AwardBadge.NONE;
		_level1Badge = aNode["LEVEL1_BADGE"] != null ? (AwardBadge)int.Parse(aNode["LEVEL1_BADGE"]) : AwardBadge.NONE;
		_level2Badge = aNode["LEVEL2_BADGE"] != null ? (AwardBadge)int.Parse(aNode["LEVEL2_BADGE"]) : AwardBadge.NONE;
		_level3Badge = aNode["LEVEL3_BADGE"] != null ? (AwardBadge)int.Parse(aNode["LEVEL3_BADGE"]) : AwardBadge.NONE;

		_newAchievements = new List<Achievements>();
	}

	/// <summary>
	/// Emits an object body without braces: each pair is followed by a closing quote, and all but
	/// the last also by a comma, while ProfileUser adds the braces. Badges are written as integers
	/// to match the int.Parse in the reading constructor.
	/// </summary>
	public string ToJson() {
		return ""
		  + Utils.BuildJsonString("ACHIEVEMENT_00", "" + HasAchievement(Achievements.ACHIEVEMENT_00)) + "\","
		  + Utils.BuildJsonString("ACHIEVEMENT_01", "" + HasAchievement(Achievements.ACHIEVEMENT_01)) + "\","
		  + Utils.BuildJsonString("ACHIEVEMENT_02", "" + HasAchievement(Achievements.ACHIEVEMENT_02)) + "\","
		  + Utils.BuildJsonString("ACHIEVEMENT_03", "" + HasAchievement(Achievements.ACHIEVEMENT_03)) + "\","
		  + Utils.BuildJsonString("ACHIEVEMENT_04", "" + HasAchievement(Achievements.ACHIEVEMENT_04)) + "\","
		  + Utils.BuildJsonString("ACHIEVEMENT_05", "" + HasAchievement(Achievements.ACHIEVEMENT_05)) + "\","

		  + Utils.BuildJsonString("LEVEL0_BADGE", "" + ((int)_level0Badge)) + "\","
		  + Utils.BuildJsonString("LEVEL1_BADGE", "" + ((int)_level1Badge)) + "\","
		  + Utils.BuildJsonString("LEVEL2_BADGE", "" + ((int)_level2Badge)) + "\","
		  + Utils.BuildJsonString("LEVEL3_BADGE", "" + ((int)_level3Badge)) + "\"";
	}

	// GETTERS AND SETTERS
	public AwardBadge GetLevel0Badge() {
		return _level0Badge;
	}

	public AwardBadge GetLevel1Badge() {
		return _level1Badge;
	}

	public AwardBadge GetLevel2Badge() {
		return _level2Badge;
	}

	public AwardBadge GetLevel3Badge() {
		return _level3Badge;
	}

	public bool SetLevel0Badge(AwardBadge aBadge) {
		// Rejects a lower badge by enum order; e.g. current 2 and new 1 returns false, while an
		// equal value is accepted and returns true.
		if (_level0Badge > aBadge) {
			return false;
		}

		_level0Badge = aBadge;
		return true;
	}

	public bool SetLevel1Badge(AwardBadge aBadge) {
		if (_level1Badge > aBadge) {
			return false;
		}

		_level1Badge = aBadge;
		return true;
	}

	public bool SetLevel2Badge(AwardBadge aBadge) {
		if (_level2Badge > aBadge) {
			return false;
		}

		_level2Badge = aBadge;
		return true;
	}

	public bool SetLevel3Badge(AwardBadge aBadge) {
		if (_level3Badge > aBadge) {
			return false;
		}

		_level3Badge = aBadge;
		return true;
	}


	// EVENTS

	public bool HasAchievement(Achievements aAchievement) {
		return _achievements[aAchievement];
	}

	public void ClearNewAchievements() {
		_newAchievements.Clear();
	}

	public bool HasAchievementNew(Achievements aAchievement) {
		return _newAchievements.Contains(aAchievement);
	}

	public void GotAchievement(Achievements aAchievement) {
		// Only a false-to-true change queues the achievement, so repeat calls never add a
		// duplicate to the new list.
		if (!_achievements[aAchievement]) {
			_newAchievements.Add(aAchievement);
		}

		_achievements[aAchievement] = true;
	}
}
