namespace Vacation
{
    /// <summary>
    /// One row of a high score table.
    /// </summary>
    public struct HiScore
    {
        public int Score;
        public string Name;
        /// <summary>
        /// Marks the entry made by the player, as opposed to preset entries.
        /// </summary>
        public bool IsPlayerScore;
    }
}
