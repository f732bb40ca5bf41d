/*
 * Plays the clip of the pooled "AudioObject" it sits on. A sound that is not kept goes back to
 * ObjectPool when it has finished; one kept by Init(true) stays until its owner calls Destroy.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    private bool m_IsKeep = false;
    private bool m_IsPlay = false;

    public void Init(bool keep) {
        m_IsKeep = keep;
    }

    public void Play(bool loop) {
        gameObject.audio.loop = loop;
        gameObject.audio.Play();
        m_IsPlay = true;
    }

    public void Stop() {
        gameObject.audio.Stop();
        m_IsPlay = false;
    }

    public void Destroy() {
        Stop();
        m_IsKeep = false;
        ObjectPool.Instance.PutObject(gameObject);
    }

    void Update() {
        if (m_IsPlay && !m_IsKeep && !gameObject.audio.isPlaying) {
            m_IsPlay = false;
            ObjectPool.Instance.PutObject(gameObject);
        }
    }
}
