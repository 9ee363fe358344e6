/*
 * Animates a painted model. Init applies the texture to the child renderers, records a start and
 * end position for each target, and starts a state machine in Update. The states first wait
 * _StartWait seconds and then sway the targets. After a second wait they play the playAnimes clips
 * one after another while moving each target along its curve. The run ends in state 99, which
 * isCompleteAnimeOk reports.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class compPaintAnime : MonoBehaviour
{
    public Vector3 basePosV3;
    public Vector3 baseScaleV3;
    public GameObject[] animeTargets;
    public float animeSwayTime;
    public float swayDeg;
    public float animeAfterSwayWaitTime;
    public float totalTime;
    public AnimationClip[] playAnimes;
    public Vector3[] moveAddPos;
    public AnimationCurve[] moveCurve;
    Vector3[] moveStartPos;
    Vector3[] moveEndPos;
    bool isMove;
    Animation myAnm;
    /// <summary>
    /// State codes: -1 before Init, 0 reset, 1 initial wait, 10 sway, 20 wait after sway, 30 clips
    /// and movement, 99 finished. No case handles 99, so Update does nothing further once it is
    /// reached.
    /// </summary>
    int Status = -1;
    /// <summary>
    /// Scratch values for Update: ui is a loop index, utm is the time spent in the current state,
    /// uf and uf2 are the sway fraction and amplitude, and uAnmPos is the index of the clip
    /// playing.
    /// </summary>
    int ui;
    float utm;
    float uf;
    float uf2;
    int uAnmPos;

    public static float PI2 = Mathf.PI * 2.0f;
    /// <summary>
    /// Seconds to wait after Init before the sway begins.
    /// </summary>
    public static float _StartWait = 1.5f;

    public void Init(Texture tex, int world, int type)
    {
        transform.position = basePosV3;
        transform.localScale = baseScaleV3;
        // Only direct children are textured. A child that has a MeshRenderer is not checked for a
        // SkinnedMeshRenderer.
        foreach (Transform tr1 in gameObject.transform)
        {
            MeshRenderer im1 = tr1.gameObject.GetComponent<MeshRenderer>();
            if (im1 != null)
            {
                im1.material.mainTexture = tex;
                continue;
            }
            SkinnedMeshRenderer im2 = tr1.gameObject.GetComponent<SkinnedMeshRenderer>();
            if (im2 != null)
            {
                im2.material.mainTexture = tex;
            }
        }
        // End positions are start positions plus moveAddPos. That array and moveCurve are both
        // indexed by target, so each needs at least as many entries as animeTargets.
        moveStartPos = new Vector3[animeTargets.Length];
        moveEndPos = new Vector3[animeTargets.Length];
        for (ui = 0; ui < animeTargets.Length; ui++)
        {
            moveStartPos[ui] = animeTargets[ui].transform.position;
            moveEndPos[ui] = animeTargets[ui].transform.position + moveAddPos[ui];
        }
        myAnm = gameObject.GetComponent<Animation>();
        Status = 0;
        isMove = true;
    }


    public bool isCompleteAnimeOk()
    {
        return Status == 99;
    }





    // Update is called once per frame
    void Update ()
    {
        if (!isMove)
        {
            return;
        }
        switch (Status)
        {
            case 0:
                utm = 0.0f;
                Status = 1;
                break;
            case 1: //時間が来るまで待機
                utm += Time.deltaTime;
                if (utm >= _StartWait)
                {
                    utm = 0.0f;
                    Status = 10;
                }
                break;
            case 10: //ふわふわしてから秒後まで
                utm += Time.deltaTime;
                // uf is the sway progress from 0 to 1, and a negative animeSwayTime makes it 1 at
                // once. The amplitude uf2 = swayDeg·sin(π·uf) rises to swayDeg at the midpoint and
                // falls back to 0.
                uf = Mathf.Min((animeSwayTime < 0.0f) ? 1.0f : utm / animeSwayTime, 1.0f);
                uf2 = swayDeg * Mathf.Sin(Mathf.PI * uf);
                for (ui = 0; ui < animeTargets.Length; ui++)
                {
                    // Six oscillations over the sway, with odd-indexed targets turning opposite to
                    // even ones. For example, with swayDeg 10 at uf 1/24, uf2 ≈ 1.31 and sin(π/2)
                    // = 1, so even targets turn to about 1.31° and odd targets to about -1.31°.
                    animeTargets[ui].transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Sin(PI2 * 6.0f * uf) * uf2 * (((ui % 2) == 0) ? 1 : -1));
                }
                if (utm >= animeSwayTime)
                {
                    utm = 0.0f;
                    Status = 20;
                }
                break;
            case 20:    //アニメ再生秒後まで
                utm += Time.deltaTime;
                if (utm >= animeAfterSwayWaitTime)
                {
                    utm = 0.0f;
                    // -1 records that no clip was started, which keeps state 30 from chaining
                    // clips.
                    uAnmPos = -1;
                    if (playAnimes != null && playAnimes.Length > 0)
                    {
                        uAnmPos = 0;
                        myAnm.clip = playAnimes[uAnmPos];
                        myAnm.Play();
                    }
                    Status = 30;
                }
                break;
            case 30:    //移動後まで
                utm += Time.deltaTime;
                // totalTime ends the state even if clips remain. The targets stay where the
                // previous frame put them.
                if (utm >= totalTime)
                {
                    Status = 99;
                    break;
                }
                // Once the current clip stops, the next one starts. The last clip is not repeated.
                if (uAnmPos >= 0 && myAnm.isPlaying == false && (uAnmPos + 1) < playAnimes.Length)
                {
                    uAnmPos++;
                    myAnm.clip = playAnimes[uAnmPos];
                    myAnm.Play();
                }
                for (ui = 0; ui < animeTargets.Length; ui++)
                {
                    // Movement progress is the elapsed time over totalTime, shaped by each
                    // target's curve. Vector3.Lerp clamps curve values outside 0..1.
                    uf = moveCurve[ui].Evaluate(Mathf.Min(utm / totalTime, 1.0f));
                    animeTargets[ui].transform.position = Vector3.Lerp(moveStartPos[ui], moveEndPos[ui], uf);
                }
                break;
        }
	}
}
