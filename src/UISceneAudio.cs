/*
 * Plays the menu sounds through one lazily created object that holds two audio sources. The main
 * background clip replaces the clip on the looping music source and restarts it. Every other clip
 * plays once on the second source, over any it is already playing.
 */
using UnityEngine;

// The menu scene's sounds: the background music loops, other sounds play once.
public class UISceneAudio : MonoBehaviour
{
    static UISceneAudio _instance;
    public static UISceneAudio Instance {
        get {
            if (_instance == null) {
                // AddComponent runs Awake at once, so both sources exist before the getter
                // returns.
                _instance = new GameObject("UISceneAudio").AddComponent<UISceneAudio>();
            }
            return _instance;
        }
    }

    AudioSource m_oMusic;
    AudioSource m_oSound;

    void Awake()
    {
        m_oMusic = gameObject.AddComponent<AudioSource>();
        m_oMusic.loop = true;
        m_oSound = gameObject.AddComponent<AudioSource>();
    }

    public void PlayAudio(EuAudioType euAudio)
    {
        AudioClip clip = (AudioClip)Resources.Load(CommonData.GetAudioPath(euAudio), typeof(AudioClip));
        if (euAudio == EuAudioType.eu_main_background) {
            m_oMusic.clip = clip;
            m_oMusic.Play();
        } else {
            m_oSound.PlayOneShot(clip);
        }
    }
}
