// Stand-in for the GameSparks back end (host side): one player account, goods, leaderboards, friends and
// challenges in memory; answers the requests, records and applies the game's own events, delivers messages.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Messages;
using Map = System.Collections.Generic.Dictionary<string, object>;

namespace GameSparks.Core
{
    public static class GSBackend
    {
        public static string UserId;
        public static string DisplayName;
        /// <summary>Currency[1] to Currency[6]; slot 0 is unused.</summary>
        public static long[] Currency;
        public static Dictionary<string, long> OwnedGoods;
        /// <summary>"FB", "GY", "GC" to the player's id there.</summary>
        public static Dictionary<string, string> ExternalIds;
        public static string Country;
        public static List<string> Achievements;
        public static Map ScriptData;
        /// <summary>False until the first authentication, which answers newPlayer.</summary>
        public static bool Registered;
        public static bool Authenticated;
        public static List<Map> Catalogue;
        /// <summary>Short code to entries (userId, userName, Score, externalIds).</summary>
        public static Dictionary<string, List<Map>> Leaderboards;
        public static List<Map> Friends;
        public static List<Map> Challenges;
        /// <summary>Every LogEventRequest and LogChallengeEventRequest sent, as sent (and applied).</summary>
        public static List<GSData> Events;
        /// <summary>Every request sent, as sent.</summary>
        public static List<GSData> Requests;

        static GSBackend()
        {
            Clear();
        }

        /// <summary>A fresh back end and logged-out SDK; the SDK's message listeners are dropped too.</summary>
        public static void Reset()
        {
            Clear();
            foreach (Type type in typeof(GSMessage).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(GSMessage))))
            {
                type.GetField("Listener")?.SetValue(null, null);
            }
        }

        public static void AddGood(string shortCode, string name, string tags = null, long? currency1Cost = null,
            long? currency2Cost = null, long? currency3Cost = null, long? currency6Cost = null)
        {
            long?[] costs =
            {
                currency1Cost, currency2Cost, currency3Cost, null, null, currency6Cost
            };
            Map good = new Map { ["shortCode"] = shortCode, ["name"] = name, ["tags"] = tags };
            for (int i = 0; i < costs.Length; i++)
            {
                if (costs[i] != null)
                {
                    good["currency" + (i + 1) + "Cost"] = costs[i].Value;
                }
            }
            Catalogue.Add(good);
        }

        /// <summary>Adds or replaces the user's entry on the leaderboard, creating the board.</summary>
        public static void AddEntry(string leaderboard, string userId, string userName, long score,
            Dictionary<string, string> externalIds = null)
        {
            if (!Leaderboards.ContainsKey(leaderboard))
            {
                Leaderboards[leaderboard] = new List<Map>();
            }
            Leaderboards[leaderboard].RemoveAll(entry => (string)entry["userId"] == userId);
            Leaderboards[leaderboard].Add(new Map
            {
                ["userId"] = userId, ["userName"] = userName, ["Score"] = score,
                ["externalIds"] = externalIds ?? new Dictionary<string, string>()
            });
        }

        public static void AddFriend(string id, string displayName, Dictionary<string, string> externalIds = null)
        {
            Friends.Add(new Map
            {
                ["id"] = id, ["displayName"] = displayName,
                ["externalIds"] = externalIds ?? new Dictionary<string, string>()
            });
        }

        /// <summary>Adds a challenge instance; the returned map may take more keys (endDate, shortCode).</summary>
        public static Map AddChallenge(string challengeId, string state, string challengerId,
            string challengerName, string challengedId, string challengedName, string nextPlayer = null,
            Map scriptData = null)
        {
            Map challenge = new Map
            {
                ["challengeId"] = challengeId, ["state"] = state, ["challenger"] = Who(challengerId, challengerName),
                ["challenged"] = new List<object> { Who(challengedId, challengedName) }, ["nextPlayer"] = nextPlayer,
                ["scriptData"] = scriptData ?? new Map()
            };
            Challenges.Add(challenge);
            return challenge;
        }

        /// <summary>Delivers a built-in message to the game by its class name ("ChallengeWonMessage") through its Listener.</summary>
        public static void Deliver(string messageType, Map data = null)
        {
            GSData message = Copy(data ?? new Map());
            message.BaseData["@class"] = "." + messageType;
            Type type = typeof(GSMessage).Assembly.GetType("GameSparks.Api.Messages." + messageType);
            ((GSMessage)Activator.CreateInstance(type, message)).NotifyListeners();
        }

        internal static GSData Answer(GSData sent)
        {
            GSData request = Copy(sent.BaseData);
            Requests.Add(request);
            string type = request.GetString("@class");
            bool logIn = type == ".DeviceAuthenticationRequest" || type == ".FacebookConnectRequest" ||
                type == ".GooglePlayConnectRequest";
            Map answer = Authenticated || logIn ? Handle(type, request) : Error("authentication", "NOTAUTHORIZED");
            answer["@class"] = type.Replace("Request", "Response");
            return Copy(answer);
        }

        private static Map Handle(string type, GSData request)
        {
            Map answer = new Map();
            switch (type)
            {
                case ".FacebookConnectRequest":
                case ".GooglePlayConnectRequest":
                case ".DeviceAuthenticationRequest":
                    // All three log-ins reach the one account held here, with no device id read
                    // and no token checked, whereas the service finds or creates a player for each
                    // device or network account.
                    string system = type == ".FacebookConnectRequest" ? "FB" : "GY";
                    if (type != ".DeviceAuthenticationRequest" && !ExternalIds.ContainsKey(system))
                    {
                        // The token or code itself is stored as the external id, and only when
                        // none is linked yet for that system, whereas the service stores the
                        // player's id on that network.
                        ExternalIds[system] = request.GetString(system == "FB" ? "accessToken" : "code");
                    }
                    if (!Registered && request.ContainsKey("displayName"))
                    {
                        DisplayName = request.GetString("displayName");
                    }
                    // Only newPlayer and userId are answered; the service's answer also carries
                    // authToken and displayName.
                    answer["newPlayer"] = !Registered;
                    answer["userId"] = UserId;
                    Registered = true;
                    Authenticated = true;
                    return answer;
                case ".AccountDetailsRequest":
                    answer["userId"] = UserId;
                    answer["displayName"] = DisplayName;
                    for (int i = 1; i <= 6; i++)
                    {
                        answer["currency" + i] = Currency[i];
                    }
                    answer["virtualGoods"] = OwnedGoods;
                    answer["externalIds"] = ExternalIds;
                    answer["location"] = new Map { ["country"] = Country };
                    answer["achievements"] = Achievements;
                    answer["scriptData"] = ScriptData;
                    return answer;
                case ".ListVirtualGoodsRequest":
                    answer["virtualGoods"] = Catalogue;
                    return answer;
                case ".BuyVirtualGoodsRequest":
                    return Buy(request.GetString("shortCode"), request.GetLong("currencyType") ?? 1,
                        request.GetLong("quantity") ?? 1);
                case ".ChangeUserDetailsRequest":
                    DisplayName = request.GetString("displayName");
                    return answer;
                case ".SocialDisconnectRequest":
                    bool linked = ExternalIds.Remove(request.GetString("systemId"));
                    return linked ? answer : Error("systemId", "NOT_CONNECTED");
                case ".ListLeaderboardsRequest":
                    answer["leaderboards"] = Leaderboards.Keys.Select(board => new Map { ["shortCode"] = board })
                        .ToList();
                    return answer;
                case ".LeaderboardsEntriesRequest":
                    foreach (string code in request.GetStringList("leaderboards").Where(Leaderboards.ContainsKey))
                    {
                        answer[code] = Ranked(code, false).Where(entry => (string)entry["userId"] == UserId).ToList();
                    }
                    return answer;
                case ".AroundMeLeaderboardRequest":
                case ".LeaderboardDataRequest":
                    return Leaderboard(request, type == ".AroundMeLeaderboardRequest");
                case ".ListGameFriendsRequest":
                    answer["friends"] = Friends;
                    return answer;
                case ".CreateChallengeRequest":
                    // Only the first user challenged takes part, whereas the service lets a
                    // challenge name several. The id is numbered from the instance count, so with
                    // two instances held the new one is challenge-3, whereas the service gives
                    // generated ids.
                    string challenged = request.GetStringList("usersToChallenge").FirstOrDefault();
                    string id = "challenge-" + (Challenges.Count + 1);
                    Map created = AddChallenge(id, "ISSUED", UserId, DisplayName, challenged,
                        Friends.Where(friend => (string)friend["id"] == challenged)
                            .Select(friend => (string)friend["displayName"]).FirstOrDefault(), challenged);
                    created["shortCode"] = request.GetString("challengeShortCode");
                    created["endDate"] = request.GetString("endTime");
                    answer["challengeInstanceId"] = id;
                    return answer;
                case ".AcceptChallengeRequest":
                case ".WithdrawChallengeRequest":
                    // Any issued instance is accepted or withdrawn for whoever asks, whereas the
                    // service lets only a challenged player accept and only the challenger
                    // withdraw.
                    Map issued = Challenges.FirstOrDefault(challenge => (string)challenge["state"] == "ISSUED" &&
                        (string)challenge["challengeId"] == request.GetString("challengeInstanceId"));
                    if (issued == null)
                    {
                        return Error("challengeInstanceId", "INVALID");
                    }
                    issued["state"] = type == ".AcceptChallengeRequest" ? "RUNNING" : "WITHDRAWN";
                    return answer;
                case ".ListChallengeRequest":
                    List<string> states = request.GetStringList("states");
                    answer["challengeInstances"] = Challenges
                        .Where(challenge => states == null || states.Contains((string)challenge["state"])).ToList();
                    answer["scriptData"] = ScriptData;
                    return answer;
                case ".LogEventRequest":
                case ".LogChallengeEventRequest":
                    Events.Add(request);
                    Apply(request);
                    answer["scriptData"] = new Map();
                    return answer;
                default:
                    return answer;
            }
        }

        /// <summary>Applies one of the game's events to the account by its plain meaning.</summary>
        private static void Apply(GSData request)
        {
            // Event keys with no case here change nothing, whereas on the service each event runs
            // the game's cloud code.
            switch (request.GetString("eventKey"))
            {
                case "Properties":
                    foreach (string flag in new[] { "DisplayNameSet", "AdsDisabled" }.Where(request.ContainsKey))
                    {
                        ScriptData[flag] = request.GetString(flag) == "true";
                    }
                    if (request.ContainsKey("DailyCollected"))
                    {
                        ScriptData["DailyAvailable"] = false;
                    }
                    foreach (string level in new[] { "LevelCompleted", "RewardCollected" }.Where(request.ContainsKey))
                    {
                        ScriptData[level] = Math.Max(Number(ScriptData, level), request.GetLong(level).Value);
                    }
                    if (request.ContainsKey("DailyChallengeProgress"))
                    {
                        ScriptData["DailyChallengeProgress"] = Number(ScriptData, "DailyChallengeProgress") +
                            request.GetLong("DailyChallengeProgress").Value;
                    }
                    object listed;
                    List<Map> active = ScriptData.TryGetValue("ActiveChallenges", out listed)
                        ? (List<Map>)listed
                        : new List<Map>();
                    active.RemoveAll(challenge => (string)challenge["challengeId"] == request.GetString("RemoveChallenge")
                        || (string)challenge["challengeId"] == request.GetString("ActiveChallenge"));
                    active.AddRange(Challenges.Where(challenge =>
                        (string)challenge["challengeId"] == request.GetString("ActiveChallenge")));
                    ScriptData["ActiveChallenges"] = active;
                    break;
                case "Grant_Coins":
                    Currency[1] += request.GetLong("Coins").Value;
                    break;
                case "Grant_Gems":
                    Currency[2] += request.GetLong("Gems").Value;
                    break;
                case "Career_Score":
                    Best("Career.Level." + request.GetLong("Level"), request.GetLong("Score").Value);
                    break;
                case "Endless_Score":
                    string difficulty = "Difficulty." + request.GetString("Difficulty");
                    Best("Endless." + difficulty, request.GetLong("Score").Value);
                    Best("EndlessLocal.Country." + request.GetString("Country") + "." + difficulty,
                        request.GetLong("Score").Value);
                    break;
                case "Award_Achievement":
                    string achievement = request.GetString("Achievement");
                    if (!Achievements.Contains(achievement))
                    {
                        Achievements.Add(achievement);
                        Deliver("AchievementEarnedMessage", new Map { ["achievementShortCode"] = achievement });
                    }
                    break;
                case "Delete_Account":
                    foreach (List<Map> board in Leaderboards.Values)
                    {
                        board.RemoveAll(entry => (string)entry["userId"] == UserId);
                    }
                    ClearAccount();
                    break;
                case "Challenge_Set_Data":
                    Map data = (Map)Challenge(request.GetString("ChallengeId"))["scriptData"];
                    data["ChallengeData"] = request.BaseData["ChallengeData"];
                    data["Score"] = request.GetLong("Score");
                    break;
                case "Forfeit_Challenge":
                    Settle(Challenge(request.GetString("ChallengeId")), false);
                    break;
                case "Challenge_Turn_Score":
                    Map turn = Challenge(request.GetString("challengeInstanceId"));
                    Settle(turn, request.GetLong("Score") > Number((Map)turn["scriptData"], "Score"));
                    break;
            }
        }

        /// <summary>Keeps the player's best score on the board.</summary>
        private static void Best(string leaderboard, long score)
        {
            Map mine = Leaderboards.ContainsKey(leaderboard)
                ? Leaderboards[leaderboard].FirstOrDefault(entry => (string)entry["userId"] == UserId)
                : null;
            if (mine == null || Convert.ToInt64(mine["Score"]) < score)
            {
                AddEntry(leaderboard, UserId, DisplayName, score, ExternalIds);
            }
        }

        /// <summary>Ends the challenge, won by the player or else by the other side.</summary>
        private static void Settle(Map challenge, bool won)
        {
            string challenger = (string)((Map)challenge["challenger"])["id"];
            string challenged = (string)((Map)((List<object>)challenge["challenged"])[0])["id"];
            challenge["state"] = "COMPLETE";
            ((Map)challenge["scriptData"])["WinningPlayer"] =
                won ? UserId : challenger == UserId ? challenged : challenger;
        }

        private static Map Challenge(string id) => Challenges.First(challenge => (string)challenge["challengeId"] == id);

        private static long Number(Map data, string key) => data.ContainsKey(key) ? Convert.ToInt64(data[key]) : 0;

        private static Map Buy(string shortCode, long currency, long quantity)
        {
            Map good = Catalogue.FirstOrDefault(item => (string)item["shortCode"] == shortCode);
            object cost;
            if (good == null)
            {
                return Error("shortCode", "INVALID");
            }
            if (!good.TryGetValue("currency" + currency + "Cost", out cost))
            {
                return Error("currencyType", "INVALID");
            }
            long total = Convert.ToInt64(cost) * quantity;
            if (Currency[currency] < total)
            {
                return Error("currency" + currency, "INSUFFICIENT_FUNDS");
            }
            Currency[currency] -= total;
            OwnedGoods[shortCode] = (OwnedGoods.ContainsKey(shortCode) ? OwnedGoods[shortCode] : 0) + quantity;
            // Only currencyConsumed is answered; the service also answers boughtItems and
            // currencyType.
            return new Map { ["currencyConsumed"] = total };
        }

        /// <summary>Social boards hold the player and friends.</summary>
        private static Map Leaderboard(GSData request, bool aroundMe)
        {
            string board = request.GetString("leaderboardShortCode");
            // dontErrorOnNotSocial is never read, because no social board is refused here for lack
            // of a linked network.
            bool social = request.GetBoolean("social") == true;
            if (!Leaderboards.ContainsKey(board))
            {
                return Error("leaderboardShortCode", "INVALID");
            }
            List<Map> ranked = Ranked(board, social);
            int count = (int)(request.GetLong("entryCount") ?? 50);
            int start = (int)(request.GetLong("offset") ?? 0);
            if (aroundMe)
            {
                int me = ranked.FindIndex(entry => (string)entry["userId"] == UserId);
                if (me < 0)
                {
                    return Error("leaderboardShortCode", "NO_ENTRY");
                }
                start = Math.Max(0, me - count / 2);
            }
            return new Map
            {
                ["leaderboardShortCode"] = board, ["data"] = ranked.Skip(start).Take(count).ToList(),
                ["first"] = ranked.Take((int)(request.GetLong("includeFirst") ?? 0)).ToList()
            };
        }

        private static List<Map> Ranked(string board, bool social)
        {
            HashSet<string> players = new HashSet<string>(Friends.Select(friend => (string)friend["id"])) { UserId };
            List<Map> ranked = Leaderboards[board]
                .Where(entry => !social || players.Contains((string)entry["userId"]))
                .OrderByDescending(entry => Convert.ToInt64(entry["Score"]))
                .Select(entry => new Map(entry)).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                ranked[i]["rank"] = i + 1;
            }
            return ranked;
        }

        private static Map Who(string id, string name) => new Map { ["id"] = id, ["name"] = name };

        private static Map Error(string key, string value) => new Map { ["error"] = new Map { [key] = value } };

        private static GSData Copy(object value) => new GSData((Map)GSJson.From(GSJson.To(value)));

        private static void Clear()
        {
            UserId = "player-1";
            ClearAccount();
            Country = null;
            Catalogue = new List<Map>();
            Leaderboards = new Dictionary<string, List<Map>>();
            Friends = new List<Map>();
            Challenges = new List<Map>();
            Events = new List<GSData>();
            Requests = new List<GSData>();
        }

        /// <summary>The player's own account, as before the first log-in.</summary>
        private static void ClearAccount()
        {
            DisplayName = null;
            Currency = new long[7];
            OwnedGoods = new Dictionary<string, long>();
            ExternalIds = new Dictionary<string, string>();
            Achievements = new List<string>();
            ScriptData = new Map();
            Registered = false;
            Authenticated = false;
        }
    }
}
