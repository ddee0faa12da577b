/*
 * Shows one of five scale objects, chosen by an integer sent through Messenger under "SetScale".
 * Start hides all five and subscribes, and OnDestroy unsubscribes with the same name and handler.
 */
using UnityEngine;

public class Scale : MonoBehaviour {

    public GameObject[] scales;

	// Use this for initialization
	void Start () {
        // Indexes 0 to 4 are used directly, so scales needs at least five elements.
        scales[0].SetActive(false);
        scales[1].SetActive(false);
        scales[2].SetActive(false);
        scales[3].SetActive(false);
        scales[4].SetActive(false);
        Messenger.AddListener<int>("SetScale", SetScale);
    }

    private void OnDestroy()
    {
        // Must match the Start registration exactly (name, type argument and method) for the
        // listener to be removed.
        Messenger.RemoveListener<int>("SetScale", SetScale);
    }

    void SetScale(int d)
    {
        print(d);
        // Values 40, 60, 70, 80 and 85 map to indexes 0 to 4; for example, 70 shows scales[2] and
        // hides the rest. Any other value changes nothing, leaving the previous choice on screen.
        if (d == 40)
        {
            scales[0].SetActive(true);
            scales[1].SetActive(false);
            scales[2].SetActive(false);
            scales[3].SetActive(false);
            scales[4].SetActive(false);
        }
        else if (d == 60)
        {
            scales[0].SetActive(false);
            scales[1].SetActive(true);
            scales[2].SetActive(false);
            scales[3].SetActive(false);
            scales[4].SetActive(false);
        }
        else if (d == 70)
        {
            scales[0].SetActive(false);
            scales[1].SetActive(false);
            scales[2].SetActive(true);
            scales[3].SetActive(false);
            scales[4].SetActive(false);
        }
        else if (d == 80)
        {
            scales[0].SetActive(false);
            scales[1].SetActive(false);
            scales[2].SetActive(false);
            scales[3].SetActive(true);
            scales[4].SetActive(false);
        }
        else if (d == 85)
        {
            scales[0].SetActive(false);
            scales[1].SetActive(false);
            scales[2].SetActive(false);
            scales[3].SetActive(false);
            scales[4].SetActive(true);
        }

    }
}
