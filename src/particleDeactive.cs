/*
 * Counts tm down each frame and deactivates its object once it reaches zero.
 */
using UnityEngine;

public class particleDeactive : MonoBehaviour
{
    public float tm;

    void Update()
    {
        tm -= Time.deltaTime;
        if (tm <= 0.0f)
        {
            tm = 0.0f;
            gameObject.SetActive(false);
        }
    }
}
