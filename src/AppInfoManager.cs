/*
 * Drives an app-info screen. It opens the privacy or service-agreement panel in the language
 * chosen by GameHelp.Language, and hides both language variants on back. Opening a panel hides
 * tutorialPanelBackBtn and each back action shows it again, so the two calls pair up. A version
 * tip appears after two quick clicks, using a click counter shared by ShowSdkVersion and
 * CountClear, which OnDisable resets along with the tip panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AppInfoManager : MonoBehaviour
{
    public GameObject privacyPolicyPanel_EN;

    public GameObject privacyPolicyPanel_CN;

    public GameObject userServiceAgreementPanel_EN;

    public GameObject userServiceAgreementPanel_CN;

    public GameObject tutorialPanelBackBtn;

    private int clickVersionTextNum;

    public GameObject sdkVersionTipPanle;

    public UILabel label_sdkVersion;

    private void OnEnable()
    {
    }

    public void ClickPrivacyPolicy()
    {
        if (GameHelp.Language == 0)
        {
            privacyPolicyPanel_CN.SetActive(true);
            tutorialPanelBackBtn.SetActive(false);
        }
        else
        {
            privacyPolicyPanel_EN.SetActive(true);
            tutorialPanelBackBtn.SetActive(false);
        }
    }

    public void ClickUserService()
    {
        if (GameHelp.Language == 0)
        {
            userServiceAgreementPanel_CN.SetActive(true);
            tutorialPanelBackBtn.SetActive(false);
        }
        else
        {
            userServiceAgreementPanel_EN.SetActive(true);
            tutorialPanelBackBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Hides both language variants because it does not track which one was opened.
    /// </summary>
    public void ClickPrivacyPolicyBack()
    {
        privacyPolicyPanel_CN.SetActive(false);
        privacyPolicyPanel_EN.SetActive(false);
        tutorialPanelBackBtn.SetActive(true);
    }

    public void ClickUserServiceBack()
    {
        userServiceAgreementPanel_CN.SetActive(false);
        userServiceAgreementPanel_EN.SetActive(false);
        tutorialPanelBackBtn.SetActive(true);
    }

    /// <summary>
    /// Two clicks within one second show the tip. The first click (count 0) restarts CountClear and
    /// makes the count 1. A second click before that second elapses makes it 2, resets it to 0,
    /// fills the label and starts the three-second auto-hide. If CountClear finishes first, the
    /// count returns to 0 and clicking starts over.
    /// </summary>
    public void ShowSdkVersion()
    {
        if (clickVersionTextNum == 0)
        {
            StopCoroutine("CountClear");
            StartCoroutine("CountClear");
        }

        clickVersionTextNum++;
        if (clickVersionTextNum > 1)
        {
            clickVersionTextNum = 0;
            label_sdkVersion.text = "UnityBluetoothSDK v1.1.0_Interior(Android v1.1)";
            sdkVersionTipPanle.SetActive(true);
            StopCoroutine("AutoVisiableSdkVersion");
            StartCoroutine("AutoVisiableSdkVersion");
        }
    }

    private IEnumerator CountClear()
    {
        yield return new WaitForSeconds(1f);
        clickVersionTextNum = 0;
    }

    private IEnumerator AutoVisiableSdkVersion()
    {
        yield return new WaitForSeconds(3f);
        sdkVersionTipPanle.SetActive(false);
    }

    private void OnDisable()
    {
        StopCoroutine("AutoVisiableSdkVersion");
        sdkVersionTipPanle.SetActive(false);
        clickVersionTextNum = 0;
    }
}
