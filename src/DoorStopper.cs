/*
 * Tracks camera visibility of this renderer: stop is true while visible, false once invisible.
 */
using UnityEngine;

public class DoorStopper : MonoBehaviour
{
    public bool stop;

    void OnBecameInvisible()
    {
        stop = false;
    }

    void OnBecameVisible()
    {
        stop = true;
    }
}
