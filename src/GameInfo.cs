/*
 * Save data for 13 levels, audio volumes and cutscene flags. The constructor loads everything from
 * PlayerPrefs, and SaveData writes it back. Level state is keyed by the level index as a string,
 * and the cutscene flag by that index plus "-cutscene".
 */
using UnityEngine;

[System.Serializable]
public class GameInfo
{
    /// <summary>
    /// States are stored as ints, so reordering these values changes the meaning of existing saves.
    /// </summary>
    public enum LevelState { locked, unlocked, star0, star1, star2 };

    //remove private variables to show in inspector
    public float m_volume;
    public float m_bgVolume;

    public LevelState[] m_levelStates;

    public bool[] m_seenLevelCutscene;

    public int m_lastPlayedLevel;

    public bool m_seenTitleIntro;
    public bool m_seenGameCompleteCutscene;

    public GameInfo()
    {
        // Level keys are therefore "0" to "12".
        m_levelStates = new LevelState[13];
        m_seenLevelCutscene = new bool[13];
        LoadData();
    }

    public void SaveData()
    {
        for (int i = 0; i < m_levelStates.Length; i++)
        {
            //Only save the state and cutscene if they're not locked
            if (m_levelStates[i] != LevelState.locked)
            {
                PlayerPrefs.SetInt(i.ToString(), (int)m_levelStates[i]);
                PlayerPrefs.SetInt(i.ToString() + "-cutscene", (m_seenLevelCutscene[i]) ? 1 : 0);
            }
        }

        PlayerPrefs.SetFloat("v", m_volume);
        PlayerPrefs.SetFloat("bv", m_bgVolume);

        PlayerPrefs.SetInt("ll", m_lastPlayedLevel);

        PlayerPrefs.SetInt("seenTitleIntro", (m_seenTitleIntro) ? 1 : 0);
        PlayerPrefs.SetInt("seenGameComplete", (m_seenGameCompleteCutscene) ? 1 : 0);

        PlayerPrefs.Save();
    }

    void LoadData()
    {
        for (int i = 0; i < m_levelStates.Length; i++)
        {
            // Missing keys load as locked and unseen; volumes default to 1.
            m_levelStates[i] = (LevelState)PlayerPrefs.GetInt(i.ToString(), (int)LevelState.locked);
            m_seenLevelCutscene[i] = PlayerPrefs.GetInt(i.ToString() + "-cutscene", 0) == 1;
        }

        //Always unlock the first level
        if (m_levelStates[0] == LevelState.locked)
        {
            m_levelStates[0] = LevelState.unlocked;
        }

        m_volume = PlayerPrefs.GetFloat("v", 1f);
        m_bgVolume = PlayerPrefs.GetFloat("bv", 1f);

        m_lastPlayedLevel = PlayerPrefs.GetInt("ll", 0);

        m_seenTitleIntro = (PlayerPrefs.GetInt("seenTitleIntro", 0) == 1);
        m_seenGameCompleteCutscene = (PlayerPrefs.GetInt("seenGameComplete", 0) == 1);
    }

}
