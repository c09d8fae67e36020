/*
 * Each time the object is enabled, this fades its material's alpha up from 0 to 1 over about 0.8
 * seconds. It grows the object every frame and destroys it at the end.
 */
using System.Collections;
using UnityEngine;

public class FadeIn : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(FadeInObj(1.0f, 0.0f, 0.8f));
    }

    IEnumerator FadeInObj(float start, float end, float time)
    {
        float speed = 1.0f / time;
        // Because t runs from 1 down to 0, Lerp(1, 0, t) gives alpha 1 − t, which rises from 0
        // toward 1.
        for (float t = 1.0f; t > 0.0f; t -= Time.deltaTime * speed)
        {
            float a = Mathf.Lerp(start, end, t);
            renderer.material.color = new Color(1, 1, 1, a);
            // Growth is per frame, not per second. At 60 fps this is about 48 frames, or +0.96 on
            // each axis.
            gameObject.transform.localScale += new Vector3(0.02f, 0.02f, 0.02f);
            yield return 0;

        }
        Destroy(gameObject);
    }
}
