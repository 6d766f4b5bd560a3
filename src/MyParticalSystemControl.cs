using UnityEngine;

public class MyParticalSystemControl : MonoBehaviour
{
    public ParticleSystem m_ParticleSystem;

    /// <summary>
    /// Plays or stops the particles; a rate or time of -1 leaves that setting as it is.
    /// </summary>
    public void SetParticleState(bool isPlay, int rate, float time)
    {
        if (rate != -1)
            m_ParticleSystem.emissionRate = rate;
        if (time != -1f)
            m_ParticleSystem.startLifetime = time;
        if (isPlay)
            m_ParticleSystem.Play();
        else
            m_ParticleSystem.Stop();
    }
}
