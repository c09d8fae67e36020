/*
 * Once, at start, this fades the material's alpha from 1 to 0 over about 4 seconds and then
 * destroys the object.
 */
using System.Collections;
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(FadeOutObj(1.0f, 0.0f, 4.0f));
    }

    IEnumerator FadeOutObj(float start, float end, float time)
    {
        float speed = 1.0f / time;
        // Each frame adds deltaTime / 4 to t, and alpha is 1 − t.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * speed)
        {
            float a = Mathf.Lerp(start, end, t);
            renderer.material.color = new Color(1, 1, 1, a);
            yield return 0;
            
        }
        Destroy(gameObject);
    }
}
