/*
 * Holds the state of one background task: status, progress, the action in hand and its detail, a
 * result message, a cancellation request, start and end times, the owning login and an untyped
 * output object. All properties are plain field accessors, so nothing here enforces an order
 * between statuses or checks that the end time follows the start.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ProcessingTask : DefaultEntityBase
    {

        /// <summary>
        /// This property must be declared with the SAME name as the database and a flag value is set
        /// </summary>
        public enum StatusEnum
        {
            /// <summary>
            /// Every member has the int sign bit set, so all are negative and QUEUED, equal to
            /// Int32.MinValue, is the lowest; unchecked is needed because literals such as
            /// 0x80000001 exceed Int32.MaxValue.
            /// </summary>
            QUEUED = -2147483648,  //Int32.MinValue
            PAUSED = unchecked((int)0x80000001),
            RUNNING = unchecked((int)0x80000002),
            CANCELLED = unchecked((int)0x80000004),
            FAILED = unchecked((int)0x80000005),
            COMPLETED = unchecked((int)0x80000006)
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private StatusEnum _status;

        public StatusEnum Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Null means no progress value has been set; no range is enforced.
        /// </summary>
        private int? progress;

        public int? Progress
        {
            get { return progress; }
            set { progress = value; }
        }

        private string _current_action;

        public string CurrentAction
        {
            get { return _current_action; }
            set { _current_action = value; }
        }

        private string _current_action_detail;

        public string CurrentActionDetail
        {
            get { return _current_action_detail; }
            set { _current_action_detail = value; }
        }

        private string _result;

        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }
        
        private bool _cancel_requested;

        public bool CancelRequested
        {
            get { return _cancel_requested; }
            set { _cancel_requested = value; }
        }

        private DateTime _date_started;

        public DateTime DateStarted
        {
            get { return _date_started; }
            set { _date_started = value; }
        }

        private DateTime? _date_ended;

        public DateTime? DateEnded
        {
            get { return _date_ended; }
            set { _date_ended = value; }
        }

        private string _login;

        public string Login
        {
            get { return _login; }
            set { _login = value; }
        }


        /// <summary>
        /// When a task is completed, this can be the output result - for instance importing creates a new application
        /// That is the output result.
        /// </summary>
        private object data;

        /// <summary>
        /// Typed as object, so readers must cast it, and serializing the task also requires this
        /// object to be serializable.
        /// </summary>
        public object Data
        {
            get { return data; }
            set { data = value; }
        }
	

    }
}
