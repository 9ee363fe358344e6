/*
 * Plays a timed sequence of effect objects and sound clips. Start hides the camera and every
 * effect. Init supplies the sound player and resets the clock and both cursors. move shows the
 * camera again and starts the clock, after which Update activates each effect or plays each sound
 * once its start time has passed. Init has to come before the first sound is due, because the
 * sound player comes from it.
 */
using UnityEngine;

public class compEffects : MonoBehaviour {

    [System.Serializable()]
    public class EffectSetting
    {
        public GameObject prehabEffect;
        public float      startTime;
    }
    [System.Serializable()]
    public class SoundSetting
    {
        public AudioClip  sound;
        public float      startTime;
    }
    public EffectSetting[] effects;
    public SoundSetting[]  sounds;

    Camera cam;
    mainSound snd;
    float tm;
    /// <summary>
    /// Cursors to the next effect and the next sound not yet fired.
    /// </summary>
    int ei;
    int si;
    bool isMove;

	// Use this for initialization
	void Start () {
        cam = GetComponent<Camera>();
        // The camera is shown by move.
        cam.gameObject.SetActive(false);
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].prehabEffect.SetActive(false);
        }
        isMove = false;
	}

    public void Init(mainSound _snd)
    {
        snd = _snd;
        tm = 0.0f;
        ei = 0;
        si = 0;
    }
    public void move()
    {
        cam.gameObject.SetActive(true);
        isMove = true;
    }
    // Update is called once per frame
    void Update () {
        if (!isMove)
        {
            return;
        }
        tm += Time.deltaTime;
        // Each cursor advances by at most one entry per frame and only in array order. For
        // example, two effects both set to 0.5 s fire on consecutive frames, and an entry with an
        // earlier time waits behind a lower index that is still due.
        if (ei < effects.Length && tm >= effects[ei].startTime)
        {
            effects[ei].prehabEffect.SetActive(true);
            ei++;
        }
        if (si < sounds.Length && tm >= sounds[si].startTime)
        {
            snd.PlaySoundSE(sounds[si].sound);
            si++;
        }
	}
}
