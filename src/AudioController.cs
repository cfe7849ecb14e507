/*
 * Keeps the music and sound-effect switches in step with the audio manager and the save manager,
 * and plays clips by playlist key. Awake publishes the static instance, and Start loads the saved
 * options and caches the audio manager, which the toggles rely on having been set.
 */
using UnityEngine;
using Papae.UnitySDK.Managers;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    bool isMusicOn = true;
    bool areFxOn = true;
    AudioManager audioManager;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        audioManager = AudioManager.Instance;
        // Each chained assignment sets the manager's flag first, then copies the same saved value
        // into the local field.
        isMusicOn = audioManager.IsMusicOn = SaveManager.Instance.LoadMusicOption();
        areFxOn = audioManager.IsSoundOn = SaveManager.Instance.LoadFXOption();
    }

    public void ToggleMusic()
    {
        isMusicOn = !isMusicOn;
        audioManager.IsMusicOn = isMusicOn;
        SaveManager.Instance.SaveMusicOption(isMusicOn);
    }

    public void ToggleFX()
    {
        areFxOn = !areFxOn;
        audioManager.IsSoundOn = areFxOn;
        SaveManager.Instance.SaveFXOption(areFxOn);
    }

    public bool AreFxOn() {
        return areFxOn;
    }

    public bool IsMusicOn()
    {
        return isMusicOn;
    }

    public void PlaySound(string soundKey) {
        AudioManager.Instance.PlayOneShot(audioManager.GetClipFromPlaylist(soundKey), null);
    }

    public void PlayMusic(string musicKey)
    {
        AudioManager.Instance.PlayBGM(audioManager.GetClipFromPlaylist(musicKey), MusicTransition.CrossFade);
    }
}
