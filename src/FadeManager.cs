/*
 * Fades the screen to a full overlay, switches scene, then fades back, all in one coroutine
 * started by LoadLevel. Awake keeps the first instance alive across scene loads, which lets that
 * coroutine run on into the new scene. Awake also builds a one-pixel texture that OnGUI stretches
 * over the screen at fadeAlpha while isFading is set. Only the coroutine writes fadeAlpha and
 * isFading, and isFading also makes LoadLevel ignore calls made during a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーンのフェードイン/フェードアウトを行うマネージャー
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
    //フェードで利用するテクスチャ
    Texture2D blackTexture;
    //フェードの不透明度
    float fadeAlpha = 0;
    //フェード処理中であるかどうか
    bool isFading = false;

    public void Awake()
    {
        //自分自身が他にいないかの確認
        if (this != Instance)
        {
            Destroy(this);
            return;
        }

        //シーンに切り替わっても初期化しない
        DontDestroyOnLoad(this.gameObject);

        // Texture and tint are both white, so the overlay is white.
        blackTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);

        //テクスチャの色は白
        blackTexture.SetPixel(0, 0, Color.white);
        blackTexture.Apply();
    }

    public void OnGUI()
    {
        //フェード中でないならば処理しない
        if (!isFading)
        {
            return;
        }

        //透明度を更新してテクスチャを描画
        GUI.color = new Color(1, 1, 1, fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
    }

    /// <summary>
    /// シーン遷移を実行します。
    /// </summary>
    /// <param name="scene">遷移するシーン名</param>
    /// <param name="interval">遷移時間</param>
    public void LoadLevel(string scene, float interval)
    {
        //フェード中ならば処理しない
        if (isFading)
        {
            return;
        }

        // Each half gets interval/2: with 1.0 the screen covers in 0.5 s, the scene loads, and it
        // clears again in 0.5 s.
        StartCoroutine(TransScene(scene, interval / 2));
    }

    /// <summary>
    /// シーン遷移用コルーチン
    /// </summary>
    /// <param name="scene">切り替えるシーン名</param>
    /// <param name="interval">遷移時間</param>
    /// <returns></returns>
    private IEnumerator TransScene(string scene, float interval)
    {
        //カーテンを徐々に閉じるフェード処理
        isFading = true;
        float time = 0;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(0, 1, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        //シーンを切り替える
        SceneManager.LoadScene(scene);

        //カーテンを徐々に開けるフェード処理
        time = 0;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(1, 0, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        isFading = false;
    }
}
