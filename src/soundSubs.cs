/*
 * Plays drawing and zoom sounds from loops on this object's AudioSource. Init must run before any
 * other call, since it fetches the source and sets the volume from AndroidInfo.getSe; -1 gives
 * zero volume and skips playback. drawStart and drawEnd form a pair: isAlreadyStart blocks a
 * second start until drawEnd runs. EndShot carries a sound chosen at start, to be played at the
 * end.
 */
using UnityEngine;

public class soundSubs : MonoBehaviour
{

    /// <summary>
    /// These are indices into loops; a missing entry makes the play methods return silently.
    /// </summary>
    private static int _SESUB_PLAY1 = 0;
    private static int _SESUB_PLAY2 = 1;
    private static int _SESUB_PLAY3 = 2;
    private static int _SESUB_PLAY4 = 3;
    private static int _SESUB_PLAY5 = 4;

    public AudioClip[] loops;

    private AudioSource aSrc;

    private bool isAlreadyStart;
    private bool isLooping;

    private int EndShot = -1;
    private int isSound = 1;

    public void Init()
    {

        isSound = AndroidInfo.getSe();
        float vol = 1.0f;
        switch (isSound)
        {
            case 0: vol = 1.0f; break;
            case -1: vol = 0.0f; break;
        }

        aSrc = GetComponent<AudioSource>();
        aSrc.volume = vol;
    }

    void PlayLoop(int n)
    {
        if (n < 0 || n >= loops.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        // Replacing the clip cuts off whatever this method started before.
        aSrc.clip = loops[n];
        aSrc.Play();

        // isLooping stays false when the index is out of range or sound is off, so the editor
        // check in Update never fires for it.
        isLooping = true;
    }

    void PlayLoopStop()
    {
        isLooping = false;
        aSrc.Stop();
    }

    void PlayOnly(int n)
    {
        if (n < 0 || n >= loops.Length)
        {
            return;
        }

        if (isSound == -1)
        {
            return;
        }

        aSrc.PlayOneShot(loops[n]);
    }

    public void drawStart(string name)
    {

        if (isAlreadyStart == true)		//連続で入ると重なってしまうので制御する
        {
            return;
        }

        isAlreadyStart = true;

        EndShot = -1;		//end 時に鳴らす効果音を無効に

        switch (name)
        {
            case "Pencil Tool":
                PlayLoop(_SESUB_PLAY1);
                break;
            case "Brush Tool":
                PlayLoop(_SESUB_PLAY2);
                break;
            case "Crayon Tool":
                PlayLoop(_SESUB_PLAY1);
                break;
            case "Ink Tool":
                PlayLoop(_SESUB_PLAY2);
                break;
            // The bucket plays nothing at start; its sound plays once at drawEnd. Magnifier and
            // unknown names play nothing and only set isAlreadyStart.
            case "Bucket Tool":
                EndShot = _SESUB_PLAY3;
                break;
            case "Eraser Tool":
                PlayLoop(_SESUB_PLAY2);
                break;
            case "Magnifier":	//ルーペ(虫の目)
                break;
            default:
                break;
        }
    }

    public void drawEnd()
    {
        PlayLoopStop();
        if (EndShot != -1)
        {
            PlayOnly(EndShot);
        }

        isAlreadyStart = false;
    }

    public void bucketSound()
    {
        PlayOnly(_SESUB_PLAY3);
    }

    public void zoomStart(bool isZoomIn)
    {
        PlayLoop(isZoomIn ? _SESUB_PLAY4 : _SESUB_PLAY5);
    }

    public void zoomEnd()
    {
        PlayLoopStop();
    }


    void Update()
    {
        if (Application.platform == RuntimePlatform.OSXEditor ||			//Unity Editor 上での再生
            Application.platform == RuntimePlatform.WindowsEditor)
        {

            // In the editor only, releasing the left mouse button while a loop plays ends the
            // stroke here.
            if (isLooping && !Input.GetMouseButton(0) && aSrc.isPlaying)
            {
                drawEnd();
            }
        }
    }
}
