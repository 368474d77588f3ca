/*
 * A named report entity recording a description, the creating user and the creation time.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Report : DefaultEntityBase
    {
        private string _description;
        private string _creating_user;
        /// <summary>
        /// Reads DateTime.MinValue until assigned; nothing here stamps the current time.
        /// </summary>
        private DateTime _creation_time;

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string CreatingUser
        {
            get { return _creating_user; }
            set { _creating_user = value; }
        }

        public DateTime CreationTime
        {
            get { return _creation_time; }
            set { _creation_time = value; }
        }
    }
}
