/*
 * A serializable log entry holding a source, a message, a timestamp and a severity taken from the
 * nested EventItemType enum. It only stores these values.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class EventLogItem
    {
        #region " Enum Declaration.  "

        /// <summary>
        /// The members take the values 0, 1 and 2 in order, so a new item's LogType is Information
        /// until it is changed.
        /// </summary>
        public enum EventItemType 
        {
            Information,
            Warning,
            Error
        }

        #endregion " End Enum Declaration.  "

        #region " Constructors "

        public EventLogItem()
        {
        }
        #endregion " End Constructors "

        #region " Private Variables "
        private string eventsource;
        private string eventmessage;
        /// <summary>
        /// Defaults to DateTime.MinValue. The class never stamps the current time itself.
        /// </summary>
        private DateTime eventdatetime;
        private EventItemType logtype;
        #endregion " End Private Variables "

        #region " Public Properties "

        public string EventSource
        {
            get{ return eventsource; }
            set{ eventsource = value; }
        }

        public string EventMessage
        {
            get{ return eventmessage; }
            set{ eventmessage = value; }
        }

        public DateTime EventDateTime
        {
            get{ return eventdatetime; }
            set{ eventdatetime = value; }
        }

        public EventItemType LogType
        {
            get{ return logtype; }
            set{ logtype =value; }
        }
        #endregion " End Public Properties "
    }
}
