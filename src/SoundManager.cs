/*
 * Keeps a saved on/off sound setting and plays effects through three audio sources only while that
 * setting is on. Awake and IngameUIChanger read the PlayerPrefs key "Sound", where 1 or a missing
 * key means on, and mirror it onto the first child of the object named SoundButton, which is shown
 * when sound is off. SoundOnOffButton flips the flag, writes it back, and stops the effect and
 * motor sources when switching off. Each play method stops its source and starts it again, so a
 * clip never overlaps itself on its source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Clip table indexed by the id passed to PlaySound; an id outside its range throws.
    /// </summary>
    public AudioClip[] sounds;
    public bool isSoundActive;

    /// <summary>
    /// Taken from this object in Awake; every clip from sounds plays through it, so only one effect
    /// sounds at a time.
    /// </summary>
    private AudioSource audioSource;
    public GameObject sfxButton;
    public AudioSource audioSourceMotor;
    public AudioSource turbo;

    public void Awake()
    {
        sfxButton = GameObject.Find("SoundButton");

        audioSource = GetComponent<AudioSource>();

        int soundint = PlayerPrefs.GetInt("Sound", 1);

        if (soundint == 1)
        {
            isSoundActive = true;
            // Child 0 of the button acts as the muted marker: hidden when sound is on, shown when
            // it is off.
            sfxButton.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            isSoundActive = false;
            sfxButton.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void PlaySound(int soundId)
    {
        if (isSoundActive == true)
        {
            // Stopping first lets a new clip cut off the current one instead of waiting for it to
            // end.
            audioSource.Stop();
            audioSource.clip = sounds[soundId];
            audioSource.Play();
        }
    }

    public void PlayTurbo()
    {
        if (isSoundActive == true)
        {
            turbo.Stop();
            turbo.Play();
        }
    }

    public void PlayMotor()
    {
        if (isSoundActive == true)
        {
            audioSourceMotor.Stop();
            audioSourceMotor.Play();
        }
    }

    public void StopMotor()
    {
        // Runs whatever isSoundActive is, so the motor can always be silenced.
        audioSourceMotor.Stop();
    }

    public void StopSfx()
    {
        audioSource.Stop();
        // Clearing the clip leaves the source empty until the next PlaySound assigns one.
        audioSource.clip = null;
    }

    public void SoundOnOffButton()
    {
        // Finding the button again on each press keeps the marker tied to whichever SoundButton
        // exists in the current scene.
        sfxButton = GameObject.Find("SoundButton");
        if (isSoundActive == true)
        {
            isSoundActive = false;
            sfxButton.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            StopSfx();
            // Saving 0 makes later Awake and IngameUIChanger calls start muted.
            PlayerPrefs.SetInt("Sound", 0);
            StopMotor();
        }
        else
        {
            isSoundActive = true;
            sfxButton.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            PlayerPrefs.SetInt("Sound", 1);
        }
    }


    /// <summary>
    /// Same sync as Awake, callable later to refresh the flag and the marker from PlayerPrefs.
    /// </summary>
    public void IngameUIChanger()
    {
        sfxButton = GameObject.Find("SoundButton");

        int soundint = PlayerPrefs.GetInt("Sound", 1);

        if (soundint == 1)
        {
            isSoundActive = true;
            sfxButton.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            isSoundActive = false;
            sfxButton.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
