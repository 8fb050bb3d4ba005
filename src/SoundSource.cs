/*
 * Gives a game object an AudioSource for positional effects and routes its play requests to
 * SoundManager. Awake registers it so effect volume changes reach it and sets linear rolloff with
 * distances from GameMode, or 15 and 25 without one; OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundSource : MonoBehaviour
{
    void Awake()
    {
        SoundManager.RegisterSoundSource(this);

        AudioSource player = NGUITools.AddMissingComponent<AudioSource>(gameObject);
        if (player != null)
        {
            if(GameMode.s_Instance != null)
            {
                player.maxDistance = GameMode.s_Instance.soundMaxDistance;
                player.minDistance = GameMode.s_Instance.soundMinDistance;
            }
            else
            {
                player.maxDistance = 25f;
                player.minDistance = 15f;
            }
            player.rolloffMode = AudioRolloffMode.Linear;
        }
    }

    void OnDestroy()
    {
        SoundManager.UnregisterSoundSource(this);
    }

    public void PlayMusic(int id)
    {
        // Goes through Play3DSound as music, so it loops on this object at music volume and leaves
        // SoundManager's lastMusicId untouched.
        SoundManager.Play3DSound(id, this, true);
    }

    private Dictionary<int, float> mapSoundTimer = new Dictionary<int, float>();

    public void PlayLimitSound(int id)
    {
        float val = 0;
        if (mapSoundTimer.TryGetValue(id, out val))
        {
            // The same id is ignored within 0.1 s of real time after its last play; played at 5.00
            // s, a request at 5.05 s is dropped and one at 5.12 s plays and resets the timer.
            if ((Time.realtimeSinceStartup - val) < 0.1f)
            {
                return;
            }
        }
        mapSoundTimer[id] = Time.realtimeSinceStartup;
        SoundManager.Play3DSound(id, this);
    }

    public void PlaySound(int id)
    {
        SoundManager.Play3DSound(id, this);
    }

    public void Play2DSound(int id)
    {
        SoundManager.Play2DSound(id);
    }

    public void PlayRandomSound(string idArray)
    {
        try
        {
            // Picks one entry of a comma-separated list such as "12,15,20"; a null string or an
            // entry that is not an integer is caught and logged, and nothing plays.
            string[] soundArry = idArray.Split(new char[] { ',' });
            string id = soundArry[Random.Range(0, soundArry.Length)];
            SoundManager.Play3DSound(int.Parse(id), this);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            return;
        }
    }

    public void PlayRandom2DSound(string idArray)
    {
        try
        {
            string[] soundArry = idArray.Split(new char[] { ',' });
            string id = soundArry[Random.Range(0, soundArry.Length)];
            SoundManager.Play2DSound(int.Parse(id));
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            return;
        }
    }

    public void Stop()
    {
        AudioSource player = gameObject.GetComponent<AudioSource>();
        if (player != null)
        {
            player.Stop();
        }
    }

    public void SetVolume(float volume)
    {
        AudioSource player = gameObject.GetComponent<AudioSource>();
        if (player != null)
        {
            player.volume = volume;
        }
    }

	public bool enablePlayVoice = true;
	public void PlayVoice(int id)
	{
		if (!enablePlayVoice) return;
		SoundManager.Play2DSound(id);
	}
}
