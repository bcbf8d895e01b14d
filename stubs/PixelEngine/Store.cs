// Plain stand-in for the handheld's store and its online leaderboards, which can't be reached from
// here. It is part of the PixelEngine replacement (the game reaches it as PixelEngine.AppStore).
//
// - The store answers "not purchased": the game runs as a trial and its gates stay in force. A
//   purchase through it never goes through and the "more games" page can't be reached. No key,
//   setting, date or start option changes that; only a test's own call to SetPurchasedForTest sets
//   the purchased state.
// - The leaderboards are kept in memory while the program runs: the boards added and every score
//   set to them.

using System;
using System.Collections.Generic;
using System.Globalization;

namespace PixelEngine
{
    /// <summary>
    /// The store the game was built for.
    /// </summary>
    public enum EAppStore
    {
        PSM,
        iOS,
        Android,
        PS3,
        X360,
    }

    public static class AppStore
    {
        private static bool purchased;
        private static readonly ILeaderboard leaderboard = new LocalLeaderboard();

        /// <summary>
        /// This build is the PlayStation Mobile one.
        /// </summary>
        public static EAppStore StoreType
        {
            get { return EAppStore.PSM; }
        }

        /// <summary>
        /// False: the stand-in has no purchase on record. Only SetPurchasedForTest changes it.
        /// </summary>
        public static bool IsPurchased
        {
            get { return purchased; }
        }

        /// <summary>
        /// For tests only: sets the purchased state. Nothing in the game, the libraries or the start
        /// calls it.
        /// </summary>
        public static void SetPurchasedForTest(bool value)
        {
            purchased = value;
        }

        /// <summary>
        /// Asks the store to buy the full game. The store can't be reached, so the purchase never
        /// goes through: returns false and the game stays a trial.
        /// </summary>
        public static bool TryPurchase()
        {
            return false;
        }

        /// <summary>
        /// Asks the store to open its "more games" page. The store can't be reached: returns false.
        /// </summary>
        public static bool TryOpenMoreGames()
        {
            return false;
        }

        /// <summary>
        /// The leaderboard service: the in-memory stand-in.
        /// </summary>
        public static ILeaderboard LeaderboardInterface
        {
            get { return leaderboard; }
        }
    }

    /// <summary>
    /// One row of a leaderboard.
    /// </summary>
    public class LeaderboardEntry
    {
        public int Rank { get; set; }
        public string Name { get; set; }
        public string Score { get; set; }
    }

    /// <summary>
    /// A leaderboard service: boards identified by id, each with a display name and scores.
    /// </summary>
    public interface ILeaderboard
    {
        /// <summary>
        /// What the service calls its boards, for the menu item ("Leaderboards").
        /// </summary>
        string BoardNamePlural { get; }

        /// <summary>
        /// Connects to the service (called each time the adventure starts).
        /// </summary>
        void Initialize();

        void AddLeaderboard(string id, string displayName);

        /// <summary>
        /// The ids of the boards, in the order they were added.
        /// </summary>
        IEnumerable<string> AllBoardNames { get; }

        string GetLeaderboardName(string id);

        /// <summary>
        /// Posts a score (digits) to a board.
        /// </summary>
        void SetScore(string id, string score);

        /// <summary>
        /// The rows of a board, best score first, ranked from 1.
        /// </summary>
        List<LeaderboardEntry> GetScores(string id);
    }

    /// <summary>
    /// The stand-in leaderboard service: boards and scores live in memory for as long as the
    /// program runs. Scores are posted under the player's name "You".
    /// </summary>
    public class LocalLeaderboard : ILeaderboard
    {
        private const string PlayerName = "You";

        private readonly List<string> ids = new List<string>();
        private readonly Dictionary<string, string> names = new Dictionary<string, string>();
        private readonly Dictionary<string, List<string>> scores = new Dictionary<string, List<string>>();

        public string BoardNamePlural
        {
            get { return "Leaderboards"; }
        }

        /// <summary>
        /// There is no service to connect to; boards and scores already posted stay as they are.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Adds a board, or renames it if the id is already there (the leaderboard menu adds its
        /// boards each time it is built).
        /// </summary>
        public void AddLeaderboard(string id, string displayName)
        {
            if (!names.ContainsKey(id))
            {
                ids.Add(id);
                scores[id] = new List<string>();
            }
            names[id] = displayName;
        }

        public IEnumerable<string> AllBoardNames
        {
            get { return ids.ToArray(); }
        }

        public string GetLeaderboardName(string id)
        {
            string name;
            if (names.TryGetValue(id, out name))
                return name;
            throw new KeyNotFoundException("No leaderboard with id \"" + id + "\".");
        }

        /// <summary>
        /// Keeps the score on its board. A score for a board nobody added yet creates that board,
        /// named by its id.
        /// </summary>
        public void SetScore(string id, string score)
        {
            if (!names.ContainsKey(id))
                AddLeaderboard(id, id);
            scores[id].Add(score);
        }

        public List<LeaderboardEntry> GetScores(string id)
        {
            List<LeaderboardEntry> rows = new List<LeaderboardEntry>();
            List<string> posted;
            if (!scores.TryGetValue(id, out posted))
                return rows;

            // Highest first; an earlier score ranks above a later equal one.
            List<KeyValuePair<int, string>> indexed = new List<KeyValuePair<int, string>>();
            for (int i = 0; i < posted.Count; i++)
                indexed.Add(new KeyValuePair<int, string>(i, posted[i]));
            indexed.Sort((a, b) =>
            {
                int byValue = ParseScore(b.Value).CompareTo(ParseScore(a.Value));
                return byValue != 0 ? byValue : a.Key.CompareTo(b.Key);
            });

            for (int i = 0; i < indexed.Count; i++)
                rows.Add(new LeaderboardEntry() { Rank = i + 1, Name = PlayerName, Score = indexed[i].Value });
            return rows;
        }

        private static long ParseScore(string score)
        {
            long value;
            return long.TryParse(score, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
