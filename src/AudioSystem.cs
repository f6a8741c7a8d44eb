/*
 * Keeps one AudioSource per clip name for the current target and plays, pauses, stops or drops
 * them. Each clip is loaded from the '<prefix>_audio' bundle, using the prefix that InitAudio
 * takes from the current metadata. PauseAll records which sources were playing, so that ResumeAll
 * restarts just those.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace NORTERIX
{
public class AudioSystem : MonoBehaviour
{
    public static AudioSystem Instance;
    string prefix;
    Dictionary<string, AudioSource> sourceMap = new Dictionary<string, AudioSource>();
    List<AudioSource> pausedSources = new List<AudioSource>();

    void Awake()
    {
        Instance = this;
    }

    public void InitAudio()
    {
        prefix = CloudRecoEventHandler.Instance.currentMetadata.prefix;
    }

    public void PreLoadSfx(string name, AudioSource source)
    {
        sourceMap[name] = source;
        // LoadLocalAssetSync runs the callback at once, so source.clip is set before this method
        // returns.
        ResourceSystem.Instance.LoadLocalAssetSync<AudioClip>(prefix + "_audio", name, delegate (AudioClip clip) { source.clip = clip; });
    }

    public void PlayIntroduceSfx(string name, bool play)
    {
        AudioSource source;
        if (!sourceMap.TryGetValue(name, out source))
        {
            return;
        }
        if (play)
        {
            source.Play();
        }
        else
        {
            source.Pause();
        }
    }

    /*停止所有声音*/
    public void Mute()
    {
        foreach (AudioSource s in sourceMap.Values)
        {
            s.Stop();
        }
        // Stopped sources are dropped from the paused list, so a later ResumeAll restarts none of
        // them.
        pausedSources.Clear();
    }

    public void PauseAll()
    {
        // Only sources playing right now are recorded, and the list is replaced rather than added
        // to.
        pausedSources = sourceMap.Values.Where(s => s.isPlaying).ToList();
        pausedSources.ForEach(s => s.Pause());
    }

    public void ResumeAll()
    {
        pausedSources.ForEach(s => s.Play());
        pausedSources.Clear();
    }

    public void RemoveAudio(string p)
    {
        // Only the current target's prefix drops the sources; any other prefix leaves everything
        // as it is.
        if (p != prefix)
        {
            return;
        }
        Mute();
        sourceMap.Clear();
    }
}
}
