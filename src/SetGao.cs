/*
 * Sets the UIAnchor's camera to whichever Camera is sent through Messenger as "SetAnchor".
 */
using UnityEngine;

public class SetGao : MonoBehaviour
{
    public UIAnchor ua;
    // Use this for initialization
    void Awake()
    {
        Messenger.AddListener<Camera>("SetAnchor", SetAnchor);
    }

    void SetAnchor(Camera c)
    {
        ua.uiCamera = c;

    }
}
