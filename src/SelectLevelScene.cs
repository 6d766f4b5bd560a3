/*
 * Drives the level-select screen: on start it makes sure progress is loaded, opens the page that
 * holds the furthest unlocked level, and fills twenty buttons per page with level numbers, star
 * sprites and lock state. The left and right buttons step the static page index, which wraps
 * between 1 and 21, and then redraw the page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SelectLevelScene : MonoBehaviour {
    public static int m_CurrentPage = 0;

    public static int m_MAX_PAGE = 21;

    public Sprite[] m_SpriteArray;

    public LevelPanelMap m_panelMap1;

    public LevelPanelMap m_panelMap2;


    public static SelectLevelScene instance;


    public Text m_TextPage;


    void Start () {
        instance = this;
        if (ScoreControl.m_LevelUnlock == null)
        {
            ScoreControl.loadGame();
        }


        // Finds the page holding the unlock level at 20 levels per page: 45 gives 45/20+1 = 3,
        // while 40 gives exactly 2.
        if (ScoreControl.m_LevelUnlock.NUM % 20 != 0)
            m_CurrentPage = ScoreControl.m_LevelUnlock.NUM / 20 + 1;
        else
            m_CurrentPage = ScoreControl.m_LevelUnlock.NUM / 20;

        // An unlock value of 0 would give page 0, so it is clamped to the first page.
        if (m_CurrentPage == 0)
            m_CurrentPage = 1;

        ScoreControl.loadGame();

        initPage(true);
        
    }


 

    void Update () {
	
	}


    public void ButbbonLeft()
    {
        SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_click);
        m_CurrentPage--;
        initPage(false);
    }

    public void ButbbonRight()
    {
        SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_click);
        m_CurrentPage++;
        initPage(false);
    }

    public void ButbbonBack()
    {
        SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_click);
        SceneManager.LoadScene("MainMenu");
    }

	public void initPage(bool isbegin)
	{
      

        // Wraps around: stepping left from page 1 lands on page 21, and stepping right from 21
        // goes back to 1.
        if (m_CurrentPage < 1)
            m_CurrentPage = m_MAX_PAGE;
        else if (m_CurrentPage > m_MAX_PAGE)
            m_CurrentPage = 1;


        // Slot i shows level (page-1)*20+i+1, so slot 0 on page 3 is level 41; the panel needs at
        // least 20 buttons.
        for (int i = 0; i < 20; ++i)
        {
            m_panelMap1.m_buttonArray[i].m_level = ((m_CurrentPage - 1) * 20) + (i + 1);
            m_panelMap1.m_buttonArray[i].m_Text.text = m_panelMap1.m_buttonArray[i].m_level.ToString();
            // Levels below the unlock value use their stored star count as a sprite index, the
            // unlock level itself is playable with sprite 0, and higher levels get sprite 4 and
            // are disabled.
            if (m_panelMap1.m_buttonArray[i].m_level < ScoreControl.m_LevelUnlock.NUM )
            {
                m_panelMap1.m_buttonArray[i].m_Image.sprite = m_SpriteArray[ScoreControl.m_StarLevel.NUM[m_panelMap1.m_buttonArray[i].m_level]];
                m_panelMap1.m_buttonArray[i].gameObject.GetComponent<Button>().interactable = true;
            }else if (m_panelMap1.m_buttonArray[i].m_level == ScoreControl.m_LevelUnlock.NUM)
            {
                m_panelMap1.m_buttonArray[i].m_Image.sprite = m_SpriteArray[0];
                m_panelMap1.m_buttonArray[i].gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                m_panelMap1.m_buttonArray[i].m_Image.sprite = m_SpriteArray[4];
                m_panelMap1.m_buttonArray[i].gameObject.GetComponent<Button>().interactable = false;
            }
        }

        m_TextPage.text = m_CurrentPage.ToString()  + "/" + m_MAX_PAGE;

    }



}
