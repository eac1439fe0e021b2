/*
 * Destroys its GameObject once the accumulated frame time reaches LIFE_TIME, ten seconds.
 */
using UnityEngine;

public class CleanUpTimer : MonoBehaviour {
    private float timePassed = 0.0f;
    private const float LIFE_TIME= 10.0f;

    void Update()
    {
        timePassed += Time.deltaTime;

        if (timePassed >= LIFE_TIME)
        {
            Destroy(gameObject);
        }
    }
}
