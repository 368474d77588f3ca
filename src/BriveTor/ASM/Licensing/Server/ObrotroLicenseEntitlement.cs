/*
 * Holds one entitlement read from the license server, keyed by its underscore-separated P_E_M
 * code, with its quota, license type, expiry and subscription-advantage date. Setting
 * SubscriptionAdvantageString parses the text and updates SubscriptionAdvantageDate.
 */
using System;

namespace BriveTor.ASM.Licensing.Server
{
    [Serializable]
    public class ObrotroLicenseEntitlement
    {
        private string _sa_date;

        public ObrotroLicenseEntitlement()
        {
            // Expiry starts at DateTime.MaxValue, so an entitlement whose expiry is never set
            // counts as never expiring.
            Expiry = DateTime.MaxValue;
        }

        public ObrotroLicenseEntitlement(string P_E_M)
            : this()
        {
            // Split always returns at least one element: "MPS_PLT_CCU" gives Product "MPS" and
            // Feature "PLT", and a code with no underscore sets only Product.
            string[] parts = P_E_M.Split('_');

            if (parts.Length > 0)
            {
                Product = parts[0];
            }

            if (parts.Length > 1)
            {
                Feature = parts[1];
            }

            this.P_E_M = P_E_M;
        }

        public string Product
        { get; set; }

        public string Feature
        { get; set; }

        public string P_E_M
        { get; set; }

        public int Quota
        { get; set; }

        public string SubscriptionAdvantageString 
        { 
            get { return _sa_date; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    SubscriptionAdvantageDate = DateTime.MinValue;
                }
                else
                {
                    // A nine-character value is read as year at 0–3, month at 5–6 and day at 7–8;
                    // the character at index 4 is not examined. An out-of-range month or day makes
                    // the DateTime constructor throw.
                    if (value.Length != 9)
                    {
                        throw new System.Exception("Invalid SA date - " + value);
                    }

                    int year, month, day;
                    if (!int.TryParse(value.Substring(0, 4), out year) ||
                        !int.TryParse(value.Substring(5, 2), out month) ||
                        !int.TryParse(value.Substring(7, 2), out day))
                    {
                        throw new System.Exception("Invalid SA date - " + value);
                    }

                    SubscriptionAdvantageDate = new DateTime(year, month, day);
                }

                // The string is stored only after parsing succeeds, so a rejected value leaves
                // both properties unchanged.
                _sa_date = value;
            }
        }

        public DateTime SubscriptionAdvantageDate
        { get; set; }

        /// <summary>
        /// MemberwiseClone copies each field; they are all strings, ints and DateTimes, so the copy
        /// shares no mutable state with the source.
        /// </summary>
        public ObrotroLicenseEntitlement ShallowClone()
        {
            return (ObrotroLicenseEntitlement)MemberwiseClone();
        }

        public string LicenseType
        { get; set; }

        public DateTime Expiry
        { get; set; }
    }
}
