namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Represents a "choice" of an action detail within a remediation algorithm.
    /// An action has a set of possible actions to take, and a plan has a master
    /// chioce of one of these actions for a given action in the algorithm.
    /// </summary>
    internal class ActionChoice
    {
        /// <summary>
        /// Values are read from the wrapped server object on every access and are not cached here.
        /// </summary>
        private global::BriveTor.ASM.Common.WebServices.ActionChoice choice;
        internal ActionChoice(global::BriveTor.ASM.Common.WebServices.ActionChoice choice)
        {
            this.choice = choice;
        }

        public string ActionIdentifier { get { return choice.ActionIdentifier; } }
        /// <summary>
        /// The SDK calls this an action detail, but the value comes from the server choice's
        /// SubActionIdentifier.
        /// </summary>
        public string ActionDetailIdentifier { get { return choice.SubActionIdentifier; } }
    }
}
