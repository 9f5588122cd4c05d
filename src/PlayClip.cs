/*
 * Thin wrappers that let UI events reach the AudioManager instance with one string argument. The
 * long-clip wrappers fix the loop flag, and PlayLongClip's returned count is dropped.
 */
using UnityEngine;

public class PlayClip : MonoBehaviour
{
    public void PlayShortClip(string clipName)
    {
        AudioManager.instance.PlayShortClip(clipName);
    }

    public void PlayLongClipLoop(string clipName)
    {
        AudioManager.instance.PlayLongClip(clipName,true);
    }

    public void PlayLongClipDontLoop(string clipName)
    {
        AudioManager.instance.PlayLongClip(clipName, false);
    }

    public void StopLongClip(string name)
    {
        AudioManager.instance.StopLongClip(name);
    }

    public void PauseLongClip(string name)
    {
        AudioManager.instance.PauseLongClip(name);
    }

    public void PauseAllLongClip()
    {
        AudioManager.instance.PauseAllLongClip();
    }

    public void StopAllLongClip()
    {
        AudioManager.instance.StopAllLongClip();
    }
}
