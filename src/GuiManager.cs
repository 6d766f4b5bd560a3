using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score slider and the win and lose panels.
/// </summary>
public class GuiManager : MonoBehaviour
{
    public static GuiManager instance;

    public Slider m_Slider;

    public GameObject m_PanelWin;

    public Text m_TextStar;

    public GameObject m_PanelLose;

    private bool m_isWin;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// The result shows once every ball sent off the board has reached the floor. A win gives 3
    /// stars at the three-star score, 2 at two thirds of it, else 1, unlocks the next level and saves.
    /// </summary>
    void Update()
    {
        if (GameManager.m_state != GameManager.STATE.STATE_WATING_LOSE_WIN || LevelManager.m_CountBallNeedDestroy > 0)
            return;
        GameManager.m_state = GameManager.STATE.STATE_LOSE_WIN;
        if (!m_isWin)
        {
            SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_lose);
            m_PanelLose.SetActive(true);
            return;
        }
        int star = 1;
        if (ScoreControl.m_CurrentScore >= ScoreControl.m_MaxScore3Star)
            star = 3;
        else if (ScoreControl.m_CurrentScore * 3 >= ScoreControl.m_MaxScore3Star * 2)
            star = 2;
        SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_Win);
        m_TextStar.text = star.ToString();
        m_PanelWin.SetActive(true);
        ScoreControl.m_StarLevel.NUM[ScoreControl.m_LevelCurrent] = star;
        if (ScoreControl.m_LevelUnlock.NUM <= ScoreControl.m_LevelCurrent)
            ScoreControl.m_LevelUnlock.NUM = ScoreControl.m_LevelCurrent + 1;
        ScoreControl.saveGame();
    }

    public void setWinLose(bool isWin)
    {
        m_isWin = isWin;
        GameManager.m_state = GameManager.STATE.STATE_WATING_LOSE_WIN;
    }

    public void updateSlider()
    {
        m_Slider.value = (float)ScoreControl.m_CurrentScore / ScoreControl.m_MaxScore3Star;
    }
}
