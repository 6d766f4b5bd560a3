using UnityEngine;

/// <summary>
/// An array of ints kept in PlayerPrefs, entry i under its key followed by i.
/// </summary>
public class SuperArrayInt
{
    public int[] NUM;

    private int m_default;

    private string m_key;

    public SuperArrayInt(int length, int defaultValue, string key)
    {
        NUM = new int[length];
        m_default = defaultValue;
        m_key = key;
    }

    /// <summary>
    /// Reads every entry, the default where none is saved.
    /// </summary>
    public void Load()
    {
        for (int i = 0; i < NUM.Length; ++i)
            NUM[i] = PlayerPrefs.GetInt(m_key + i, m_default);
    }

    /// <summary>
    /// Writes the entry at index, or every entry when index is -1.
    /// </summary>
    public void Save(int index)
    {
        for (int i = 0; i < NUM.Length; ++i)
        {
            if (index == -1 || index == i)
                PlayerPrefs.SetInt(m_key + i, NUM[i]);
        }
        PlayerPrefs.Save();
    }
}
