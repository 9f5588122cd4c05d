/*
 * Flips AudioManager's shared soundOn flag each time Soundkey is called.
 */
using UnityEngine;
using UnityEngine.UI;
public class SoundControl : MonoBehaviour
{
    public void Soundkey()
    {
        AudioManager.instance.soundOn = !AudioManager.instance.soundOn;
    }

}
