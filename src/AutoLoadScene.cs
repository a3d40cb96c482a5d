/*
 * Waits delay seconds, loads the scene index additively, then stays alive until at least delay2
 * seconds after the load started before destroying its own object.
 */
using UnityEngine;
using System.Collections;

public class AutoLoadScene : MonoBehaviour
{
    public int scene;
    private float startTime;
    public float delay = 1.5f;
    public float delay2 = 1.5f;

    void Start()
    {
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        yield return new WaitForSeconds(delay);
        // The deadline counts from the load start, so a load slower than delay2 adds no extra
        // wait; e.g. delay2 1.5 and a 2-second load ends right after loading.
        startTime = Time.time + delay2;
        AsyncOperation lvl = Application.LoadLevelAdditiveAsync(scene);
        yield return lvl;
        while (Time.time < startTime)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
