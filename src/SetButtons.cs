/*
 * Names and labels buttons from localization keys, where type chooses a layout of one, two or
 * three buttons.
 */
using UnityEngine;

public class SetButtons : MonoBehaviour
{
    public GameObject[] buttonPanel, buttons;    

	// Use this for initialization
	void Start () {
 		
	}	

    /// <summary>
    /// Type 1 uses buttons[0], type 2 uses buttons[1]–[2], and type 3 uses buttons[3]–[5]. With
    /// count "5" and type 2, the keys are "button51" and "button52". Other types change nothing.
    /// </summary>
    void SetButton(int type, string one, string two, string three, string count)
    {
        switch (type)
        {
            case 1: // -> 1 x 1
                buttons[0].name = one;
                buttons[0].GetComponent<UILabel>().text = Localization.Get("button" + count);
                break;
            case 2: // -> 1 x 2
                buttons[1].name = one; buttons[2].name = two;
                buttons[1].GetComponent<UILabel>().text = Localization.Get("button" + count + "1");
                buttons[2].GetComponent<UILabel>().text = Localization.Get("button" + count + "2");
                break;
            case 3: // -> 1 x 3
                buttons[3].name = one; buttons[4].name = two; buttons[5].name = three;
                buttons[3].GetComponent<UILabel>().text = Localization.Get("button" + count + "1");
                buttons[4].GetComponent<UILabel>().text = Localization.Get("button" + count + "2");
                buttons[5].GetComponent<UILabel>().text = Localization.Get("button" + count + "3");
                break;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
