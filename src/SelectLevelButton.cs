using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SelectLevelButton : MonoBehaviour {
    public Text m_Text;

    public Image m_Image;

    public int m_level = 1;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
       
    }

    /// <summary>
    /// The level goes into a static field so it is still set after the GamePlay scene loads.
    /// </summary>
    public void ButtonSelect()
    {
        SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_click);
        ScoreControl.m_LevelCurrent = m_level;
        SceneManager.LoadScene("GamePlay");

    }

}
