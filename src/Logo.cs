/*
 * Runs the startup sequence. Awake hides the audio tip and both agreement panels, Start picks the
 * localisation from the system language, and a coroutine then plays an intro movie and calls
 * PlayCGCallBack. On a first installation that callback shows the Chinese or English agreement
 * panel and waits for a button. Otherwise, or once the user agrees, it shows the audio tip and
 * loads scene 1 five seconds later. GameHelp.Language, set in Start, decides which language's
 * panels every button handler touches, and declining twice quits the app.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    float iphoneResolution = 9 / 16; //iphone默认分辨率
    float ipadResolution = 3 / 4; //iPad默认分辨率

    float screenResolution;//当前手机分辨率
    public GameObject openAudioTipLabel;

    public GameObject agreementPanel_CN;
    public GameObject agreementPanel_EN;

    public GameObject userServicePanel_CN;
    public GameObject privacyPolicyPanel_CN;

    public GameObject userServicePanel_EN;
    public GameObject privacyPolicyPanel_EN;

    
    public GameObject agreement_CN;
    public GameObject agreement_EN;


    public GameObject agreementTip_CN;
    public GameObject agreementTip_EN;

    public UILabel label_Tips_cn;
    public UILabel label_Tips_en;

    string movie_4_3 = "4_3_1.mp4";
    string movie_16_9 = "16_9.mp4";

    /// <summary>
    /// Rich-text markup for the UILabel: bracketed hex codes start colour runs and [-] closes the
    /// latest one.
    /// </summary>
    string agreemenytTips_cn = "[000000]亲，感谢您对BrainLink教程一直以来的信任！\n" +
            "我们依据最新的监管要求更新[50BCDC]《用户协议》[-]以及[50BCDC]《隐私政策》[-]全部条款，特向您说明如下：[-]" +
            "[000000]\n1.为向您提供脑波检测相关基本功能，我们会收集使用必要的信息； " +
            "\n2.基于您的明示授权，我们可能会获取您的位置（保证蓝牙连接顺利等）等信息，您有权拒绝或取消授权；" +
            " [-][000000]\n3.我们会采取业界先进的安全措施保护您的信息安全； " +
            "\n4.未经您同意，我们不会从第三方处获取、共享或向其提供您的信息；[-]";

    string agreemenytTips_en = "[000000]Thank you for trusting BrainLink Tutorial!\n" +
            "\n" +
            "We updated [50BCDC]'User Agreement'[-] and [50BCDC]'Privacy Policy'[-] based on the latest regulatory requirements" +
            "\n" +
            "\n1. To provide basic brain wave detection function, we will collect the necessary information to use;" +
            "\n" +
            "\n2. Based on your authorization, we may get to your location(to ensure a smooth Bluetooth connection, etc.) and other information, you have the right to refuse or cancel the authorization;" +
            "\n" +
            "\n3. We will take the industry's most advanced security measures to protect your information security;" +
            "\n" +
            "\n4. Without your consent, we will not obtain from third parties, share or provide your information;[-]";
    // Use this for initialization
    private void Awake()
    {
        openAudioTipLabel.SetActive(false);
        agreementPanel_CN.SetActive(false);
        agreementPanel_EN.SetActive(false);
        agreementTip_CN.SetActive(false);
        agreementTip_EN.SetActive(false);
    }

    void Start()
    {
        print(Application.systemLanguage.ToString());
        print(Application.systemLanguage.ToString()== "ChineseTraditional");
        // The comparison is on the enum name string. Chinese and ChineseSimplified map to the same
        // settings, and ChineseTraditional differs only in the "TC" localisation.
        if (Application.systemLanguage.ToString() == "Chinese")
        {
            Localization.language = "Chinese";
            GameHelp.Language = 0;
            label_Tips_cn.text = agreemenytTips_cn;
        }
        else if (Application.systemLanguage.ToString() == "ChineseSimplified")
        {
            Localization.language = "Chinese";
            GameHelp.Language = 0;
            label_Tips_cn.text = agreemenytTips_cn;
        }
        else if (Application.systemLanguage.ToString() == "ChineseTraditional")
        {
            Localization.language = "TC";
            GameHelp.Language = 0;
            label_Tips_cn.text = agreemenytTips_cn;
        }
        else if (Application.systemLanguage.ToString() == "English")
        {
            Localization.language = "English";
            GameHelp.Language = 1;
            label_Tips_en.text = agreemenytTips_en;
        }
        else
        {
            // Any other system language gets the Japanese localisation and Language 2 but fills
            // the English tip label. Because the handlers only test Language == 0, it also uses
            // the _EN panels.
            Localization.language = "Japanese";
            GameHelp.Language = 2;
            label_Tips_en.text = agreemenytTips_en;
        }
        // The movie's callback is what leads on to the agreement check or the scene load.
        StartCoroutine(AndroidPlayMovie(PlayCGCallBack));
        print(Application.systemLanguage.ToString());
        

    }

     IEnumerator PlayCGCallBack_ios()
    {
        yield return new WaitForSeconds(0.5f);
        PlayCGCallBack();
    }

    //安卓清晰度会被系统压缩，导致模糊，强制横屏后问题解决
    IEnumerator AndroidPlayMovie(Action callBack)
    {
        // Landscape is forced only for playback and set back to AutoRotation afterwards, with two
        // end-of-frame waits around each orientation change before the next step.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // On handheld platforms playback pauses the app, so the lines after this run once the
        // movie ends.
        Handheld.PlayFullScreenMovie(movie_16_9,Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Screen.orientation = ScreenOrientation.AutoRotation;
        if (callBack != null)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame(); 
            callBack();
        }
    }

    private void PlayCGCallBack()
    {
        // GetInt gives 0 for a missing key, so a fresh install shows the agreement; only
        // ClickAgreeAgreement sets the flag to 1.
        if (PlayerPrefs.GetInt("ifFirstInstallation") == 0)
        {
            if (GameHelp.Language == 0)
            {
                agreement_CN.SetActive(true);
                // The refusal tip starts hidden; ClickNotAgreeAgreement swaps it in for the
                // agreement.
                agreementTip_CN.SetActive(false);
                agreementPanel_CN.SetActive(true);
            }
            else
            {
                agreement_EN.SetActive(true);
                agreementTip_EN.SetActive(false);
                agreementPanel_EN.SetActive(true);
            }
        }
        else
        {
            openAudioTipLabel.SetActive(true);
        // Invoke looks Load up by name after 5 seconds, so renaming Load breaks the scene change.
        Invoke("Load",5);
        }

    }

    public void ClickAgreeAgreement()
    {
        if (GameHelp.Language == 0)
        {
            agreementPanel_CN.SetActive(false);
        }
        else
        {
            agreementPanel_EN.SetActive(false);
        }

        // Persisting the flag skips the agreement on every later launch.
        PlayerPrefs.SetInt("ifFirstInstallation", 1);
        openAudioTipLabel.SetActive(true);
        Invoke("Load", 5);
    }

    /// <summary>
    /// The first refusal only replaces the agreement with a tip; ClickNotAgreeAgreementAgain, the
    /// second refusal, quits.
    /// </summary>
    public void ClickNotAgreeAgreement()
    {
        Debug.Log("不同意");
        if (GameHelp.Language == 0)
        {
            agreement_CN.SetActive(false);
            agreementTip_CN.SetActive(true);
        }
        else
        {
            agreement_EN.SetActive(false);
            agreementTip_EN.SetActive(true);
        }
    }

    public void ClickNotAgreeAgreementAgain()
    {
        Debug.Log("仍不同意,Quit");
        Application.Quit();
    }

    /// <summary>
    /// The user service and privacy policy buttons each hide the agreement while their panel is
    /// open. The matching Back handler reverses both, so only one of the two is visible at a time.
    /// </summary>
    public void ClickUserService_CNBtn()
    {
        userServicePanel_CN.SetActive(true);
        agreement_CN.SetActive(false);
    }
    public void UserService_CNPanelBack()
    {
        userServicePanel_CN.SetActive(false);
        agreement_CN.SetActive(true);
    }

    public void ClickUserServiceBtn_EN()
    {
        userServicePanel_EN.SetActive(true);
        agreement_EN.SetActive(false);
    }

    public void ClickUserServicePanelBack_En()
    {
        userServicePanel_EN.SetActive(false);
        agreement_EN.SetActive(true);
    }

    public void ClickPrivacyPolicy_CNBtn()
    {
        Debug.Log("Privacy Policy");
        privacyPolicyPanel_CN.SetActive(true);
        agreement_CN.SetActive(false);
    }
    public void PrivacyPolicyPanel_CNBack()
    {
        Debug.Log("Privacy Policy");
        privacyPolicyPanel_CN.SetActive(false);
        agreement_CN.SetActive(true);
    }

    public void ClickPrivacyPolicyBtn_EN()
    {
        privacyPolicyPanel_EN.SetActive(true);
        agreement_EN.SetActive(false);
    }

    public void ClickPrivacyPolicyPanelBack_EN()
    {
        privacyPolicyPanel_EN.SetActive(false);
        agreement_EN.SetActive(true);
    }

    void Load()
    {
        // Loads by build index 1, so the scene order in the build settings decides the target.
        SceneManager.LoadScene(1);
    }
}
