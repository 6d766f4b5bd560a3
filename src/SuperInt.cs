using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under its key, so it is found again after a restart.
/// </summary>
public class SuperInt
{
    public int NUM;

    private int m_default;

    private string m_key;

    public SuperInt(int defaultValue, string key)
    {
        NUM = defaultValue;
        m_default = defaultValue;
        m_key = key;
    }

    /// <summary>
    /// Reads the saved value, or the default when none is saved.
    /// </summary>
    public void Load()
    {
        NUM = PlayerPrefs.GetInt(m_key, m_default);
    }

    public void Save()
    {
        PlayerPrefs.SetInt(m_key, NUM);
        PlayerPrefs.Save();
    }
}
