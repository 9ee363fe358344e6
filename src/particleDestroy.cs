/*
 * Counts tm down each frame and destroys its object at zero.
 */
using UnityEngine;

public class particleDestroy : MonoBehaviour
{
    public float tm;

    void Update()
    {
        tm -= Time.deltaTime;
        if (tm <= 0.0f)
        {
            Destroy(this.gameObject);
        }
    }
}
