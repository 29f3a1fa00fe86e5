/*
 * Audio player kept as a single instance across scene loads, with each duplicate destroying itself
 * in Awake. Awake builds every source on this object: a looping BGM source, a non-looping intro
 * BGM source, one looping SE source and a pool of six one-shot SE sources. Update restarts the
 * last numbered BGM when the loop source has stopped, runs the ducking volume steps and the
 * looping-SE fade-out, and applies volumes queued through gChgBGMVol and gChgSEVol once
 * gboChgVolume is set. Volume and mute state live in the public volume object, which other scripts
 * read and toggle.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    //Audioソース
    private AudioSource BGMLoopsource;          //BGMソース
    private AudioSource BGMIntrosource;         //BGMソース
    private AudioSource SELoopsource;           //ループ音ソース
    /// <summary>
    /// Six pooled sources let up to six one-shot SEs overlap; AudioSEPlay drops a request when all
    /// of them are busy.
    /// </summary>
    private AudioSource[] SEsources = new AudioSource[6];    //SEソース

    public AudioClip[] BGM; //BGM
    public AudioClip[] SE_System;  //システムSE

    //音量
    public SoundVolume volume = new SoundVolume();
    [HideInInspector]
    public float gOrgSEVol;         //設定値
    [HideInInspector]
    public float gOrgBGMVol;        //設定値
    [HideInInspector]
    public float gChgSEVol;         //設定値
    [HideInInspector]
    public float gChgBGMVol;        //設定値
    [HideInInspector]
    public bool gboChgVolume;       //設定値

    private float OriSEVol;
    //プレイ中のBGM番号
    int LastBGMNo = -1;

    //ダッキング
    private bool DackingFadeOutFlg;
    private bool DackingFadeInFlg;
    private int DackingCt;

    private bool LoopAudioStopFlg;
    private int LoopAudioStopCt;

    //現在プレイしているBGMの番号
    private EN_BGM_KIND NowPlayBGM;

    private void Awake()
    {
        // Instance comes from the singleton base class. A second copy destroys its GameObject and
        // returns before creating any sources.
        if (this != Instance) 
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this); 

        //Audioソースを生成
        BGMLoopsource = gameObject.AddComponent<AudioSource>(); //BGM
        BGMLoopsource.loop = true;  //ループ再生
        BGMIntrosource = gameObject.AddComponent<AudioSource>(); //BGM
        BGMIntrosource.loop = false;  //ループしない

        SELoopsource = gameObject.AddComponent<AudioSource>();
        SELoopsource.loop = true;

        //SEのループしないソース。同時に複数再生
        for (int i = 0; i < SEsources.Length; i++) 
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }

        // Pushes the starting volumes into the freshly created sources. OriSEVol records the SE
        // base volume that AudioSEPlay applies to each new one-shot.
        BGMVolumeChange(volume.BGM);
        SEVolumeChange(volume.SE);
        OriSEVol = volume.SE;

        gOrgSEVol = volume.SE;
        gOrgBGMVol = volume.BGM;

        //ダッキング
        DackingFadeOutFlg = false;
        DackingFadeInFlg = false;
        DackingCt = 0;

        LoopAudioStopFlg = false;
        LoopAudioStopCt = 0;
    }

    private void Update()
    {
        if (!BGMLoopsource.isPlaying)
        {
            if (LastBGMNo != -1)
            {
                PlayBGM(LastBGMNo);
            }
        }

       
        if (DackingFadeOutFlg)
        {
            // Each frame while set, both BGM sources are scaled by 0.8. The flag clears once
            // DackingCt reaches 2, so from a count of 0 this runs three frames and leaves 0.8^3 =
            // 0.512 of the starting volume.
            BGMLoopsource.volume *= 0.80f;
            BGMIntrosource.volume *= 0.80f;

            if (DackingCt >= 2)
            {
                DackingFadeOutFlg = false;
            }

            DackingCt++;
        }

        if (DackingFadeInFlg)
        {
            // 1.25 is the inverse of 0.8, so three steps from a count of 0 multiply by about 1.95,
            // undoing three fade-out steps.
            BGMLoopsource.volume *= 1.25f;
            BGMIntrosource.volume *= 1.25f;

            if (DackingCt >= 2)
            {
                DackingFadeInFlg = false;
            }

            DackingCt++;
        }

        if (LoopAudioStopFlg)
        {
            // StopSE_Loop sets the count to 5. The counts 4, 3, 2 and 1 each halve the volume, and
            // 0 stops the source, so the loop fades to 1/16 over five frames before it stops.
            LoopAudioStopCt--;

            if (LoopAudioStopCt == 0)
            {
                SELoopsource.Stop();
                LoopAudioStopFlg = false;
            }
            else 
            {
                SELoopsource.volume *= 0.5f;
            }
        }
        
        if (gboChgVolume)
        {
            // The flag is cleared first, so a queued change is applied exactly once on the next
            // frame. BGM and SE are always set together.
            gboChgVolume = false;

            BGMVolumeChange(gChgBGMVol);
            SEVolumeChange(gChgSEVol);
        }
    }

    /// <summary>
    /// サウンドのオン・オフを切り替えます
    /// </summary>
    /// <param name="bo"></param>
    public void SoundMute(bool bo)
    {
        // The mute state is stored in volume.Mute and copied to every source, including the whole
        // SE pool.
        volume.Mute = bo;
        BGMIntrosource.mute = volume.Mute;
        BGMLoopsource.mute = volume.Mute;
        SELoopsource.mute = volume.Mute;
        foreach (var SEsource in SEsources)
        {
            SEsource.mute = volume.Mute;
        }
    }

    /// <summary>
    /// BGMの音量を変更する。
    /// </summary>
    /// <param name="vol"></param>
    public void BGMVolumeChange(float vol)
    {
        volume.BGM = vol;
        BGMLoopsource.volume = volume.BGM;
        BGMIntrosource.volume = volume.BGM;
    }

    /// <summary>
    /// SEの音量を変更する。
    /// </summary>
    /// <param name="vol"></param>
    public void SEVolumeChange(float vol)
    {
        volume.SE = vol;
        foreach (var SEsource in SEsources)
        {
            SEsource.volume = volume.SE;
        }
        // OriSEVol is updated too, so later one-shots play at the new level instead of the old
        // base.
        SELoopsource.volume = volume.SE;
    
        OriSEVol = vol;
    }

    /// <summary>
    /// プレイ中のBGM番号を返す
    /// </summary>
     public EN_BGM_KIND GetPlayBGM()
    {
        return NowPlayBGM;
    }

    /// <summary>
    /// 指定しているBGMを再生
    /// </summary>
    /// <param name="bgm_no"></param>
    public void PlayBGM(EN_BGM_KIND bgm_no)
    {
        //bgm管理変数を更新
        NowPlayBGM = bgm_no;
        PlayBGM((int)bgm_no);
    }

    public void PlayBGM(int index)
    {
        if (index < 0 || BGM.Length <= index) //引数チェック。BGM音源の配列より多きければ、もしくは0未満だったら弾く
        {
            return;
        }

        // Asking for the clip that is already on the loop source returns without restarting it, so
        // repeated calls keep the music going.
        if (BGMLoopsource.clip == BGM[index])
        {
            return;
        }
        // Stops both sources first, so an intro started earlier does not play over the new loop.
        StopBGM();

        BGMLoopsource.clip = BGM[index];
        BGMLoopsource.Play();
    }

    /// <summary>
    /// BGMの非ループ再生
    /// </summary>
    /// <param name="bgm_no"></param>
    public void PlayBGM_NON_LOOP(EN_BGM_KIND bgm_no)
    {
        PlayBGM_NON_LOOP((int)bgm_no);
    }

    public void PlayBGM_NON_LOOP(int index)
    {
        if (index < 0 || BGM.Length <= index) //引数チェック。BGM音源の配列より多きければ、もしくは0未満だったら弾く
        {
            return;
        }

        // Unlike PlayBGM, there is no same-clip check, so the intro source always restarts from
        // the beginning.
        StopBGM();

        BGMIntrosource.clip = BGM[index];
        BGMIntrosource.Play();
    }

    public void PlayBGMIntroLoop(int introPart, int loopPart)
    {
        // There is no range check here, so both indices must be valid positions in BGM.
        if (BGMIntrosource.clip == BGM[introPart] && BGMLoopsource.clip == BGM[loopPart])
        {
            return;
        }

        StopBGM();

        BGMIntrosource.clip = BGM[introPart];
        BGMLoopsource.clip = BGM[loopPart];

        // Both starts are scheduled on the DSP clock, which keeps the hand-off sample-accurate.
        // For example, a 12.5 s intro puts the loop start at dspTime + 12.493, overlapping the
        // intro's end by 7 ms.
        double dspTime = AudioSettings.dspTime;
        BGMIntrosource.PlayScheduled(dspTime);
        BGMLoopsource.PlayScheduled(dspTime + BGM[introPart].length - 0.007f);
    }


    /// <summary>
    /// BGM停止
    /// </summary>
    public void StopBGM()
    {
        if (BGMLoopsource.isPlaying)
        {
            BGMLoopsource.Stop();
            // The clip is cleared only on a source that was playing. Clearing it means a later
            // PlayBGM with the same index is not mistaken for a repeat, while a paused source
            // keeps its clip.
            BGMLoopsource.clip = null;
        }
        if (BGMIntrosource.isPlaying)
        {
            BGMIntrosource.Stop();
            BGMIntrosource.clip = null;
        }
    }

    /// <summary>
    /// バーストモードの開始などで一時的にBGMをストップさせる
    /// </summary>
    public void PauseBGM()
    {
        if (BGMLoopsource.isPlaying)
        {
            BGMLoopsource.Pause();
        }
        if (BGMIntrosource.isPlaying)
        {
            BGMIntrosource.Pause();
        }
    }

    /// <summary>
    /// PauseしたBGMを再開する
    /// </summary>
    public void UnPauseBGM()
    {
        // The test is on the clip rather than isPlaying, because a paused source reports that it
        // is not playing.
        if (BGMLoopsource.clip != null)
        {
            BGMLoopsource.UnPause();
        }
        if (BGMIntrosource.clip != null)
        {
            BGMIntrosource.UnPause();
        }
    }

    public void PlaySE_Loop(EN_SE_SYSTEM se_no)
    {
        // Only one looping SE can play at a time. A request while one plays is ignored, even for a
        // different clip and even during the five-frame fade-out.
        if (SELoopsource.isPlaying)
            return;

        // The volume is reset because the StopSE_Loop fade leaves the source at a halved level.
        SELoopsource.volume = volume.SE;
        SELoopsource.clip = SE_System[(int)se_no];
        SELoopsource.Play();
    }

    public void StopSE_Loop()
    {
        LoopAudioStopFlg = true;
        LoopAudioStopCt = 5;

    }

    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="index"></param>
    /// <param name="douji_non_flg"></param>
    private void AudioSEPlay(int index, bool douji_non_flg)
    {
        AudioClip[] AudioSE;
        int SourceNum = 0;
        float SEVol = 1.0f;

        AudioSE = SE_System;

        if (index < 0 || AudioSE.Length <= index)  //引数チェック。SE音源の配列より多きければ、もしくは0未満だったら弾く
        {
            return;
        }

        SEVol = 1.0f;

        // The first idle source in the pool takes the clip at OriSEVol, since SEVol stays 1.0.
        for (int i = 0; i < SEsources.Length; i++)
        {
            if (!SEsources[i].isPlaying) //再生中じゃなかったら
            {
                SEsources[i].clip = AudioSE[index];
                SEsources[i].volume = OriSEVol * SEVol;

                SEsources[i].Play();
                return;
            }
        }
    }

    /// <summary>
    /// 指定しているSEを再生
    /// </summary>
    /// <param name="se_kind"></param>
    public void PlaySE(EN_SE_SYSTEM se_kind, bool douji_non_flg = false)
    {
        AudioSEPlay((int)se_kind, douji_non_flg);
    }
    /// <summary>
    /// BGMをフェードアウトする
    /// </summary>
    /// <param name="tf"></param>
    public void BGMFadeOut(float tf)
    {
        // DOTween moves volume.BGM from its current value to 0 over tf seconds, writing each step
        // to both BGM sources. Afterwards volume.BGM itself is 0 until another volume change
        // restores it.
        DOTween.To(
            () => volume.BGM,
            (float vol) => { volume.BGM = (BGMLoopsource.volume = BGMIntrosource.volume = vol); },
            0f, tf
        );

        return;

    }

    /// <summary>
    /// BGMをフェードインで再生開始
    /// </summary>
    /// <param name="tf"></param>
    public void BGMFadeIn(float tf)
    {
        // This fade always targets 0.5, whatever the BGM volume was before.
        DOTween.To(
            () => volume.BGM,
            (float vol) => { volume.BGM = (BGMLoopsource.volume = BGMIntrosource.volume = vol); },
            0.5f, tf
        );
    }

}
