/*
 * Finds and caches a scene object of type T on first access, logging an error and returning null
 * when none exists. Once the cached object is destroyed, the next access searches again.
 */
using UnityEngine;

/// <summary>
/// シングルトンのMonoBehaviour
/// 初回アクセス時にシーン内から該当するインスタンスを検索して保持する。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }
}
