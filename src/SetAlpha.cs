/*
 * Fades the renderer's material in by steps after delayTime and, unless unHide is set, fades it
 * back out after delayTime1. Start calls Show, which starts the fade coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetAlpha : MonoBehaviour {

    public float time;
    public float delayTime;
    public float delayTime1;
    public int timeCount;
    Material material;
    float count;
    float alpha;
    Color cc;
    public bool isShow;
    public bool unHide;
	// Use this for initialization
	void Start () {
        material = GetComponent<MeshRenderer>().material;
        // count is the number of steps per fade. For example, time 1 and timeCount 50 give 50
        // steps of 0.02 alpha, at least 0.01 seconds apart.
        count = time * timeCount;
        Show();
	}

    public void Show()
    {
        StartCoroutine(SetMaterial());
    }

    IEnumerator SetMaterial()
    {
        yield return new WaitForSeconds(delayTime);
        for (int i=0;i<count;i++)
        {
            cc = material.GetColor("_Color");
            // Each step is added to the current alpha, so a material starting at 0 reaches 1 after
            // count steps.
            alpha = cc.a + 1 / count;
            material.SetColor("_Color", new Color(cc.r, cc.g, cc.b, alpha));
            yield return new WaitForSeconds(0.01f);
        }
        if (!unHide)
        {
            yield return new WaitForSeconds(delayTime1);
            for (int i = 0; i < count; i++)
            {
                cc = material.GetColor("_Color");
                alpha = cc.a - 1 / count;
                material.SetColor("_Color", new Color(cc.r, cc.g, cc.b, alpha));
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
