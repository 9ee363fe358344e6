/*
 * Plays character voices from four clip arrays on this object's AudioSource, and looping sounds on
 * asLoop. Init must run first: it fetches the source and sets both volumes from AndroidInfo.getSe,
 * with zero volume for -1. Each enum value is an index into its array, so NOTHING (-1) and any
 * value past the array's end play nothing. The eyeno overloads turn combination values from 100 up
 * into a single face clip before playing. n and n2 are shared scratch fields that every call
 * overwrites.
 */
using UnityEngine;

public class soundVoice : MonoBehaviour
{

    /// <summary>
    /// Values run in order from CYOU at 0 to KATATU_OUT at 24, matching voicesBugs, so FACE_BATU,
    /// FACE_NIKO and FACE_BIKKU are 21, 22 and 23. The values 100 to 106 are combinations that
    /// PlayVoiceBugs(v, eyeno) maps to one of those three when they fall outside the array.
    /// </summary>
    public enum BUG_VOICES
    {
        NOTHING = -1,
        CYOU,
        HATHI_CHG,
        HATHI_DOWN,
        KUWA,
        TENTO,
        HIMA_ROLL,
        HIMA_SWING,
        HIMA_ERASE,
        IMO_ROLL,
        IMO_SWING,
        IMO_WALK,
        KABU,
        KATATU_IN,
        KATATU_SWING,
        KATATU_CHG,
        TONBO_CHG,
        TONBO_REST,
        KINOKO_SWING,
        KINOKO_ROLL,
        KINOKO_MOVE,
        KINOKO_ERASE,
        FACE_BATU,
        FACE_NIKO,
        FACE_BIKKU,
        KATATU_OUT,
        FACE_BA_NI_BI = 100,
        FACE_BA_NI,
        FACE_BA_BI,
        FACE_NI_BI,
        FACE_BA,
        FACE_NI,
        FACE_BI
    }

    /// <summary>
    /// Values run in order from KUJIRA at 0 to FACE_BIKKU at 13, so FACE_BATU, FACE_NIKO and
    /// FACE_BIKKU are 11, 12 and 13. The values 100 to 106 are the same combination codes as in
    /// BUG_VOICES.
    /// </summary>
    public enum SEA_VOICES
    {
        NOTHING = -1,
        KUJIRA,
        TAKO,
        KURAGE,
        HITODE,
        KAME,
        KAME_SWING,
        KANI,
        IRUKA,
        SAKANA,
        FUGU,
        KAISOU,
        FACE_BATU,
        FACE_NIKO,
        FACE_BIKKU,
        FACE_BA_NI_BI = 100,
        FACE_BA_NI,
        FACE_BA_BI,
        FACE_NI_BI,
        FACE_BA,
        FACE_NI,
        FACE_BI
    }

    /// <summary>
    /// Starts at 0, unlike the other enums. It is not an index: PlayVoiceComeOut maps TYPE_A and
    /// TYPE_B to comeouts[0] and comeouts[1].
    /// </summary>
    public enum COMEOUT
    {
        NOTHING,
        TYPE_A,
        TYPE_B
    }

    public enum TRAIN_VOICES
    {
        NOTHING = -1,
        TOUCHPOINT,
        MAKELINE,
        T1_STOP,
        T1_RESTART,
        T1_DRAG,
        T1_BACK,
        T1_BACK2,
        T2_STOP,
        T2_RESTART,
        T2_DRAG,
        T2_BACK,
        T2_BACK2,
    }

    public enum LOOP_SOUND
    {
        NOTHING = -1,
        T1_DRAGSOUND,
        T2_DRAGSOUND,
        TRAIN_DRAG,
    }

    public AudioSource asLoop;

    public AudioClip[] voicesBugs;
    public AudioClip[] voicesTrains;
    public AudioClip[] voicesSeas;
    public AudioClip[] comeouts;
    public AudioClip[] loops;

    private AudioSource aSrc;

    private int isSound = 1;
    private int n;
    private int n2;

    public void Init()
    {

        isSound = AndroidInfo.getSe();
        float vol = 1.0f;
        // Only -1 changes the volume; 0, the default 1 and any other value keep 1.0.
        switch (isSound)
        {
            case 0: vol = 1.0f; break;
            case -1: vol = 0.0f; break;
        }

        aSrc = GetComponent<AudioSource>();
        aSrc.volume = vol;
        asLoop.volume = vol;
    }

    public void PlayVoiceBugs(BUG_VOICES v)
    {
        if (isSound == -1)
        {
            return;
        }

        n = (int)v;
        // NOTHING (-1) and any index past the clips return silently.
        if (n < 0 || n >= voicesBugs.Length)
        {
            return;
        }

        aSrc.PlayOneShot(voicesBugs[n]);
    }

    public void PlayVoiceBugs(BUG_VOICES v, int eyeno)
    {
        if (isSound == -1)
        {
            return;
        }

        n = (int)v;
        Debug.Log("Voice=" + v + ", eyeNo=" + eyeno + ", n(" + n + ")/vBlen=" + voicesBugs.Length);
        // A value inside voicesBugs plays directly, and eyeno is ignored.
        if (n < 0 || n >= voicesBugs.Length)
        {
            // eyeno picks a position in the combination name: 0 the first part, 1 the second, 2
            // the third. BA, NI and BI map to FACE_BATU, FACE_NIKO and FACE_BIKKU. For example,
            // FACE_BA_NI (101) with eyeno 1 becomes FACE_NIKO (22). With eyeno 2 it has no third
            // part, so n stays 101 and nothing plays.
            switch (eyeno)
            {
                //ここにくるのは、3種タイプ(ひまのBA_NI_BI)
                case 0:

                    switch (v)
                    {
                        case BUG_VOICES.FACE_BA_NI_BI:
                        case BUG_VOICES.FACE_BA_NI:
                        case BUG_VOICES.FACE_BA_BI:
                        case BUG_VOICES.FACE_BA: n = (int)BUG_VOICES.FACE_BATU; break;

                        case BUG_VOICES.FACE_NI_BI:
                        case BUG_VOICES.FACE_NI: n = (int)BUG_VOICES.FACE_NIKO; break;

                        case BUG_VOICES.FACE_BI: n = (int)BUG_VOICES.FACE_BIKKU; break;
                    }
                    break;

                case 1:

                    switch (v)
                    {
                        case BUG_VOICES.FACE_BA_NI_BI:
                        case BUG_VOICES.FACE_BA_NI: n = (int)BUG_VOICES.FACE_NIKO; break;
                        case BUG_VOICES.FACE_BA_BI:
                        case BUG_VOICES.FACE_NI_BI: n = (int)BUG_VOICES.FACE_BIKKU; break;
                    }
                    break;

                case 2:
                    switch (v)
                    {
                        case BUG_VOICES.FACE_BA_NI_BI: n = (int)BUG_VOICES.FACE_BIKKU; break;
                    }
                    break;
            }

            if (n < 0 || n >= voicesBugs.Length)
            {
                //更新で連番が飛んでしまっている場合は何もしない
                return;
            }
        }

        aSrc.PlayOneShot(voicesBugs[n]);
    }

    public void PlayVoiceComeOut(COMEOUT t)
    {
        switch (t)
        {
            // Plays regardless of isSound; only the zero volume set in Init silences it.
            case COMEOUT.TYPE_A: aSrc.PlayOneShot(comeouts[0]); break;
            case COMEOUT.TYPE_B: aSrc.PlayOneShot(comeouts[1]); break;
        }
    }

    public void PlayVoiceSeas(SEA_VOICES v)
    {

        n = (int)v;
        if (n < 0 || n >= voicesSeas.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        aSrc.PlayOneShot(voicesSeas[n]);
    }

    public void PlayVoiceSeas(SEA_VOICES v, int eyeno)
    {
        if (isSound == -1)
        {
            return;
        }

        n = (int)v;
        if (n < 0 || n >= voicesSeas.Length)
        {
            // Same remapping as in the bug overload, checked against voicesSeas: FACE_BA_BI (102)
            // with eyeno 0 becomes FACE_BATU (11).
            switch (eyeno)
            {
                case 0:

                    switch (v)
                    {
                        case SEA_VOICES.FACE_BA_NI_BI:
                        case SEA_VOICES.FACE_BA_NI:
                        case SEA_VOICES.FACE_BA_BI:
                        case SEA_VOICES.FACE_BA: n = (int)SEA_VOICES.FACE_BATU; break;

                        case SEA_VOICES.FACE_NI_BI:
                        case SEA_VOICES.FACE_NI: n = (int)SEA_VOICES.FACE_NIKO; break;

                        case SEA_VOICES.FACE_BI: n = (int)SEA_VOICES.FACE_BIKKU; break;
                    }
                    break;

                case 1:
                    switch (v)
                    {
                        case SEA_VOICES.FACE_BA_NI_BI:
                        case SEA_VOICES.FACE_BA_NI: n = (int)SEA_VOICES.FACE_NIKO; break;

                        case SEA_VOICES.FACE_BA_BI:
                        case SEA_VOICES.FACE_NI_BI: n = (int)SEA_VOICES.FACE_BIKKU; break;
                    }
                    break;

                case 2:
                    switch (v)
                    {
                        case SEA_VOICES.FACE_BA_NI_BI: n = (int)SEA_VOICES.FACE_BIKKU; break;
                    }
                    break;
            }

            if (n < 0 || n >= voicesSeas.Length)
            {
                return;
            }
        }


        aSrc.PlayOneShot(voicesSeas[n]);
    }

    public void PlayVoiceTrains(TRAIN_VOICES v)
    {
        n = (int)v;

        if (n < 0 || n >= voicesTrains.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        aSrc.PlayOneShot(voicesTrains[n]);
    }

    public void PlayVoice_Stop()
    {
        aSrc.Stop();
    }

    public void PlayLoop(LOOP_SOUND v)
    {
        n2 = (int)v;
        if (n2 < 0 || n2 >= loops.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        // Pitch resets on every start, so a speed set by PlayLoopSpeed lasts only until the next
        // PlayLoop.
        asLoop.pitch = 1.0f;
        asLoop.clip = loops[n2];
        asLoop.Play();
    }

    public void PlayLoopSpeed(float f)
    {
        // Pitch scales the playback rate: 1.5 plays the loop half again as fast and higher in
        // tone.
        asLoop.pitch = f;
    }

    public void PlayLoopStop()
    {
        asLoop.Stop();
    }

    public void PlayLoopOneShot(LOOP_SOUND v)
    {
        n2 = (int)v;
        if (n2 < 0 || n2 >= loops.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        // Layers a single play of the clip on asLoop without replacing its current loop clip.
        asLoop.PlayOneShot(loops[n2]);
    }
}
