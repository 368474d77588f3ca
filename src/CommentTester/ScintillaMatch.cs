namespace CommentTester
{
    /// <summary>
    /// A match found in a file's text, from its start to its end position.
    /// </summary>
    public class ScintillaMatch
    {
        public string text;
        public int startpos;
        public int endpos;

        /// <summary>
        /// Positions are taken as the report gives them and are not checked against the text.
        /// </summary>
        public ScintillaMatch(string text, int startpos, int endpos)
        {
            this.text = text;
            this.startpos = startpos;
            this.endpos = endpos;
        }
    }
}
