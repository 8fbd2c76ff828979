/*
 * Play makes the single SoundManager object on first use, and its Awake loads one clip per
 * SoundType before Play's coroutine starts. The coroutine waits out any delay, then plays the clip
 * as a one-shot, so sounds overlap on the same source.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects from Resources/Sound through one AudioSource on an object of its
/// own, made on the first Play.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Order matters: each value indexes clips and its name is the file, so bomb2 (5) loads
    /// Sound/bomb2.
    /// </summary>
    public enum SoundType
    {
        button,
        put,
        join,
        rotate,
        bomb,
        bomb2,
        bomb3,
        game_over
    }

    static SoundManager instance = null;

    AudioSource source;
    AudioClip[] clips;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        // Eight slots, one per SoundType member.
        clips = new AudioClip[8];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = Resources.Load<AudioClip>("Sound/" + (SoundType)i);
        }
    }

    public static void Play(SoundType type, float volume = 1, float delay = 0)
    {
        if (instance == null)
        {
            instance = new GameObject("SoundManager").AddComponent<SoundManager>();
        }
        instance.StartCoroutine(instance.play(type, volume, delay));
    }

    IEnumerator play(SoundType type, float volume, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        source.PlayOneShot(clips[(int)type], volume);
    }
}
