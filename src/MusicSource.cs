/*
 * Asks the sound manager to play music AudioId once this object starts.
 */
using UnityEngine;

public class MusicSource : MonoBehaviour
{
    public int AudioId;

    void Start()
    {
        SoundManager.PlayMusic(AudioId, true);
    }
}
