// Stand-in for Steamworks.NET (namespace Steamworks): the Steam client can't run here, so this keeps
// achievements, stats, leaderboards, users and the overlay's addresses in memory and does that work
// itself. Call results are delivered on the next SteamAPI.RunCallbacks(). As in Steamworks.NET, the
// API throws InvalidOperationException until SteamAPI.Init() has succeeded. Host settings and
// Reset() are on SteamStandIn. Not Steam.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public enum EActivateGameOverlayToWebPageMode { k_EActivateGameOverlayToWebPageMode_Default = 0, k_EActivateGameOverlayToWebPageMode_Modal = 1 }
    public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodNone = 0, k_ELeaderboardSortMethodAscending = 1, k_ELeaderboardSortMethodDescending = 2 }
    public enum ELeaderboardDisplayType { k_ELeaderboardDisplayTypeNone = 0, k_ELeaderboardDisplayTypeNumeric = 1 }
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone = 0, k_ELeaderboardUploadScoreMethodKeepBest = 1, k_ELeaderboardUploadScoreMethodForceUpdate = 2 }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0, k_ELeaderboardDataRequestGlobalAroundUser = 1, k_ELeaderboardDataRequestFriends = 2 }

    public record struct AppId_t
    {
        public static readonly AppId_t Invalid = new AppId_t(0);
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static explicit operator AppId_t(uint value) => new AppId_t(value);
        public static explicit operator uint(AppId_t that) => that.m_AppId;
        public override string ToString() => m_AppId.ToString();
    }

    public record struct CSteamID
    {
        public static readonly CSteamID Nil = new CSteamID(0);
        public ulong m_SteamID;
        public CSteamID(ulong value) { m_SteamID = value; }
        public bool IsValid() => m_SteamID != 0;
        public static explicit operator CSteamID(ulong value) => new CSteamID(value);
        public static explicit operator ulong(CSteamID that) => that.m_SteamID;
        public override string ToString() => m_SteamID.ToString();
    }

    public record struct SteamAPICall_t
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public override string ToString() => m_SteamAPICall.ToString();
    }

    public record struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public override string ToString() => m_SteamLeaderboard.ToString();
    }

    public record struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
        public override string ToString() => m_SteamLeaderboardEntries.ToString();
    }

    // Call results. The m_b… fields are bytes (1 or 0), as in Steamworks.NET.
    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    /// <summary>Waits for one API call's result; Set replaces any earlier call.</summary>
    public abstract class CallResult
    {
        internal SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;
        public SteamAPICall_t Handle => m_hAPICall;
        internal abstract bool Accepts(object result);
        internal abstract void Run(object result, bool ioFailure);
    }

    public sealed class CallResult<T> : CallResult, IDisposable where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        APIDispatchDelegate m_Func;

        public CallResult(APIDispatchDelegate func = null) { m_Func = func; }
        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) m_Func = func;
            if (m_Func == null) throw new InvalidOperationException("CallResult function was null, you must either set it in the CallResult Constructor or via Set()");
            Cancel();
            m_hAPICall = hAPICall;
            if (hAPICall != SteamAPICall_t.Invalid) SteamStandIn.waiting.Add(this);
        }

        public bool IsActive() => SteamStandIn.waiting.Contains(this);

        public void Cancel()
        {
            SteamStandIn.waiting.Remove(this);
            m_hAPICall = SteamAPICall_t.Invalid;
        }

        public void Dispose() => Cancel();
        internal override bool Accepts(object result) => result is T;
        internal override void Run(object result, bool ioFailure) => m_Func((T)result, ioFailure);
    }

    public static class SteamAPI
    {
        public static bool Init()
        {
            SteamStandIn.initialized = SteamStandIn.Available;
            return SteamStandIn.initialized;
        }

        public static void Shutdown()
        {
            SteamStandIn.initialized = false;
            SteamStandIn.pending.Clear();
        }

        /// <summary>Launched "through Steam" already, so no restart is ever needed.</summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) => false;

        /// <summary>Delivers the results of calls made before this call; calls made by the handlers wait for the next one.</summary>
        public static void RunCallbacks()
        {
            SteamStandIn.Check();
            var ready = SteamStandIn.pending.ToArray();
            SteamStandIn.pending.Clear();
            foreach (var (call, result, ioFailure) in ready)
            {
                foreach (CallResult target in SteamStandIn.waiting.Where(w => w.m_hAPICall.m_SteamAPICall == call && w.Accepts(result)).ToArray())
                {
                    SteamStandIn.waiting.Remove(target);
                    target.m_hAPICall = SteamAPICall_t.Invalid;
                    try
                    {
                        target.Run(result, ioFailure);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                }
            }
        }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() => SteamStandIn.Check(SteamStandIn.Language);
    }

    public static class SteamUser
    {
        /// <summary>
        /// Always the fixed SteamStandIn.LocalUser, whereas Steam returns the id of whoever is
        /// logged in to the client.
        /// </summary>
        public static CSteamID GetSteamID() => SteamStandIn.Check(SteamStandIn.LocalUser);
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamStandIn.Check(SteamStandIn.LocalUserName);

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            SteamStandIn.Check();
            if (steamIDFriend == SteamStandIn.LocalUser) return SteamStandIn.LocalUserName;
            return SteamStandIn.users.TryGetValue(steamIDFriend.m_SteamID, out var user) ? user.Name : "[unknown]";
        }

        /// <summary>
        /// Known users get a handle at once and others get 0; Steam may instead return -1 while the
        /// image is still loading and report it later through an AvatarImageLoaded_t callback,
        /// which never happens here.
        /// </summary>
        public static int GetMediumFriendAvatar(CSteamID steamIDFriend) => SteamStandIn.Avatar(steamIDFriend, 64);
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) => SteamStandIn.Avatar(steamIDFriend, 184);

        /// <summary>Opens nothing: records the address in SteamStandIn.OverlayUrls and logs it.</summary>
        public static void ActivateGameOverlayToWebPage(string pchURL, EActivateGameOverlayToWebPageMode eMode = EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default)
        {
            SteamStandIn.Check();
            SteamStandIn.OverlayUrls.Add(pchURL);
            UnityEngine.Debug.Log("Steam overlay (stand-in) opens web page: " + pchURL);
        }
    }

    public static class SteamUtils
    {
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            SteamStandIn.Check();
            bool known = SteamStandIn.images.TryGetValue(iImage, out int size);
            pnWidth = pnHeight = (uint)size;
            return known;
        }

        /// <summary>Fills the buffer with the image's pixels: a plain opaque grey.</summary>
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            SteamStandIn.Check();
            if (!SteamStandIn.images.TryGetValue(iImage, out int size) || pubDest == null) return false;
            int length = size * size * 4;
            if (nDestBufferSize < length || pubDest.Length < length) return false;
            for (int i = 0; i < length; i++) pubDest[i] = (byte)(i % 4 == 3 ? 255 : 128);
            return true;
        }
    }

    public static class SteamUserStats
    {
        const int DetailsMax = 64;

        // With no app configuration here, every achievement name counts as defined.
        public static bool SetAchievement(string pchName)
        {
            SteamStandIn.Check();
            SteamStandIn.achievements.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            SteamStandIn.Check();
            SteamStandIn.achievements.Remove(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            SteamStandIn.Check();
            pbAchieved = SteamStandIn.achievements.Contains(pchName);
            // Always succeeds, because any name counts as defined here; Steam returns false for an
            // achievement the app doesn't define.
            return true;
        }

        public static bool SetStat(string pchName, int nData) => SetStatValue(pchName, nData);
        public static bool SetStat(string pchName, float fData) => SetStatValue(pchName, fData);
        public static bool GetStat(string pchName, out int pData) => GetStatValue(pchName, out pData);
        public static bool GetStat(string pchName, out float pData) => GetStatValue(pchName, out pData);

        /// <summary>A stat takes the type of its first value; the other type's getter and setter then fail.</summary>
        static bool SetStatValue(string name, object value)
        {
            SteamStandIn.Check();
            if (SteamStandIn.stats.TryGetValue(name, out object old) && old.GetType() != value.GetType()) return false;
            // Any name is accepted and becomes a stat on its first set, whereas Steam fails for a
            // stat the app doesn't define.
            SteamStandIn.stats[name] = value;
            return true;
        }

        static bool GetStatValue<T>(string name, out T value)
        {
            SteamStandIn.Check();
            bool found = SteamStandIn.stats.TryGetValue(name, out object stored) && stored is T;
            value = found ? (T)stored : default;
            return found;
        }

        /// <summary>Commits the current achievements and stats (see SteamStandIn.IsAchievementStored).</summary>
        public static bool StoreStats()
        {
            // The commit happens at once and queues nothing, while Steam sends the stats to its
            // servers and reports the outcome in a UserStatsStored_t callback.
            SteamStandIn.Check();
            SteamStandIn.storedAchievements = new HashSet<string>(SteamStandIn.achievements);
            SteamStandIn.storedStats = new Dictionary<string, object>(SteamStandIn.stats);
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            SteamStandIn.Check();
            SteamStandIn.stats.Clear();
            SteamStandIn.storedStats.Clear();
            if (bAchievementsToo)
            {
                SteamStandIn.achievements.Clear();
                SteamStandIn.storedAchievements.Clear();
            }
            return true;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            SteamStandIn.Check();
            SteamStandIn.boards.TryGetValue(pchLeaderboardName ?? "", out var board);
            return Found(board);
        }

        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            SteamStandIn.Check();
            if (string.IsNullOrEmpty(pchLeaderboardName)) return SteamAPICall_t.Invalid;
            return Found(SteamStandIn.Board(pchLeaderboardName, eLeaderboardSortMethod, eLeaderboardDisplayType));
        }

        static SteamAPICall_t Found(SteamStandIn.Leaderboard board) => SteamStandIn.Queue(SteamStandIn.IOFailure ? default : new LeaderboardFindResult_t
        {
            m_hSteamLeaderboard = new SteamLeaderboard_t(board?.Id ?? 0),
            m_bLeaderboardFound = (byte)(board != null ? 1 : 0),
        });

        /// <summary>KeepBest keeps the better of the stored and the new score (the higher one on a descending board); ForceUpdate always writes.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            SteamStandIn.Check();
            var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            var board = SteamStandIn.ById(hSteamLeaderboard);
            if (board != null && !SteamStandIn.IOFailure && cScoreDetailsCount >= 0 && cScoreDetailsCount <= DetailsMax)
            {
                ulong user = SteamStandIn.LocalUser.m_SteamID;
                result.m_nGlobalRankPrevious = board.Rank(user);
                var old = board.Entries.Find(e => e.User == user);
                bool keepBest = eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
                bool write = old == null || (keepBest ? board.Better(nScore, old.Score) : nScore != old.Score);
                if (write)
                {
                    int[] details = (pScoreDetails ?? Array.Empty<int>()).Take(cScoreDetailsCount).ToArray();
                    board.Set(user, nScore, details);
                }
                result.m_bSuccess = 1;
                result.m_bScoreChanged = (byte)(write ? 1 : 0);
                result.m_nGlobalRankNew = board.Rank(user);
            }
            return SteamStandIn.Queue(result);
        }

        /// <summary>
        /// Global: ranks nRangeStart..nRangeEnd (1-based, inclusive). GlobalAroundUser: offsets from the
        /// local user's rank (nothing if the user has no entry). Friends: the local user and friends, range ignored.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            SteamStandIn.Check();
            var board = SteamStandIn.ById(hSteamLeaderboard);
            if (board == null || SteamStandIn.IOFailure) return SteamStandIn.Queue(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard });
            var ranked = board.Ranked();
            int userRank = board.Rank(SteamStandIn.LocalUser.m_SteamID);
            IEnumerable<int> ranks = eLeaderboardDataRequest switch
            {
                ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal => Span(nRangeStart, nRangeEnd, ranked.Count),
                ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser when userRank > 0 => Span(userRank + nRangeStart, userRank + nRangeEnd, ranked.Count),
                ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends => Enumerable.Range(1, ranked.Count).Where(r => ranked[r - 1].User == SteamStandIn.LocalUser.m_SteamID
                    || (SteamStandIn.users.TryGetValue(ranked[r - 1].User, out var u) && u.Friend)),
                _ => Enumerable.Empty<int>(),
            };
            var rows = ranks.Select(r => (new LeaderboardEntry_t
            {
                m_steamIDUser = new CSteamID(ranked[r - 1].User),
                m_nGlobalRank = r,
                m_nScore = ranked[r - 1].Score,
                m_cDetails = ranked[r - 1].Details.Length,
            }, ranked[r - 1].Details)).ToArray();
            ulong handle = ++SteamStandIn.lastHandle;
            SteamStandIn.downloads[handle] = rows;
            return SteamStandIn.Queue(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(handle),
                m_cEntryCount = rows.Length,
            });
        }

        static IEnumerable<int> Span(int first, int last, int count)
        {
            first = Math.Max(first, 1);
            last = Math.Min(last, count);
            return first <= last ? Enumerable.Range(first, last - first + 1) : Enumerable.Empty<int>();
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            SteamStandIn.Check();
            pLeaderboardEntry = default;
            if (!SteamStandIn.downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out var rows) || index < 0 || index >= rows.Length) return false;
            pLeaderboardEntry = rows[index].Entry;
            if (pDetails != null) Array.Copy(rows[index].Details, pDetails, Math.Min(Math.Min(cDetailsMax, pDetails.Length), rows[index].Details.Length));
            return true;
        }
    }

    /// <summary>The host's side of the Steam stand-in: settings, test users and entries, and Reset.</summary>
    public static class SteamStandIn
    {
        public static readonly CSteamID LocalUser = new CSteamID(76561198000000001);
        /// <summary>False makes SteamAPI.Init() fail, as when the Steam client isn't running.</summary>
        public static bool Available = true;
        /// <summary>Steam's language name, returned by SteamApps.GetCurrentGameLanguage().</summary>
        public static string Language = "english";
        public static string LocalUserName = "Player";
        /// <summary>True makes calls made from now on report bIOFailure, with an empty result and no change.</summary>
        public static bool IOFailure;
        /// <summary>Every address the overlay was asked to open, in order.</summary>
        public static readonly List<string> OverlayUrls = new List<string>();
        public static bool Initialized => initialized;

        internal sealed record User(string Name, bool Friend);
        internal sealed class Entry
        {
            public ulong User;
            public int Score;
            public int[] Details;
            public ulong Order;
        }

        internal sealed class Leaderboard
        {
            public ulong Id;
            public ELeaderboardSortMethod Sort;
            public ELeaderboardDisplayType Display;
            public readonly List<Entry> Entries = new List<Entry>();

            public bool Better(int a, int b) => Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? a < b : a > b;

            /// <summary>Best score first; of equal scores, the earlier one ranks higher.</summary>
            public List<Entry> Ranked() => (Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending
                ? Entries.OrderBy(e => e.Score) : Entries.OrderByDescending(e => e.Score)).ThenBy(e => e.Order).ToList();

            public int Rank(ulong user) => Ranked().FindIndex(e => e.User == user) + 1;

            public void Set(ulong user, int score, int[] details)
            {
                Entries.RemoveAll(e => e.User == user);
                Entries.Add(new Entry { User = user, Score = score, Details = details ?? Array.Empty<int>(), Order = ++lastHandle });
            }
        }

        internal static bool initialized;
        internal static ulong lastHandle;
        internal static readonly List<(ulong Call, object Result, bool IOFailure)> pending = new List<(ulong, object, bool)>();
        internal static readonly List<CallResult> waiting = new List<CallResult>();
        internal static readonly HashSet<string> achievements = new HashSet<string>();
        internal static HashSet<string> storedAchievements = new HashSet<string>();
        internal static readonly Dictionary<string, object> stats = new Dictionary<string, object>();
        internal static Dictionary<string, object> storedStats = new Dictionary<string, object>();
        internal static readonly Dictionary<string, Leaderboard> boards = new Dictionary<string, Leaderboard>();
        internal static readonly Dictionary<ulong, (LeaderboardEntry_t Entry, int[] Details)[]> downloads = new Dictionary<ulong, (LeaderboardEntry_t, int[])[]>();
        internal static readonly Dictionary<ulong, User> users = new Dictionary<ulong, User>();
        internal static readonly Dictionary<int, int> images = new Dictionary<int, int>();
        internal static readonly Dictionary<(ulong, int), int> avatars = new Dictionary<(ulong, int), int>();

        /// <summary>Clears every in-memory record and restores the default settings; Steam is then not initialized.</summary>
        public static void Reset()
        {
            Available = true;
            Language = "english";
            LocalUserName = "Player";
            IOFailure = false;
            OverlayUrls.Clear();
            initialized = false;
            lastHandle = 0;
            foreach (CallResult w in waiting) w.m_hAPICall = SteamAPICall_t.Invalid;
            waiting.Clear();
            pending.Clear();
            achievements.Clear();
            storedAchievements.Clear();
            stats.Clear();
            storedStats.Clear();
            boards.Clear();
            downloads.Clear();
            users.Clear();
            images.Clear();
            avatars.Clear();
        }

        /// <summary>Adds another Steam user (a friend of the local user if isFriend) and returns its id.</summary>
        public static CSteamID AddUser(string name, bool isFriend = false)
        {
            var id = new CSteamID(LocalUser.m_SteamID + 1 + (ulong)users.Count);
            users[id.m_SteamID] = new User(name, isFriend);
            return id;
        }

        /// <summary>Sets a user's entry on a board (made descending and numeric if it doesn't exist yet), replacing any earlier one.</summary>
        public static void AddLeaderboardEntry(string leaderboardName, CSteamID user, int score, int[] details = null)
        {
            Board(leaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric).Set(user.m_SteamID, score, details);
        }

        /// <summary>A board's entries in rank order (rank is the index + 1); empty if the board doesn't exist.</summary>
        public static IReadOnlyList<(CSteamID User, int Score)> GetLeaderboardEntries(string leaderboardName)
        {
            if (!boards.TryGetValue(leaderboardName, out var board)) return Array.Empty<(CSteamID, int)>();
            return board.Ranked().Select(e => (new CSteamID(e.User), e.Score)).ToList();
        }

        /// <summary>True if the achievement was set when StoreStats last ran.</summary>
        public static bool IsAchievementStored(string name) => storedAchievements.Contains(name);

        internal static void Check()
        {
            if (!initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }

        internal static T Check<T>(T value)
        {
            Check();
            return value;
        }

        internal static SteamAPICall_t Queue(object result)
        {
            var call = new SteamAPICall_t(++lastHandle);
            pending.Add((call.m_SteamAPICall, result, IOFailure));
            return call;
        }

        internal static Leaderboard Board(string name, ELeaderboardSortMethod sort, ELeaderboardDisplayType display)
        {
            if (!boards.TryGetValue(name, out var board))
            {
                board = new Leaderboard { Id = ++lastHandle, Sort = sort, Display = display };
                boards[name] = board;
            }
            return board;
        }

        internal static Leaderboard ById(SteamLeaderboard_t handle) => boards.Values.FirstOrDefault(b => b.Id == handle.m_SteamLeaderboard);

        /// <summary>Known users (the local one and those added) have a size×size avatar; others have none (0).</summary>
        internal static int Avatar(CSteamID user, int size)
        {
            Check();
            if (user != LocalUser && !users.ContainsKey(user.m_SteamID)) return 0;
            if (!avatars.TryGetValue((user.m_SteamID, size), out int handle))
            {
                handle = images.Count + 1;
                images[handle] = size;
                avatars[(user.m_SteamID, size)] = handle;
            }
            return handle;
        }
    }
}
