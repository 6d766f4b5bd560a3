/*
 * Static progress and score state shared by every scene: loadGame creates and loads the unlock
 * counter and the 600-entry star array, and saveGame stores both back, so it needs loadGame to
 * have run first.
 */
using UnityEngine;
public class ScoreControl : MonoBehaviour
{
    public static SuperInt m_LevelUnlock;
    public static SuperArrayInt m_StarLevel;
    public static int m_LevelCurrent;
    public static int m_CurrentScore;
    public static int m_MaxScore3Star;

    void Start () {
	
	}

    void Update()
    {

    }


    public static void saveGame()
    {
        m_LevelUnlock.Save();
        m_StarLevel.Save(-1);

    }

    public static void loadGame()
    {
        m_LevelUnlock = new SuperInt(1, "UNBLOCK");
        m_StarLevel = new SuperArrayInt(600, 1, "STAR_ARRAY");
        m_LevelUnlock.Load();
        m_StarLevel.Load();
    }

    public static void initScoreLevel(int bubble)
    {
        m_CurrentScore = 0;
        // For example, 30 bubbles gives a three-star target of 12000.
        m_MaxScore3Star = bubble * 400;
    }
}
