/*
 * Plays sound effects from SEs by index on two sources. Volume and muting come from
 * AndroidInfo.getSe at Awake, or from setSound later. The static constants are indices into SEs.
 */
using UnityEngine;

public class mainSound : MonoBehaviour
{

    public static int _SE_BUTTON = 0;
    public static int _SE_BUTTON_PEN = 2;
    public static int _SE_FANFARE = 1;

    public AudioSource as1;
    public AudioSource as2;
    public AudioClip[] SEs;

    private int isSound = 1;

    void Awake()
    {
        isSound = AndroidInfo.getSe();
        setVol();
    }

    public void setSound(int s)
    {
        isSound = s;
        setVol();
    }

    void setVol()
    {
        float vol = 1.0f;
        // Only -1 mutes; 0, the default 1 and any other value give full volume.
        switch (isSound)
        {
            case 0: vol = 1.0f; break;
            case -1: vol = 0.0f; break;
        }
        as1.volume = vol;
        as2.volume = vol;
    }

    public void PlaySoundSE(int n)
    {
        if (n < 0 || n >= SEs.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        as1.PlayOneShot(SEs[n]);
    }

    public void PlaySoundSE_Stop()
    {
        as1.Stop();
    }

    public void PlaySoundSE2(int n)
    {
        if (n < 0 || n >= SEs.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        // Stopping first keeps as2 to one effect at a time, while as1 lets one-shots overlap.
        as2.Stop();
        as2.PlayOneShot(SEs[n]);
    }

    public void PlaySoundSE(AudioClip ac)
    {
        if (isSound == -1)
        {
            return;
        }

        as1.PlayOneShot(ac);
    }

}
