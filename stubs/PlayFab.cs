// A plain stand-in for the PlayFab SDK and its server, a game's server: in memory for the run, with
// the SDK's request/callback shape. An account is found or made for the Facebook user of the
// token; the catalog comes from catalog.txt beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using PlayFab.ClientModels;

namespace PlayFab.ClientModels
{
    public class LoginWithFacebookRequest { public string AccessToken; public bool CreateAccount; }
    public class LoginResult { public string PlayFabId; }
    public class GetCatalogItemsRequest { }
    public class CatalogItem { public string ItemId; public Dictionary<string, uint> VirtualCurrencyPrices; }
    public class GetCatalogItemsResult { public List<CatalogItem> Catalog; }
    public class StatisticUpdate { public string StatisticName; public int Value; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }
    public class AddUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class ModifyUserVirtualCurrencyResult { public int Balance; }
    public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount; }
    public class PlayerLeaderboardEntry { public string DisplayName; public int Position, StatValue; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
}

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public string GenerateErrorReport() => ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        class Account
        {
            public string id, name;
            public Dictionary<string, int> stats = new Dictionary<string, int>(), currency = new Dictionary<string, int>();
        }

        static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        static Account current;

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            current = null;
            if (token == null || token.TokenString != request.AccessToken)
            {
                errorCallback(new PlayFabError { ErrorMessage = "Invalid Facebook access token" });
                return;
            }
            if (!accounts.TryGetValue(token.UserId, out current) && request.CreateAccount)
                current = accounts[token.UserId] = new Account { id = (0xA000 + accounts.Count).ToString("X"), name = FB.UserName };
            if (current == null)
                errorCallback(new PlayFabError { ErrorMessage = "User not found" });
            else
                resultCallback(new LoginResult { PlayFabId = current.id });
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (SignedIn(errorCallback))
                resultCallback(new GetCatalogItemsResult
                {
                    Catalog = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "catalog.txt")).Select(l => l.Split(' '))
                        .Select(f => new CatalogItem { ItemId = f[0], VirtualCurrencyPrices = new Dictionary<string, uint> { [f[1]] = uint.Parse(f[2]) } }).ToList()
                });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback))
                return;
            foreach (StatisticUpdate s in request.Statistics)
                current.stats[s.StatisticName] = s.Value;
            resultCallback(new UpdatePlayerStatisticsResult());
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback))
                return;
            current.currency[request.VirtualCurrency] = current.currency.GetValueOrDefault(request.VirtualCurrency) + request.Amount;
            resultCallback(new ModifyUserVirtualCurrencyResult { Balance = current.currency[request.VirtualCurrency] });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (SignedIn(errorCallback))
                resultCallback(new GetLeaderboardResult
                {
                    Leaderboard = accounts.Values.Where(a => a.stats.ContainsKey(request.StatisticName))
                        .OrderByDescending(a => a.stats[request.StatisticName]).Skip(request.StartPosition).Take(request.MaxResultsCount ?? 100)
                        .Select((a, i) => new PlayerLeaderboardEntry { DisplayName = a.name, Position = request.StartPosition + i, StatValue = a.stats[request.StatisticName] }).ToList()
                });
        }

        static bool SignedIn(Action<PlayFabError> errorCallback)
        {
            if (current == null)
                errorCallback(new PlayFabError { ErrorMessage = "Must be logged in to call this method" });
            return current != null;
        }
    }
}
