/*
 * A single audio player kept across scenes: the first instance to wake becomes the static instance
 * and persists, and any later copy destroys itself. Every AudioClip is loaded once from Resources
 * into a name-keyed dictionary. Source 0 is the object's own AudioSource and plays BGM and
 * one-shot short clips; more sources are added on demand for long clips. The sound and music
 * switches are saved in PlayerPrefs, and each play call first re-reads its key, so a value written
 * to PlayerPrefs elsewhere takes effect on the next play. Other objects should reach it only after
 * its Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the Awake that wins; every caller reaches the manager through it.
    /// </summary>
    public static AudioManager instance = null;
    /// <summary>
    /// Static, so it survives scene loads and tells later copies that one already exists.
    /// </summary>
    private static bool isHaveAudio = false;

    private bool _soundOn = true;
    /// <summary>
    /// The setter writes both the long and short keys, and setting longClipKey also starts or stops
    /// every long clip.
    /// </summary>
    public bool soundOn
    {
        get
        {
            return _soundOn;
        }
        set
        {
            _soundOn = value;

            if (_soundOn == false)
            {
                longClipKey = 0;
                shortClipKey = 0;
                PlayerPrefs.SetInt("longClipKey", 0);
                PlayerPrefs.SetInt("shortClipKey", 0);
            }
            else
            {
                longClipKey = 1;
                shortClipKey = 1;
                PlayerPrefs.SetInt("longClipKey", 1);
                PlayerPrefs.SetInt("shortClipKey", 1);
            }

        }
    }

    private int _longClipKey = 1;
    /// <summary>
    /// Setting 1 calls Play on every non-BGM source, and any other value stops them and clears
    /// their clips.
    /// </summary>
    private int longClipKey
    {
        get
        {
            return _longClipKey;
        }
        set
        {
            _longClipKey = value;
            if (longClipKey == 1)
            {
                StartAllLongClip();
            }
            else
            {
                StopAllLongClip();
            }
        }
    }

    /// <summary>
    /// Plain field with no side effect; only PlayShortClip reads it.
    /// </summary>
    private int shortClipKey = 1;

    private bool _musicOn = true;
    public bool musicOn
    {
        get
        {
            return _musicOn;
        }
        set
        {
            _musicOn = value;
            if (_musicOn == true)
            {
                bgmKey = 1;
                PlayerPrefs.SetInt("bgmKey", 1);
            }
            else
            {
                bgmKey = 0;
                PlayerPrefs.SetInt("bgmKey", 0);
            }
        }
    }

    private int _bgmKey = 1;
    /// <summary>
    /// Setting 0 stops source 0 through StopBGM; any other value takes the replay branch.
    /// </summary>
    private int bgmKey
    {
        get
        {
            return _bgmKey;
        }
        set
        {
            _bgmKey = value;
            if (_bgmKey == 0)
            {
                StopBGM();
            }
            else
            {
                // Replays the last BGM clip, which StopBGM leaves in place.
                if (_audioSources[0].clip != null)
                {
                    PlayBGM(_audioSources[0].clip.name);
                }
            }
        }
    }

    /// <summary>
    /// Clip names under Resources/AudioClip must be unique, because Dictionary.Add throws on a
    /// repeated key.
    /// </summary>
    Dictionary<string, AudioClip> _soundDictionary = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Key 0 is the BGM and short-clip source. Long-clip sources are added with the current Count
    /// as their key, so the keys stay 0 to Count-1.
    /// </summary>
    Dictionary<int, AudioSource> _audioSources = new Dictionary<int, AudioSource>();

    private void Awake()
    {
        if (isHaveAudio == false)
        {
            isHaveAudio = true;

            instance = this;
            DontDestroyOnLoad(transform);

            LoadClip();
            // Must come before the soundOn and musicOn setters below, because the bgmKey setter
            // reads _audioSources[0].
            _audioSources.Add(0, GetComponent<AudioSource>());

            // Only shortClipKey is tested; if it is missing, all three keys are written as on.
            if (PlayerPrefs.HasKey("shortClipKey")==false)
            {
                PlayerPrefs.SetInt("shortClipKey", 1);
                PlayerPrefs.SetInt("longClipKey", 1);
                PlayerPrefs.SetInt("bgmKey", 1);
                soundOn = true;
                musicOn = true;
            }
            else
            {
                // longClipKey is never read here: soundOn is derived from shortClipKey and then
                // rewrites both keys.
                soundOn = (PlayerPrefs.GetInt("shortClipKey") == 1);
                musicOn = (PlayerPrefs.GetInt("bgmKey") == 1);
            }
        }
        else
        {
            // A later copy, for example from reloading a scene that holds one, removes its whole
            // GameObject.
            Destroy(transform.gameObject);
        }
    }

    void LoadClip()
    {
        // Loads every AudioClip found under a Resources folder named AudioClip.
        Object[] clips = Resources.LoadAll("AudioClip", typeof(AudioClip));
        foreach (AudioClip clip in clips)
        {
            _soundDictionary.Add(clip.name, clip);
        }
    }

    /// <summary>
    /// 播放长音效
    /// </summary>
    /// <param name="clipName">剪辑名称</param>
    /// <returns></returns>
    public int PlayLongClip(string clipName,bool isloop)
    {
       
        // Resyncs with the saved value; going through the property also starts or stops all long
        // clips.
        if (PlayerPrefs.GetInt("longClipKey") != longClipKey)
        {
            longClipKey = PlayerPrefs.GetInt("longClipKey");
        }

        if (longClipKey==0)
        {
            return -1;
        }

        if (!_soundDictionary.ContainsKey(clipName))
        {
            Debug.Log("PlayLongClipError:not find clip:" + clipName);
            return -1;
        }

        AudioSource source = null;

        // Refuses a clip that is already playing on any source, the BGM source included, and
        // returns -1.
        foreach(KeyValuePair<int,AudioSource> temp in _audioSources)
        {
            if(temp.Value.isPlaying==true)
            {
                if (_soundDictionary[clipName] == temp.Value.clip)
                {
                    Debug.Log("PlayLongClipError:the clip is playing");
                    return -1;
                }
            }
        }

        //寻找播放中剪辑的数量
        int num = 0;
        // Takes the first long source that is not playing or has no clip; num counts the busy long
        // sources seen before it. Example: sources 1 and 2 playing and 3 idle gives num 2, and
        // source 3 is reused. A paused source counts as idle, so it can be taken over.
        foreach(KeyValuePair<int, AudioSource> temp in _audioSources)
        {
            // The BGM source is skipped by reference, so it is never reused for long clips.
            if (temp.Value == _audioSources[0])
            {
                continue;
            }
            if (temp.Value.isPlaying==true&&temp.Value.clip!=null)
            {
                num++;
            }
            else
            {
                source = temp.Value;
                break;
            }
        }

        if (source!=null)
        {
            source.clip = _soundDictionary[clipName];
        }
        else
        {
            // When every long source is busy, a new one is added to the manager's own persistent
            // GameObject.
            source = instance.gameObject.AddComponent<AudioSource>();

            _audioSources.Add(_audioSources.Count, source);

            source.clip = _soundDictionary[clipName];

            source.playOnAwake = false;
        }
        source.Play();
        source.loop = isloop;
        // Returns -1 when refused, otherwise the number of busy long sources; this is not a key
        // for the source.
        return num;//返回播放中的剪辑数量
    }

    /// <summary>
    /// 暂停长音效
    /// </summary>
    /// <param name="clipName">剪辑名称</param>
    public void PauseLongClip(string clipName)
    {
        foreach(KeyValuePair<int, AudioSource> temp in _audioSources)
        {
            
            // Matches the first source that holds the clip, playing or not, so a stopped source
            // that still holds it also matches.
            if(_soundDictionary.ContainsKey(clipName)&&_soundDictionary[clipName]==temp.Value.clip)
            {
                temp.Value.Pause();
                return;
            }
        }

        Debug.Log("PauseLongClipError: not find clip:" + clipName);
    }

    /// <summary>
    /// 停止制定剪辑的播放
    /// </summary>
    /// <param name="clipName">剪辑名称</param>
    public void StopLongClip(string clipName)
    {
        foreach(KeyValuePair<int, AudioSource> temp in _audioSources)
        {
            // Clearing the clip frees the source for reuse by PlayLongClip.
            if(_soundDictionary.ContainsKey(clipName)&& _soundDictionary[clipName]==temp.Value.clip)
            {
                if (temp.Value.isPlaying == true)
                {
                    temp.Value.Stop();
                }

                temp.Value.clip = null;
                
                return;
            }
        }

        Debug.Log("StopLongClipError:not find clip:" + clipName);
    }

    /// <summary>
    /// 停止所有长音效的播放
    /// </summary>
    public void StopAllLongClip()
    {
        // Every long source is stopped if playing and has its clip cleared; the BGM source is
        // untouched.
        foreach (KeyValuePair<int, AudioSource> temp in _audioSources)
        {
            if (temp.Value== _audioSources[0])
            {
                continue;
            }
            if (temp.Value.isPlaying==true)
            {

                temp.Value.Stop();
            }
            temp.Value.clip = null;
        }
    }

    /// <summary>
    /// 暂停所有长音效的播放
    /// </summary>
    public void PauseAllLongClip()
    {
        // Paused sources keep their clip but report isPlaying false, so PlayLongClip may reuse
        // them.
        foreach (KeyValuePair<int, AudioSource> temp in _audioSources)
        {
            if (temp.Value == _audioSources[0])
            {
                continue;
            }
            if (temp.Value.isPlaying == true)
            {
                Debug.Log("PauseAllLongClip");
                temp.Value.Pause();
            }
        }
    }

    /// <summary>
    /// 开始所有被禁用的长音效
    /// </summary>
    public void StartAllLongClip()
    {
        foreach (KeyValuePair<int, AudioSource> temp in _audioSources)
        {
            if (temp.Value == _audioSources[0])
            {
                continue;
            }
            temp.Value.Play();
        }
    }

    /// <summary>
    /// 播放短剪辑
    /// </summary>
    /// <param name="clipName">剪辑名称</param>
    public void PlayShortClip(string clipName)
    {
        // Same resync as in PlayLongClip, but this field has no side effect.
        if (PlayerPrefs.GetInt("shortClipKey") != shortClipKey)
        {
             shortClipKey= PlayerPrefs.GetInt("shortClipKey");

        }
        if (shortClipKey == 0)
        {
            return;
        }

        if (!_soundDictionary.ContainsKey(clipName))
        {
            Debug.Log("PlayShortClipError:not find clip:" + clipName);
            return;
        }

        // One-shots mix over the BGM on the same source and use that source's volume.
        _audioSources[0].PlayOneShot(_soundDictionary[clipName]);
    }


    /// <summary>
    /// 播放BGM
    /// </summary>
    /// <param name="clipName">剪辑名称</param>
    public void PlayBGM(string clipName)
    {

        // clipName must be a loaded clip name; the dictionary indexer below throws
        // KeyNotFoundException otherwise.
        if (PlayerPrefs.GetInt("bgmKey") != bgmKey)
        {
            bgmKey = PlayerPrefs.GetInt("bgmKey");
        }

        if (bgmKey == 0)
        {
            return;
        }

        _audioSources[0].clip = _soundDictionary[clipName];

        _audioSources[0].loop = true;

        _audioSources[0].Play();
    }

    /// <summary>
    /// 停止BGM的播放
    /// </summary>
    public void StopBGM()
    {
        if (_audioSources[0].isPlaying)
        {

            // The clip stays, so turning music on again replays it.
            _audioSources[0].Stop();
        }
        else
        {
            Debug.Log("StopBGMError:the clip is not playing");
        }
    }

    /// <summary>
    /// 暂停BGM的播放
    /// </summary>
    public void PauseBGM()
    {
        // Pause keeps the clip, and isPlaying then reads false, so a second call only logs.
        if (_audioSources[0].isPlaying)
        {
            _audioSources[0].Pause();
        }
        else
        {
            Debug.Log("PauseBGMError:the clip is not playing");
        }
    }
}
