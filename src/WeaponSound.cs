/*
 * Holds the audio sources for one weapon's fire, aim, zoom, bolt-action and reload sounds. Each is
 * played as a one-shot of its own clip when the game options enable sound effects, and a missing
 * source is skipped silently. PlaySoundAiminZoomin plays the aim sound and, 0.21 seconds later,
 * the zoom-in sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorveVel;

public class WeaponSound : MonoBehaviour
{
    public AudioSource soundFire = null;
    public AudioSource soundAimin = null;
    public AudioSource soundZoomin = null;
    public AudioSource soundZoomout = null;
    public AudioSource soundBoltAction = null;
    public AudioSource soundReload = null;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void SoundFXPlayOneShot(AudioSource sound)
    {
        // The option is read on every play, so a settings change takes effect from the next sound.
        if (!Singleton<LocalFile>.Instance.GameOptionData.isSoundEffect)
            return;

        if (sound != null)
        { 
            // PlayOneShot lets overlapping shots of the same source play together rather than
            // cutting each other off.
            sound.PlayOneShot(sound.clip);
        }
    }

    public void PlaySoundFire()
    {
        SoundFXPlayOneShot(soundFire);
    }

    public void PlaySoundAiminZoomin()
    {
        // The coroutine runs on this object, so deactivating or destroying it within 0.21 seconds
        // drops the zoom-in sound.
        StartCoroutine(RunPlaySoundAiminZoomin());
    }

    IEnumerator RunPlaySoundAiminZoomin()
    {
        PlaySoundAimin();

        yield return new WaitForSeconds(0.21f);

        PlaySoundZoomin();
    }

    public void PlaySoundAimin()
    {
        SoundFXPlayOneShot(soundAimin);
    }

    public void PlaySoundZoomin()
    {
        SoundFXPlayOneShot(soundZoomin);
    }

    public void PlaySoundZoomout()
    {
        SoundFXPlayOneShot(soundZoomout);
    }

    public void PlaySoundBoltAction()
    {
        SoundFXPlayOneShot(soundBoltAction);
    }

    public void PlaySoundReload()
    {
        SoundFXPlayOneShot(soundReload);
    }

}
