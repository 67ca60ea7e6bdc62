namespace Rain
{
    /// <summary>
    /// A paid courseware found in a deck that the signed-in user may not use.
    /// </summary>
    public class RainCourseInfo
    {
        /// <summary>
        /// The courseware's METADATA tag, as stored in the deck.
        /// </summary>
        public string ID { get; set; }
    }
}
