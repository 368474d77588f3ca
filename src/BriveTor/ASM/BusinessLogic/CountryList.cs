/*
 * Caches the country list per database configuration in a static store shared by all instances,
 * filling it from prod_country rows the first time a CountryList is built for that configuration.
 * The constructor runs init before Countries can be read, and the getter only reads the cache.
 */
using System.Collections.Generic;

using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.BusinessLogic
{
    public class CountryList : BriveTor.ASM.Common.BusinessLogic.HoldsTransaction
    {
        /// <summary>
        /// Static, so one cache holds the lists, keyed by database configuration, for the whole
        /// process.
        /// </summary>
        static PerDBCacheData<List<Country>> _countries = new PerDBCacheData<List<Country>>();
        public CountryList(BriveTor.ASM.Common.BusinessLogic.Transaction tr)
            : base(tr)
        {
            init(tr);
        }

        public List<Country> Countries
        {
            get
            {
                List<Country> countries;
                _countries.TryGetData(Transaction.DBL_Transaction.DBConfiguration, out countries);
                return countries;
            }
        }

        void init(BriveTor.ASM.Common.BusinessLogic.Transaction tr)
        {
            List<Country> countries = new List<Country>();
            // Checked once without the lock and again inside it, so that concurrent constructors
            // for a configuration not yet cached build and store the list only once.
            if (!_countries.TryGetData(tr.DBL_Transaction.DBConfiguration, out countries))
            {
                lock (this.GetType())
                {
                    if (!_countries.TryGetData(tr.DBL_Transaction.DBConfiguration, out countries))
                    {
                        countries = new List<Country>();
                        prod_country[] dbl_countries = prod_country.RetrieveAll(Transaction);
                        foreach (prod_country dbl_c in dbl_countries)
                        {
                            // Each prod_country row becomes a Country with its id and name, in the
                            // order RetrieveAll returns them.
                            Country c = new Country();
                            c.Id = dbl_c.country_id;
                            c.Name = dbl_c.country;
                            countries.Add(c);
                        }
                        _countries.SetData(tr.DBL_Transaction.DBConfiguration, countries, false);
                    }
                }
            }
        }
    }
}
