/*
 * A scene-wide sound player in which each public method plays or stops one assigned audio source.
 * Every start goes through helpers that respect the player's sound-effect option. One-shot sounds
 * can overlap, looped sounds run until their stop method is called, and the gauge sound is cut off
 * after a given time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lorveVel;

public class GameSound : MonoBehaviour
{
    public static GameSound Instance;
    public AudioSource bgm;
    public AudioSource progressBar;
    public AudioSource boxHit;
    public AudioSource spin;
    public AudioSource maleScreams;
    public AudioSource stageSuccess;
    public AudioSource stageFailed;
    public AudioSource stageStart;
    public AudioSource stageStartBonus;
    public AudioSource headShot;
    public AudioSource bodyHit;
    public AudioSource lastShot;
    public AudioSource playButton;
    public AudioSource reward;
    public AudioSource buttonSuccess;
    public AudioSource buttonFailed;
    public AudioSource popupOpen;
    public AudioSource boxDestroy;
    public AudioSource explosionNodelay;
    public AudioSource buyFailed;
    public AudioSource coinEffect;
    public AudioSource gaugeFill;
    public AudioSource gaugeComplete;
    public AudioSource rouletteSpin;
    public AudioSource rouletteHit;
    public AudioSource feverStart;
    public AudioSource feverEffect;

    private void Awake()
    {
        // Assigned with no duplicate check, so the last instance to wake is the one every caller
        // reaches.
        Instance = this;
    }

    void Start()
    {
        EvnoraFunc.SetBGMEQValue(false);
    }

    /// <summary>
    /// Plays the source's own clip as a one-shot, so repeated calls overlap instead of restarting.
    /// Does nothing when sound effects are off or the source is unassigned.
    /// </summary>
    void SoundFXPlayOneShot(AudioSource sound)
    {
        if(!Singleton<LocalFile>.Instance.GameOptionData.isSoundEffect)
            return;

        if (sound != null)
            sound.PlayOneShot(sound.clip);
    }

    /// <summary>
    /// Turns looping on and restarts the source from the beginning; this is also blocked when sound
    /// effects are off.
    /// </summary>
    void SoundFXPlayLoop(AudioSource sound)
    {
        if (!Singleton<LocalFile>.Instance.GameOptionData.isSoundEffect)
            return;

        if (sound != null)
        {
            sound.loop = true;
            sound.Play();
        }
    }

    /// <summary>
    /// Not gated by the option, so a loop started before effects were switched off can still be
    /// stopped.
    /// </summary>
    void SoundFXStop(AudioSource sound)
    {
        if (sound != null)
            sound.Stop();
    }

    public void PlayProgressBar()
    {
        SoundFXPlayOneShot(progressBar);
    }

    public void PlaySoundBoxHit()
    {
        SoundFXPlayOneShot(boxHit);
    }


    public void PlaySoundSpin()
    {
        SoundFXPlayOneShot(spin);
    }

    public void PlaySoundMaleScreams()
    {
        SoundFXPlayOneShot(maleScreams);
    }

    public void PlaySoundStageSuccess()
    {
        SoundFXPlayOneShot(stageSuccess);
    }

    public void PlaySoundStageFailed()
    {
        SoundFXPlayOneShot(stageFailed);
    }

    public void PlaySoundStageStart()
    {
        SoundFXPlayOneShot(stageStart);
    }

    public void PlaySoundStageStartBonus()
    {
        SoundFXPlayOneShot(stageStartBonus);
    }

    public void PlaySoundHeadShot()
    {
        SoundFXPlayOneShot(headShot);
    }

    public void PlaySoundBodyHit()
    {
        SoundFXPlayOneShot(bodyHit);
    }

    public void PlaySoundLastShot()
    {
        SoundFXPlayOneShot(lastShot);
    }

    public void PlaySoundPlayButton()
    {
        SoundFXPlayOneShot(playButton);
    }

    public void PlaySoundReward()
    {
        SoundFXPlayOneShot(reward);
    }

    public void PlaySoundButtonSuccess()
    {
        SoundFXPlayOneShot(buttonSuccess);
    }

    public void PlaySoundButtonFailed()
    {
        SoundFXPlayOneShot(buttonFailed);
    }

    public void PlaySoundPopupOpen()
    {
        SoundFXPlayOneShot(popupOpen);
    }

    public void PlaySoundBoxDestroy()
    {
        SoundFXPlayOneShot(boxDestroy);
    }

    public void PlaySoundExplosionNodelay()
    {
        SoundFXPlayOneShot(explosionNodelay);
    }

    public void PlaySoundBuyFailed()
    {
        SoundFXPlayOneShot(buyFailed);
    }

    public void PlaySoundCoinEffect()
    {
        SoundFXPlayOneShot(coinEffect);
    }

    /// <summary>
    /// Runs as a coroutine on this object, so the stop is skipped if the object is deactivated
    /// before the time is up.
    /// </summary>
    public void PlaySoundGaugeFill(float duration)
    {
        StartCoroutine(RunPlayGaugeFill(duration));
    }

    /// <summary>
    /// Plays the gauge sound, waits duration seconds, then stops its source, cutting the clip short
    /// when the clip is longer than duration.
    /// </summary>
    IEnumerator RunPlayGaugeFill(float duration)
    {
        SoundFXPlayOneShot(gaugeFill);
        yield return new WaitForSeconds(duration);
        SoundFXStop(gaugeFill);
    }

    public void PlaySoundGaugeComplete()
    {
        SoundFXPlayOneShot(gaugeComplete);
    }

    /// <summary>
    /// Loops until StopSoundRouletteSpin is called; calling it again restarts the loop from the
    /// start.
    /// </summary>
    public void PlaySoundRouletteSpin()
    {
        SoundFXPlayLoop(rouletteSpin);
    }

    public void StopSoundRouletteSpin()
    {
        SoundFXStop(rouletteSpin);
    }

    public void PlaySoundRouletteHit()
    {
        SoundFXPlayOneShot(rouletteHit);
    }

    /// <summary>
    /// Plays a one-shot start cue and starts the fever loop, which keeps playing until
    /// StopSoundFeverEffect is called.
    /// </summary>
    public void PlaySoundFeverStart()
    {
        SoundFXPlayOneShot(feverStart);
        SoundFXPlayLoop(feverEffect);
    }

    public void StopSoundFeverEffect()
    {
        SoundFXStop(feverEffect);
    }
}
