/*
 * Plays background music and keeps a toggle in step with the PlayerPrefs key Music, where 1 (the
 * default) means on and 0 means off. Awake and IngameUIChanger read the key and set isMusicActive.
 * Child 0 of the MusicButton object is shown only while music is off. MusicOnOffButton flips the
 * state, stops or restarts clip 0, and writes the key back. PlayMusic does nothing while music is
 * off.
 */
using UnityEngine;


public class MusicManager : MonoBehaviour {

    public AudioClip[] musics;
    public bool isMusicActive;
    private AudioSource audioSource;

    public GameObject musicButton;
	// Use this for initialization
    public void Awake()
    {
        musicButton = GameObject.Find("MusicButton");
        audioSource = GetComponent<AudioSource>();
        int isActiveMusic = PlayerPrefs.GetInt("Music",1);
        if (isActiveMusic == 1)
        {
            isMusicActive = true;
            musicButton.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            PlayMusic(0);
        }
        else
        {
            isMusicActive = false;
            musicButton.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
       
    }

    /// <summary>
    /// soundId indexes musics, so it must lie within that array when music is on.
    /// </summary>
    public void PlayMusic(int soundId)
    {
        if (isMusicActive )
        {
            audioSource.Stop();
            audioSource.clip = musics[soundId];
            audioSource.Play();
        }
    }

    public void StopMusic() {
        audioSource.Stop();
    }

    public void MusicOnOffButton()
    {
        // The button is looked up again on each call rather than taken from the field set in
        // Awake.
        musicButton = GameObject.Find("MusicButton");
        if (isMusicActive)
        {
            isMusicActive = false;
            musicButton.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            StopMusic();
            PlayerPrefs.SetInt("Music", 0);
        }
        else
        {
            isMusicActive = true;
            musicButton.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            PlayMusic(0);
            PlayerPrefs.SetInt("Music", 1);
        }

    }

    /// <summary>
    /// Only reloads the saved state and updates the icon; it neither starts nor stops playback.
    /// </summary>
    public void IngameUIChanger()
    {
        int isActiveMusic = PlayerPrefs.GetInt("Music", 1);
        musicButton = GameObject.Find("MusicButton");
        if (isActiveMusic == 1)
        {
            isMusicActive = true;
            musicButton.gameObject.transform.GetChild(0).gameObject.SetActive(false);

        }
        else
        {
            isMusicActive = false;
            musicButton.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
