/*
 * Drives a head model from orientation readings taken from ThinkGearManager.instance and colours
 * it by state. Start shows the clickE hint only on the first run, tracked with the "clicke"
 * PlayerPrefs key. SetRotate records the current x, y, z readings as a baseline and restarts the
 * SetHead coroutine. Each frame, SetHead picks one EM animator bool and rotates headR by the
 * difference between the live readings and that baseline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Head : MonoBehaviour {


    public float[] zlist = new float[5];

    public GameObject headR;
    public float x;
    public float y;
    public float z;

    float x1;
    float y1;
    float z1;
    bool isRelly;
    public float x2;
    public float y2;
    public float z2;
    public float[] xlist;
    public float[] ylist;
    int xcount;
    int ycount;
    int zcount;
    Quaternion targetAngels;

    public Animator Blink;
    public Animator EM;

    public GameObject clickE;

    Coroutine headRoutine;

    void Start()
    {
        // GetInt returns 0 when the key is absent, so the hint stays visible only on the first
        // launch; the key is then set to 1.
        if (PlayerPrefs.GetInt("clicke") == 0)
        {
            PlayerPrefs.SetInt("clicke", 1);
        }
        else
        {
            clickE.SetActive(false);
        }
    }

    public void SetRotate()
    {
        clickE.SetActive(false);
        // Stopping the earlier coroutine keeps a single SetHead loop writing to headR when
        // SetRotate is called again.
        if (headRoutine != null)
        {
            StopCoroutine(headRoutine);
        }
        isRelly = true;
        // These readings become the zero point, and every later rotation is an offset from them.
        x1 = ThinkGearManager.instance.Getxvalue4_0();
        y1 = ThinkGearManager.instance.Getyvalue4_0();
        z1 = ThinkGearManager.instance.Getzvalue4_0();
        print("fangxiang2222222   " + x1 + "   " + y1 + "    " + z1);
        headR.transform.localRotation = new Quaternion(0, 0, 0, 0);
        headRoutine = StartCoroutine(SetHead());
    }

    IEnumerator SetHead()
    {
        while (true)
        {
            print("fangxiang;   " + x + "   " + y + "    " + z + "  ==================" + x1 + "  " + y1 + "     " + z1);
            print("att;   " + ThinkGearManager.instance.GetAttention() + " med  " + ThinkGearManager.instance.GetMeditation()+" ap   "+ThinkGearManager.instance.GetAp4_0());
            // Checks run in priority order and exactly one bool ends true. With attention 85 and
            // meditation 90, red wins because attention is tested first.
            if (ThinkGearManager.instance.GetAttention() >= 80)
            {
                EM.SetBool("black", false);
                EM.SetBool("red", true);
                EM.SetBool("blue", false);
                EM.SetBool("green", false);
            }
            else if (ThinkGearManager.instance.GetMeditation() >= 80)
            {
                EM.SetBool("black", false);
                EM.SetBool("red", false);
                EM.SetBool("blue", true);
                EM.SetBool("green", false);
            }
            else if (ThinkGearManager.instance.GetAp4_0() == 4)
            {
                EM.SetBool("black", false);
                EM.SetBool("red", false);
                EM.SetBool("blue", false);
                EM.SetBool("green", true);
            }
            else
            {
                EM.SetBool("black", true);
                EM.SetBool("red", false);
                EM.SetBool("blue", false);
                EM.SetBool("green", false);
            }
            
            x = ThinkGearManager.instance.Getxvalue4_0();
            y = ThinkGearManager.instance.Getyvalue4_0();
            z = ThinkGearManager.instance.Getzvalue4_0();

            // Offsets from the baseline: x1 = 10 and x = 25 give x2 = 15, which is applied below
            // as a local X angle of -15.
            x2 = x - x1;
            y2 = y - y1;
            z2 = z - z1;
            targetAngels = Quaternion.Euler(x2, -y2, z2);
            print("fangxiang--------------------;   " + x2 + "   " + -y2 + "    " + z2 + "  ++++++++++++++"+xcount);
            if (isRelly)
            {
                headR.transform.localEulerAngles = new Vector3( -x2, -y2, z2);
            }

                // Yields once per frame, so the readings and colour refresh every frame until the
                // coroutine is stopped.
                yield return null;
            print("headR.transform.rotation   ===========    " + headR.transform.rotation);
            Debug.Log("localEulerAngles == " + headR.transform.localEulerAngles);
        }

    }
}
