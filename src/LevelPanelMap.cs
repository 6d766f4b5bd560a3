using UnityEngine;

public class LevelPanelMap : MonoBehaviour {
	/// <summary>
	/// Filled by SelectLevelScene.initPage, which expects at least 20 entries here.
	/// </summary>
	public SelectLevelButton[] m_buttonArray;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
