// One test for each thing the scripts do, through the scene that the example loads, with the
// rules each one rests on grouped into its test. Engine state is static: each test starts a fresh run.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A reward target: two Heal overloads let the test show that a reward sent without a parameter
/// reaches the parameterless one.
/// </summary>
public class Shop : MonoBehaviour
{
    public string got;

    public void Coins(string amount) => got = "Coins " + amount;

    public void Heal() => got = "Heal";

    public void Heal(string amount) => got = "Heal " + amount;
}

public class JobTests
{
    const string URL = "https://example.com/privacy", Age = "Age rating: 12+";

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test: it clears the
    /// static scene, coroutines and call log, and drops the AdMander singleton a previous test left
    /// behind.
    /// </summary>
    public JobTests()
    {
        Engine.Restart();
        AdMander.Instance = null;
        AndroidActivity.privacyURL = URL;
        AndroidActivity.ageText = Age;
    }

    static Channels Load(string store)
    {
        AndroidActivity.store = store;
        return Scene.Load();
    }

    /// <summary>
    /// Only BtnClick calls, so the asserts ignore GetName, ChangePA and the other calls each scene
    /// load makes.
    /// </summary>
    static string[] Clicks() => AndroidActivity.calls.Where(c => c.StartsWith("BtnClick")).ToArray();

    [Fact]
    public void FirstAdManderIsKeptAndNamedToTheActivity()
    {
        Load("other");
        AdMander first = AdMander.Instance;
        // GetName is the first call the activity sees, naming the object that its replies go to.
        Assert.Equal("GetName(AdMander)", AndroidActivity.calls[0]);
        Load("other");
        Assert.Same(first, AdMander.Instance);
        Assert.Same(first, GameObject.Find("AdMander").GetComponent("AdMander"));
        // Find skips inactive objects, so null here shows that no second live AdMander came from
        // the second load.
        first.gameObject.SetActive(false);
        Assert.Null(GameObject.Find("AdMander"));
    }

    [Fact]
    public void CooldownDropsClicksForThreeRealSeconds()
    {
        Load("other");
        StringWriter log = new StringWriter();
        // Debug.Log writes to Console in the stub, so the countdown lines land in this log.
        System.Console.SetOut(log);
        // Clicks passed false skip the cooldown: free2 goes through even though ad1 has just
        // started it.
        AdMander.Instance.BtnClick("free", false);
        AdMander.Instance.BtnClick("ad1");
        AdMander.Instance.BtnClick("free2", false);
        // Each RunFrame(1) moves the real-time clock one second: ad2 comes two seconds after ad1
        // and is dropped, and ad3 comes three seconds after and passes.
        Engine.RunFrame(1);
        Engine.RunFrame(1);
        AdMander.Instance.BtnClick("ad2");
        Engine.RunFrame(1);
        AdMander.Instance.BtnClick("ad3");
        Assert.Equal(new[] { "BtnClick(free)", "BtnClick(ad1)", "BtnClick(free2)", "BtnClick(ad3)" }, Clicks());
        Assert.Contains("剩余时间：3", log.ToString());
        Assert.Contains("剩余时间：1", log.ToString());
    }

    [Fact]
    public void RewardCallsTheTargetWithOrWithoutItsParam()
    {
        Load("other");
        Shop shop = new GameObject("Shop").AddComponent<Shop>();
        AdMander.Instance.ShowReward("Coins", "Shop", shop.gameObject, "10");
        // The activity gets the target's instance ID, method, object name and param joined by
        // commas; the stub replies with that string at once, so the reward lands before the next
        // line.
        Assert.Equal($"ShowReward({shop.gameObject.GetInstanceID()},Coins,Shop,10)", AndroidActivity.calls.Last());
        Assert.Equal("Coins 10", shop.got);
        AdMander.Instance.ShowReward("Heal", "Shop", shop.gameObject);
        Assert.Equal("Heal", shop.got);

        shop.got = null;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        // An instance ID that no object in this run has is logged and reaches no target.
        AdMander.Instance.RewardCallBack("987654,Heal,Shop");
        Assert.Contains("Cant find GameObject with instanceID: 987654", log.ToString());
        Assert.Null(shop.got);
    }

    [Fact]
    public void StoreReplyReachesPlatformChangeAction()
    {
        Load("oppo");
        string store = null;
        AdMander.Instance.platformChangeAction += s => store = s;
        // The stub answers ChangePlatform with the store Load set, so the handler sees oppo.
        AdMander.Instance.ChangePlatform();
        Assert.Equal("oppo", store);
    }

    [Fact]
    public void PrivacyPageOpensTheStoresAddressOnceItIsKnown()
    {
        // Built without Load, so PA runs before any ChangePA reply has arrived and opens the
        // address the test expects as the default.
        AdMander ad = new GameObject("AdMander").AddComponent<AdMander>();
        ad.PA();
        Assert.Equal("http://baidu.com", Application.openedURL);
        ad.ChangePA();
        ad.PA();
        Assert.Equal(URL, Application.openedURL);
    }

    [Fact]
    public void AgeTextReplyReachesSetAgeAction()
    {
        Load("other");
        string text = null;
        AdMander.Instance.setAgeAction += t => text = t;
        AdMander.Instance.ChangeAgeText();
        // The age text goes out as a BtnClick whose argument is ChangeAgeText, the one click the
        // stub answers.
        Assert.Equal("BtnClick(ChangeAgeText)", Clicks().Last());
        Assert.Equal(Age, text);
    }

    [Fact]
    public void QuitTellsTheActivity()
    {
        Load("other");
        AdMander.Instance.GameQuit();
        Assert.Equal("BtnClick(GameQuit)", Clicks().Last());
    }

    [Fact]
    public void EachStoreShowsItsControlsAtSceneStart()
    {
        Channels huawei = Load("huawei");
        // Shown lists the shown controls in Channels' field order; for huawei the age text is
        // already filled from the activity's reply.
        Assert.Equal(new[] { "btn_Complaints", "btn_hwAge", "AgePanel", "txt_AgeText", "btn_AgeClose" }, Scene.Shown(huawei));
        Assert.Equal(Age, huawei.txt_AgeText.text);
        Assert.Equal(new[] { "btn_Privacy", "btn_Contact" }, Scene.Shown(Load("vivo")));
        Assert.Equal(new[] { "btn_Mor", "btn_Privacy", "btn_Contact" }, Scene.Shown(Load("oppo")));
        Assert.Empty(Scene.Shown(Load("other")));
        // The last load, for other, starts the scene with these three calls in this order.
        Assert.Equal(new[] { "GetName(AdMander)", "ChangePA()", "ChangePlatform()" }, AndroidActivity.calls.TakeLast(3));
    }

    [Fact]
    public void ChannelButtonsDoTheirJobs()
    {
        Load("oppo");
        // Tap returns false for a hidden button, so this proves btn_Privacy is shown for oppo.
        Assert.True(Scene.Tap("btn_Privacy"));
        Assert.Equal(URL, Application.openedURL);
        Scene.Tap("btn_Mor");
        Scene.Tap("btn_Contact");
        AdMander.Instance.BtnClick("ad");
        Assert.Equal(new[] { "BtnClick(MoreGame)", "BtnClick(CCTS)", "BtnClick(ad)" }, Clicks());

        Channels huawei = Load("huawei");
        Scene.Tap("btn_AgeClose");
        Assert.False(huawei.AgePanel.gameObject.activeSelf);
        // Clearing the text first shows that reopening the panel fetches the age text again.
        huawei.txt_AgeText.text = "";
        Scene.Tap("btn_hwAge");
        Assert.True(huawei.AgePanel.gameObject.activeSelf);
        Assert.Equal(Age, huawei.txt_AgeText.text);
        Scene.Tap("btn_Complaints");
        Assert.True(huawei.ComplainPanel.gameObject.activeSelf);
        Scene.Tap("btn_ComplainClose");
        Assert.False(huawei.ComplainPanel.gameObject.activeSelf);
    }

    [Fact]
    public void ReloadedSceneWorksWithTheSameAdManderAndNoSecondAgePanel()
    {
        Load("huawei");
        AdMander first = AdMander.Instance;
        Channels reloaded = Load("huawei");
        Assert.Same(first, AdMander.Instance);
        // A single handler after two loads: the destroyed scene's Channels no longer receives
        // store replies.
        Assert.Single(first.platformChangeAction.GetInvocationList());
        // After the reload the age panel is not shown at start, yet btn_hwAge still opens it with
        // the text.
        Assert.Equal(new[] { "btn_Complaints", "btn_hwAge" }, Scene.Shown(reloaded));
        Assert.True(Scene.Tap("btn_hwAge"));
        Assert.Equal(Age, reloaded.txt_AgeText.text);
    }
}
