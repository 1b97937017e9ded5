/*
 * Shows channel-specific menu buttons and panels once the Android side reports which platform is
 * running. Start wires each assigned button to a click handler, hides every button and panel,
 * subscribes to AdMander's platform and age-text actions, then requests the agreement URL and the
 * platform. ChangePlat turns buttons on per platform string, and in its last case also opens the
 * age panel and requests its text once per app run, tracked by AdMander.isShowAge. Menu clicks go
 * to AdMander without cooldown, and OnDestroy removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 渠道管理器
/// </summary>
public class Channels : MonoBehaviour
{
    //渠道类别
    public E_Channel channelType;


    //更多游戏按钮
    public Button btn_Mor;
    //隐私协议按钮
    public Button btn_Privacy;
    //客服按钮
    public Button btn_Contact;

    //玩家投诉按键
    public Button btn_Complaints;
    //玩家投诉的面板
    public Transform ComplainPanel;
    public Button btn_ComplainClose;

    //实名认证按键
    public Button btn_hwAge;
    //实名文本展示面板
    public Transform AgePanel;
    public Text txt_AgeText;
    public Button btn_AgeClose;
    private void Start()
    {
        if (btn_Mor != null)
        {
            btn_Mor.onClick.AddListener(MoreGame);
        }
        if (btn_Privacy != null)
        {
            btn_Privacy.onClick.AddListener(Privacty);
        }
        if (btn_Contact != null)
        {
            btn_Contact.onClick.AddListener(ContactUS);
        }
        if (btn_hwAge != null)
        {
            btn_hwAge.onClick.AddListener(BtnAgeClick);
        }
        if (btn_AgeClose != null)
        {
            btn_AgeClose.onClick.AddListener(BtnAgeCloseClick);
        }
        if (btn_Complaints != null)
        {
            btn_Complaints.onClick.AddListener(BtnComplainClick);
        }
        if (btn_ComplainClose != null)
        {
            btn_ComplainClose.onClick.AddListener(BtnComplainCloseClick);
        }
        // Everything starts hidden and only ChangePlat shows buttons, so without a platform
        // callback, or with an unmatched string, they stay hidden.
        if (btn_Mor != null)
        {
            btn_Mor.gameObject.SetActive(false);
        }
        if (btn_Privacy != null)
        {
            btn_Privacy.gameObject.SetActive(false);
        }
        if (btn_Contact != null)
        {
            btn_Contact.gameObject.SetActive(false);
        }
        if (btn_hwAge != null)
        {
            btn_hwAge.gameObject.SetActive(false);
        }
        if (AgePanel != null)
        {
            AgePanel.gameObject.SetActive(false);
        }
        if (btn_Complaints != null)
        {
            btn_Complaints.gameObject.SetActive(false);
        }
        if (ComplainPanel != null)
        {
            ComplainPanel.gameObject.SetActive(false);
        }
        // Subscribing before the two requests below puts the handlers in place before the replies
        // come back.
        AdMander.Instance.platformChangeAction += ChangePlat;
        AdMander.Instance.setAgeAction += SetAgeText;

        // ChangePA fills PAURL for the privacy button; ChangePlatform leads to ChangePlat through
        // the callback.
        AdMander.Instance.ChangePA();
        AdMander.Instance.ChangePlatform();
    }
    /// <summary>
    /// 游戏切换平台，设置按钮显示
    /// </summary>
    /// <param name="str"></param>
    public void ChangePlat(string str)
    {
        // Unmatched strings change nothing. Cases only turn items on, never off, so a second
        // callback with another string adds to what is already shown.
        switch (str)
        {
            case "vivo":
                if (btn_Privacy != null)
                {
                    btn_Privacy.gameObject.SetActive(true);
                }
                if (btn_Contact != null)
                {
                    btn_Contact.gameObject.SetActive(true);
                }
                break;
            case "oppo":
                if (btn_Mor != null)
                {
                    btn_Mor.gameObject.SetActive(true);
                }
                if (btn_Privacy != null)
                {
                    btn_Privacy.gameObject.SetActive(true);
                }
                if (btn_Contact != null)
                {
                    btn_Contact.gameObject.SetActive(true);
                }
                break;
            case "huawei":
                if (btn_Complaints != null)
                {
                    btn_Complaints.gameObject.SetActive(true);
                }
                if (btn_hwAge != null)
                {
                    btn_hwAge.gameObject.SetActive(true);
                }
                // isShowAge lives on the persistent AdMander, so the panel opens automatically
                // only the first time this case runs in the app's lifetime, even after a scene
                // reload recreates this component.
                if (AdMander.Instance.isShowAge == false)
                {
                    if (AgePanel != null)
                    {
                        AgePanel.gameObject.SetActive(true);
                    }
                    AdMander.Instance.ChangeAgeText();
                    AdMander.Instance.isShowAge = true;
                }

                break;
        }
    }
    /// <summary>
    /// Unsubscribes so the long-lived AdMander stops calling this component once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        AdMander.Instance.platformChangeAction -= ChangePlat;
        AdMander.Instance.setAgeAction -= SetAgeText;
    }

    /// <summary>
    /// 更多游戏按钮点击事件
    /// </summary>
    public void MoreGame()
    {
        // false skips the ad cooldown, so every tap reaches Java.
        AdMander.Instance.BtnClick("MoreGame", false);
        Debug.Log("更多精彩");
    }
    /// <summary>
    /// 隐私协议按钮点击事件
    /// </summary>
    public void Privacty()
    {
        AdMander.Instance.PA();
    }
    /// <summary>
    /// 客服按钮点击事件
    /// </summary>
    public void ContactUS()
    {
        // Sends a fixed name through the same Java BtnClick entry point, again without cooldown.
        AdMander.Instance.BtnClick("CCTS", false);
        Debug.Log("联系客服");
    }
    /// <summary>
    /// 实名认证按键点击
    /// </summary>
    public void BtnAgeClick()
    {
        // The panel opens first and the text arrives later through SetAgeText, so it shows the
        // previous text until then.
        AgePanel.gameObject.SetActive(true);
        AdMander.Instance.ChangeAgeText();
    }
    /// <summary>
    /// 玩家投诉按键点击
    /// </summary>
    public void BtnComplainClick()
    {
        ComplainPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭实名认证文本展示面板
    /// </summary>
    public void BtnAgeCloseClick()
    {
        AgePanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// 关闭玩家投诉面板
    /// </summary>

    public void BtnComplainCloseClick()
    {
        ComplainPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// 设置实名文本
    /// </summary>
    /// <param name="ageText"></param>
    public void SetAgeText(string ageText)
    {
        // Set on every age callback, including ones requested by ChangePlat while the panel is
        // open.
        txt_AgeText.text = ageText;
    }
}
