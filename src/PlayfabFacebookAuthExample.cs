using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The persistent data object: progress from the local save, and the Facebook and PlayFab profile
/// when signed in.
/// </summary>
public class PlayfabFacebookAuthExample : MonoBehaviour
{
    public Dictionary<string, string> playerstats = new Dictionary<string, string>();
    // Item instance id to item id.
    public Dictionary<string, string> playeritems = new Dictionary<string, string>();
    // Item id to price.
    public Dictionary<string, string> storeitems = new Dictionary<string, string>();
    public int gold;
    public bool internet;
    public string pfid = "", fbName = "", fbid = "";
    public static bool fbloggedin;
    public GameObject LeaderBoardParent, FriendProfileParent, BuyError;
    public Image profile_img;

    void Awake()
    {
        // The local save comes first, so play goes on without a connection.
        gold = PlayerPrefs.GetInt("gold", 0);
        playerstats = Load("playerstats");
        playeritems = Load("playeritems");
    }

    void Start()
    {
        FB.Init(() => FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnFacebookLogin));
    }

    void OnFacebookLogin(ILoginResult result)
    {
        fbloggedin = FB.IsLoggedIn;
        if (!fbloggedin)
        {
            // A cancelled sign-in leaves internet false.
            Debug.Log("Facebook sign-in: " + (result.Error ?? result.RawResult));
            return;
        }
        fbid = AccessToken.CurrentAccessToken.UserId;
        FB.API("/me", HttpMethod.GET, me => fbName = me.Error == null ? me.ResultDictionary["name"].ToString() : fbName);
        PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString, CreateAccount = true }, OnPlayFabLogin, OnPlayFabError);
    }

    void OnPlayFabLogin(LoginResult result)
    {
        pfid = result.PlayFabId;
        internet = true;
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest(), catalog =>
        {
            foreach (CatalogItem item in catalog.Catalog)
                storeitems[item.ItemId] = item.VirtualCurrencyPrices["GD"].ToString();
        }, OnPlayFabError);
    }

    void OnPlayFabError(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
    }

    // A dictionary is saved as one "key=value" line an entry.
    Dictionary<string, string> Load(string key)
    {
        return PlayerPrefs.GetString(key).Split('\n').Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0], l => l.Split('=')[1]);
    }

    public void SaveWithOutLoadingScene()
    {
        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetString("playerstats", string.Join("\n", playerstats.Select(p => p.Key + "=" + p.Value)));
        PlayerPrefs.SetString("playeritems", string.Join("\n", playeritems.Select(p => p.Key + "=" + p.Value)));
        PlayerPrefs.Save();
    }

    public void AddInGameCurrency(int amount)
    {
        PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { VirtualCurrency = "GD", Amount = amount }, r => Debug.Log("Gold on PlayFab: " + r.Balance), OnPlayFabError);
    }

    public void OnUpdateStats(string name, int value)
    {
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = name, Value = value } } }, r => Debug.Log(name + " sent to PlayFab"), OnPlayFabError);
    }

    public void OnClickLeaderBoard(string name)
    {
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = name, MaxResultsCount = LeaderBoardParent.transform.childCount }, result =>
        {
            // Row i shows entry i; rows without an entry are switched off.
            for (int i = 0; i < LeaderBoardParent.transform.childCount; i++)
            {
                GameObject row = LeaderBoardParent.transform.GetChild(i).gameObject;
                row.SetActive(i < result.Leaderboard.Count);
                if (i < result.Leaderboard.Count)
                    row.GetComponent<Text>().text = (result.Leaderboard[i].Position + 1) + ". " + result.Leaderboard[i].DisplayName + " : " + result.Leaderboard[i].StatValue;
            }
        }, OnPlayFabError);
    }

    public void GetFacebookPic(IGraphResult result)
    {
        if (result.Texture)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "profilepic.png"), result.Texture.EncodeToPNG());
            LoadData.loadimage = true;
        }
        else
        {
            Debug.Log(result.Error);
        }
    }

    public void LoadImageFromFile(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        if (File.Exists(path))
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            profile_img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    public void FacebookShare()
    {
        FB.ShareLink(contentTitle: "Come and play with me", callback: LogResult);
    }

    public void OnClickAppInvite()
    {
        // An invite goes to friends who don't play yet.
        FB.AppRequest("Come and play with me", new List<object> { "app_non_users" }, callback: LogResult);
    }

    public void OnClickAppRequest()
    {
        FB.AppRequest("Send me a hand", new List<object> { "app_users" }, callback: LogResult);
    }

    void LogResult(IResult result)
    {
        Debug.Log(result.Error ?? result.RawResult);
    }
}
