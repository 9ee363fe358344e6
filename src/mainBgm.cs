/*
 * Only holds background music clips assigned in the inspector.
 */
using UnityEngine;

public class mainBgm : MonoBehaviour
{
    public AudioClip[] bgms;
}
