/*
 * Bridges Unity to the Android activity: each request method gets UnityPlayer's currentActivity
 * and calls a named Java method with one string, and the public callback methods take string
 * replies back. Reward requests park the target GameObject in a list and send its instance ID,
 * method name and component type name. RewardCallBack uses these to find that object again and
 * invoke the method by reflection. BtnClick with cooling on starts a coroutine that refuses
 * further cooled clicks for a few seconds. Platform and age-text replies are forwarded through two
 * UnityAction fields, and the agreement URL is stored for PA to open.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// AdMander管理器
/// </summary>
public class AdMander : MonoBehaviour
{
    /// <summary>
    /// Set by the first AdMander to run Awake; a later copy destroys itself and leaves this
    /// pointing at the first.
    /// </summary>
    public static AdMander Instance;
    // 冷却时间
    private const float CoolingTime = 3;
    /// <summary>
    /// Counted down from CoolingTime to 0 in steps of 1 by EnterCooling.
    /// </summary>
    private float countTime;//剩余冷却时间
    /// <summary>
    /// While false, BtnClick with isCooling true drops the click entirely; clicks with isCooling
    /// false still go through.
    /// </summary>
    private bool canShowAd = true;//可以显示广告
    //存储gameObject
    private List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// 地址
    /// </summary>
    [HideInInspector]
    public string PAURL = "http://baidu.com";

    /// <summary>
    /// Raised by PlatformChangeCallBack with the platform string sent back after ChangePlatform.
    /// </summary>
    public UnityAction<string> platformChangeAction;//平台切换的委托

    [HideInInspector]
    public bool isShowAge;//是否已经展示年龄
    /// <summary>
    /// Raised by AgeTextCallBack with the text sent back after ChangeAgeText.
    /// </summary>
    public UnityAction<string> setAgeAction;//设置年龄文本
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Keeps this object, and the name handed to Java below, alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
        {
            // Hands this object's name to the activity's GetName method; each callback method
            // below takes a single string.
            jo.Call("GetName", gameObject.name);
        }
    }
    /// <summary>
    /// 进入冷却
    /// </summary>
    private IEnumerator EnterCooling()
    {
        // Set before the first yield, so a second click in the same frame is already refused.
        canShowAd = false;
        countTime = CoolingTime;
        // The counter drops by 1 once per real second, so CoolingTime 3 blocks ads for about 3
        // seconds. Realtime waits keep counting while timeScale is 0.
        while (countTime > 0)
        {
            Debug.Log($"广告冷却中，剩余时间：{countTime}");
            yield return new WaitForSecondsRealtime(1f);
            countTime--;
        }
        Debug.Log("广告冷却完成");
        canShowAd = true;
    }

    /// <summary>
    /// 点击按钮时，调用此方法
    /// </summary>
    /// <param name="ADname">需要显示的广告网格的名称</param>
    /// <param name="isCooling">是否开启冷却时间</param>
    public void BtnClick(string ADname, bool isCooling = true)
    {
        print(canShowAd);
        // With isCooling false the Java call happens every time and no cooldown starts, as
        // Channels does for its menu buttons.
        if (isCooling)
        {
            if (canShowAd)
            {
                print("------点击按钮: " + ADname + "------");
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
                {
                    jo.Call("BtnClick", ADname);    //java中的方法
                }
                // Started after the Java call, so each accepted click opens one 3-second window;
                // clicks inside it are dropped, not queued.
                StartCoroutine(EnterCooling());
            }
        }
        else
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
            {
                jo.Call("BtnClick", ADname);    //java中的方法
            }
        }
    }
    /// <summary>
    /// 主动更新显示年龄
    /// </summary>
    public void ChangeAgeText()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
        {
            // Reuses the Java BtnClick entry point with a fixed name; the text comes back later
            // through AgeTextCallBack.
            jo.Call("BtnClick", "ChangeAgeText");    //java中的方法
        }
    }
    /// <summary>
    /// 华为退出游戏
    /// </summary>
    public void GameQuit()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
        {
            // Same BtnClick entry point, with the fixed name GameQuit.
            jo.Call("BtnClick", "GameQuit");    //java中的方法
        }
    }

    /// <summary>
    /// 播放广告视频
    /// </summary>
    /// <param name="functionName">回调函数名</param>
    /// <param name="className">要回调的类名</param>
    /// <param name="target">一般传this</param>
    /// <param name="param">回调要传的参数</param>
	public void ShowReward(string functionName, string className, GameObject target, string param = null)
    {
        print("----观看奖励视频----");
        // RewardCallBack removes this entry only when a matching callback arrives and its
        // component is found.
        objects.Add(target);
        // For an object with instance ID 1234 asking for AddCoins on Shop with param 5, the string
        // is "1234,AddCoins,Shop,5"; without param it has three fields.
        string str = string.Format("{0},{1},{2}", target.GetInstanceID(), functionName, className);
        if (!string.IsNullOrEmpty(param))
        {
            // param must not contain commas: RewardCallBack reads a param only when the split
            // gives exactly four fields.
            str += "," + param;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
        {
            jo.Call("ShowReward", str);
        }
    }
    /// <summary>
    /// 视频回调
    /// </summary>
    /// <param name="message"></param>
    public void RewardCallBack(string message)
    {
        //message:0,RewardCallBack,AdMander,0
        string[] strs = message.Split(',');
        string param = null;
        // Three fields mean no parameter; any count other than four leaves param null.
        if (strs.Length == 4)
        {
            param = strs[3];
        }
        print("----视频奖励回调" + strs[1] + "----");
        Component reward = null;
        // Linear search by instance ID; the first match wins, and GetComponent by type name gives
        // null if that object lacks the component.
        foreach (GameObject o in objects)
        {
            if (o.GetInstanceID() == int.Parse(strs[0]))
            {
                reward = o.GetComponent(strs[2]);
                break;
            }
        }

        // Reached when no parked object has the ID or it has no component of the named type; the
        // list entry is kept.
        if (reward == null)
        {
            print("Cant find GameObject with instanceID: " + strs[0]);
            return;
        }
        // Removes one entry for this object before invoking, so each ShowReward call is paired
        // with one callback.
        objects.Remove(reward.gameObject);
        MethodInfo method = null;
        if (string.IsNullOrEmpty(param))
        {
            // Looks up a public method of that name taking no parameters; with a param it must
            // take exactly one string.
            method = reward.GetType().GetMethod(strs[1], System.Type.EmptyTypes);
            method.Invoke(reward, new object[] { });
        }
        else
        {
            method = reward.GetType().GetMethod(strs[1], new System.Type[] { typeof(string) });
            method.Invoke(reward, new object[] { param });
        }
    }
    /// <summary>
    /// 切换平台
    /// </summary>
    public void ChangePlatform()
    {
        print("----切换平台----");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
        {
            jo.Call("ChangePlatform");
        }
    }
    /// <summary>
    /// 切换平台回调
    /// </summary>
    /// <param name="platform">平台型号</param>
    public void PlatformChangeCallBack(string platform)
    {
        print("----切换平台至：" + platform + "----");
        // The ?. skips the call when nothing is subscribed.
        platformChangeAction?.Invoke(platform);
    }

    /// <summary>
    /// 华为切换隐私协议
    /// </summary>
    public void ChangePA()
    {
        print("----切换隐私协议----");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获得Activity
        {
            // The URL comes back via PAChangeCallBack; until then PA opens the initial PAURL
            // value.
            jo.Call("ChangePA");
        }
    }
    /// <summary>
    /// 隐私协议回调 获取URL
    /// </summary>
    /// <param name="url"></param>
    public void PAChangeCallBack(string url)
    {
        PAURL = url;
    }

    /// <summary>
    /// 显示隐私协议
    /// </summary>
    public void PA()
    {
        // Opens whatever URL the last PAChangeCallBack stored, or the initial value if none has
        // arrived.
        Application.OpenURL(PAURL);
    }

    /// <summary>
    /// Receives the text requested by ChangeAgeText and forwards it to setAgeAction listeners such
    /// as Channels.SetAgeText.
    /// </summary>
    public void AgeTextCallBack(string text)
    {
        //获取年龄文本后
        setAgeAction?.Invoke(text);
    }
}
