namespace BriveTor.ASM.BusinessLogic
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Rag object that is used by group rag object that store group's rag data.
    /// </summary>
    public class Rags
    {
        /// <summary>
        /// Green rags
        /// </summary>
        public int Green
        {
            // IndexEnum members serve only as dictionary keys here, so their declared order
            // carries no meaning.
            get
            {
                // The dictionary indexer throws KeyNotFoundException for a missing key, so this
                // read relies on the constructor having written every key.
                return this.RagsList[IndexEnum.Green];
            }

            set
            {
                // Indexer assignment adds the key or replaces its value, so setting the same count
                // again never throws a duplicate-key error.
                this.RagsList[IndexEnum.Green] = value;
            }
        }

        /// <summary>
        /// Customised green
        /// </summary>
        public int CustomisedGreen
        {
            get
            {
                return this.RagsList[IndexEnum.CustomisedGreen];
            }

            set
            {
                this.RagsList[IndexEnum.CustomisedGreen] = value;
            }
        }

        /// <summary>
        /// Amber rags
        /// </summary>
        public int Amber
        {
            get
            {
                return this.RagsList[IndexEnum.Amber];
            }

            set
            {
                this.RagsList[IndexEnum.Amber] = value;
            }
        }

        /// <summary>
        /// Customised amber
        /// </summary>
        public int CustomisedAmber
        {
            get
            {
                return this.RagsList[IndexEnum.CustomisedAmber];
            }

            set
            {
                this.RagsList[IndexEnum.CustomisedAmber] = value;
            }
        }

        /// <summary>
        /// Red rags
        /// </summary>
        public int Red
        {
            get
            {
                return this.RagsList[IndexEnum.Red];
            }

            set
            {
                this.RagsList[IndexEnum.Red] = value;
            }
        }

        /// <summary>
        /// Customised red
        /// </summary>
        public int CustomisedRed
        {
            get
            {
                return this.RagsList[IndexEnum.CustomisedRed];
            }

            set
            {
                this.RagsList[IndexEnum.CustomisedRed] = value;
            }
        }

        /// <summary>
        /// Undefined rags
        /// </summary>
        public int Undefined
        {
            get
            {
                return this.RagsList[IndexEnum.Undefined];
            }

            set
            {
                this.RagsList[IndexEnum.Undefined] = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of rags stored in a dictionary.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1417:Do not pass literals as localized parameters", MessageId = "System.Collections.Generic.Dictionary`2.#ctor()", Justification = "Dictionary is not a localized String."), SuppressMessage("Microsoft.Maintainability", "CA1417:Do not pass literals as localized parameters", MessageId = "ASMClient.BusinessLogic.Rags.RagsList.set", Justification = "RagList is not a localized String.")]
        private Dictionary<IndexEnum, int> RagsList { get; set; }

        /// <summary>
        /// Rag object contains the amount of rag for that group and 
        /// it the data table is fitted into this object for easy data manipulation.
        /// </summary>
        public Rags()
            : this(0, 0, 0, 0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Initialises a new instance of the Rags class to the specified value.
        /// </summary>
        /// <param name="red">Amount of red</param>
        /// <param name="amber">Amount of amber</param>
        /// <param name="green">Amount of green</param>
        /// <param name="customisedRed">Amount of customised red</param>
        /// <param name="customisedAmber">Amount of customised amber</param>
        /// <param name="customisedGreen">Amount of customised green</param>
        /// <param name="undefined">Amount of undefined</param>
        public Rags(int red, int amber, int green, int customisedRed, int customisedAmber, int customisedGreen, int undefined)
        {
            // The dictionary has to exist before the property setters below run, because each one
            // writes through it; moving this line later throws a NullReferenceException.
            this.RagsList = new Dictionary<IndexEnum, int>();
            // Every IndexEnum key is written here, which is what lets each getter read without a
            // KeyNotFoundException. A new IndexEnum member needs its own assignment in this block.
            // Counts are stored as given, with no range check, so negative values are kept.
            this.Red = red;
            this.Amber = amber;
            this.Green = green;
            this.CustomisedRed = customisedRed;
            this.CustomisedAmber = customisedAmber;
            this.CustomisedGreen = customisedGreen;
            this.Undefined = undefined;
        }

        /// <summary>
        /// Enums use to represent the index of each rags in the rag collection list the group have.
        /// </summary>
        private enum IndexEnum
        {
            /// <summary>
            /// Represent the index of the green rags.
            /// </summary>
            Green,

            /// <summary>
            /// Represent the index of the amber rags
            /// </summary>
            Amber,

            /// <summary>
            /// Represent the index of the red rags
            /// </summary>
            Red,

            /// <summary>
            /// Represent the index of the customised green rags
            /// </summary>
            CustomisedGreen,

            /// <summary>
            /// Represent the index of the customised amber rags
            /// </summary>
            CustomisedAmber,

            /// <summary>
            /// Represent the index of the customised red rags
            /// </summary>
            CustomisedRed,

            /// <summary>
            /// Represent the index of the undefined rags
            /// </summary>
            Undefined
        }
    }
}
