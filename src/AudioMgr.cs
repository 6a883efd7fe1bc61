/*
 * Plays game audio. PlayBGM drives the main looping source, PlayCopyBGM crossfades a second source
 * over it and StopCopyBGM fades back, while PlaySE and PlayME fire one-shot clips, with ME ducking
 * the music while it plays. Clips load from Resources by enum value into per-kind caches, and BGM
 * loads asynchronously. Crossfade tweens are kept in twList so each transition can kill the
 * previous one. Start reads volumes from UserDataMgr.data, so that must be loaded first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AudioMgr : MonoBehaviour {

    private static AudioMgr _instance;
    public static AudioMgr Instance {
        get {
            if(_instance == null) {
                _instance = GameObject.Find("Mgrs/AudioMgr").GetComponent<AudioMgr>();
            }
            return _instance;
        }
    }

    public AudioSource bgmSource;
    public AudioSource copyBGMSource;

    public BGM ThisBGM { get; private set; }

    public BGM ThisCopyBGM { get; private set; }

    public float VolumeBGM {
        get {
            return volumeBGM;
        }
        set {
            // Setting the property also pushes the level to the main source at once; assigning the
            // private field alone would not.
            volumeBGM = value;
            bgmSource.volume = value;
        }
    }
    private float volumeBGM;
    public float VolumeSEME {
        get;
        set;
    }

    /// <summary>
    /// This is a counter, not a flag: each OpenKeyAudio adds one, each CloseKeyAudio removes one,
    /// and Update repeats SE.Key about every 0.09 s of frame time while the count is nonzero.
    /// </summary>
    private int isKeyAudio = 0;
    private float keyInterval = 0;
    private Coroutine meCoroutine;
    /// <summary>
    /// 缓存SE
    /// </summary>
    private Dictionary<int, AudioClip> seClipDict = new Dictionary<int, AudioClip>();
    /// <summary>
    /// 缓存BGM
    /// </summary>
    private Dictionary<int, AudioClip> bgmClipDict = new Dictionary<int, AudioClip>();
    /// <summary>
    /// 缓存ME
    /// </summary>
    private Dictionary<int, AudioClip> meClipDict = new Dictionary<int, AudioClip>();
    private List<Tweener> twList = new List<Tweener>();

    void Start()
    {
        VolumeBGM = UserDataMgr.data.volume_bgm;
        VolumeSEME = UserDataMgr.data.volume_se;
    }

    void Update()
    {
        if (isKeyAudio != 0)
        {
            keyInterval += Time.deltaTime;
            if (keyInterval >= 0.09f)
            {
                keyInterval = 0;
                PlaySE(SE.Key);
            }
        }
    }

    public void PlaySE(SE se)
    {
        int index = (int)se;
        AudioClip clip = null;
        if (seClipDict.ContainsKey(index))
        {
            clip = seClipDict[index];
        }
        else
        {
            // The path is built from the enum's integer, e.g. a value of 3 loads Audio/SE/SE_3. A
            // missing clip returns without being cached, so it is looked up again on the next
            // call.
            clip = Resources.Load<AudioClip>("Audio/SE/SE_" + index.ToString());
            if (clip == null)
                return;
            seClipDict.Add(index, clip);
        }
        AudioSource.PlayClipAtPoint(clip, Vector3.zero, VolumeSEME);
    }

    public void PlayBGM(BGM bgm)
    {
        int index = (int)bgm;
        // Requesting the track that is already current does nothing, so the music is not
        // restarted.
        if (ThisBGM == bgm)
            return;
        // Recorded before loading so LoadAsyncBGM can tell whether this request is still the
        // latest one when its load completes.
        ThisBGM = bgm;
        if (bgmClipDict.ContainsKey(index))
        {
            bgmSource.clip = bgmClipDict[index];
            bgmSource.Play();
        }
        else
        {
            StartCoroutine(LoadAsyncBGM(index, bgmSource));
        }
    }

    public void PlayCopyBGM(BGM bgm)
    {
        ThisCopyBGM = bgm;
        // Stops any unfinished fades first so two transitions don't fight over the same volumes.
        // The main source keeps playing silently underneath the copy.
        KillAllTweener();
        twList.Add(bgmSource.DOFade(0, 1));
        int index = (int)bgm;
        copyBGMSource.volume = 0;
        twList.Add(copyBGMSource.DOFade(VolumeBGM, 1));
        if (bgmClipDict.ContainsKey(index))
        {
            copyBGMSource.clip = bgmClipDict[index];
            copyBGMSource.Play();
        }
        else
        {
            StartCoroutine(LoadAsyncBGM(index, copyBGMSource));
        }
    }

    public void StopCopyBGM()
    {
        ThisCopyBGM = BGM.None;
        KillAllTweener();
        twList.Add(copyBGMSource.DOFade(0, 0.2f).OnComplete(() =>
        {
            copyBGMSource.Stop();
        }));
        twList.Add(bgmSource.DOFade(VolumeBGM, 0.2f));
    }

    /// <summary>
    /// 清除所有Tweener
    /// </summary>
    void KillAllTweener()
    {
        for (int i=0;i< twList.Count; i++)
        {
            twList[i].Kill();
        }
        twList.Clear();
    }

    IEnumerator LoadAsyncBGM(int index, AudioSource source)
    {
        ResourceRequest request = Resources.LoadAsync<AudioClip>("Audio/BGM/BGM_" + index.ToString());
        yield return request;
        AudioClip clip = request.asset as AudioClip;
        bgmClipDict[index] = clip;
        // Example: PlayBGM(A), then PlayBGM(B) before A finishes loading. A's coroutine sees that
        // ThisBGM is B and exits without touching the source.
        if (index != (int)(source == bgmSource ? ThisBGM : ThisCopyBGM))
            yield break;
        source.clip = clip;
        source.Play();
    }

    public void PlayME(ME me)
    {
        int index = (int)me;
        AudioClip clip = null;
        if (meClipDict.ContainsKey(index))
        {
            clip = meClipDict[index];
        }
        else
        {
            clip = Resources.Load<AudioClip>("Audio/ME/ME_" + index.ToString());
            if (clip == null)
                return;
            meClipDict.Add(index, clip);
        }
        // Cancels the previous jingle's coroutine so its delayed fade-back cannot bring the music
        // up during the new jingle.
        if (meCoroutine != null)
        {
            StopCoroutine(meCoroutine);
            meCoroutine = null;
        }
        meCoroutine = StartCoroutine(IEPlayME(clip));
    }

    IEnumerator IEPlayME(AudioClip clip)
    {
        bgmSource.DOFade(0, 0.2f);
        AudioSource.PlayClipAtPoint(clip, Vector3.zero, VolumeSEME);
        // The music stays faded out for the clip's full length, then returns to VolumeBGM.
        yield return new WaitForSeconds(clip.length);
        bgmSource.DOFade(VolumeBGM, 0.2f);
    }

    public void OpenKeyAudio()
    {
        isKeyAudio++;
    }

    public void CloseKeyAudio()
    {
        isKeyAudio--;
    }
}
