namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// Determins whether a current RuleGrow will have any screen real-estate.
    /// </summary>
    /// <param name="sender">RuleGrow controller which raised this event.</param>
    /// <param name="e">Event arguments concerning visibility attributes.</param>
    public delegate void RuleGrowEventHandler(object sender, GrowEventArgs e);		
}
