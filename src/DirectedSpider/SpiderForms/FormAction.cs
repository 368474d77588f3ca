namespace DirectedSpider.SpiderForms
{
    /// <summary>
    /// What the user chose to do with a form the spider found on a page
    /// </summary>
    public enum FormAction
    {
        Process,
        Ignore,
        /// <summary>
        /// Passes this form by and every form found after it.
        /// </summary>
        IgnoreAlways,
        /// <summary>
        /// Stops the spider.
        /// </summary>
        Die
    }
}
