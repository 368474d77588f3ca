/*
 * Reads and writes each solution's values for named settings. Setting names are prod_setting rows,
 * and a solution's value is a sol_setting row that links a solution instance id to a setting id.
 * CreateSettings first resolves every distinct name to a setting id, creating any name not found,
 * and then inserts or updates one sol_setting row per input entry. Reads go either through a data
 * table keyed by solution id or through a lookup of the solution instance by its identifier. The
 * implicit conversion turns a wrapper into the plain Objects.SolutionSetting and queries
 * prod_setting for the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic
{
    public class SolutionSetting : Entity<sol_setting>
    {
        /// <summary>Creates an empty sol_setting entity</summary>
        public SolutionSetting(Transaction transaction)
            : base(transaction) { }

        /// <summary>Creates from a DAL sol_setting identifier</summary>
        /// <param name="id">a sol_setting identifier</param>
        /// <param name="transaction">Transaction within which this instance shall be operational</param>
        public SolutionSetting(Transaction transaction, int id)
            : base(transaction, id) { }

        public SolutionSetting(Transaction transaction, long id)
            : base(transaction, id) { }


        /// <summary>Creates from a DAL entity</summary>
        /// <param name="del_entity">A DAL entity</param>
        /// <param name="transaction">Transaction within which this instance shall be operational</param>
        public SolutionSetting(Transaction transaction, sol_setting del_entity)
            : base(transaction, del_entity) { }
        
        /// <summary>Returns an List of all SolutionSetting</summary>
        public List<Objects.SolutionSetting> GetAll(int solutionId)
        {
            List<Objects.SolutionSetting> res = GetAllSettings(solutionId);

            return res;

        }
        /// <summary>
        /// Finds the solution by its identifier string instead of its numeric id.
        /// </summary>
        public List<Objects.SolutionSetting> GetAll(string solutionIdentifier)
        {
            List<Objects.SolutionSetting> res = GetAllSettings(solutionIdentifier);

            return res;

        }
        /// <summary>Creates or updates sol_setting entities from a list of SolutionSetting objects</summary>
        /// <param name="solutionSettings">Objects.SolutionSetting list</param>
        public List<Objects.SolutionSetting> CreateSettings(int solutionId, List<Objects.SolutionSetting> solutionSettings)
        {
            // Maps each distinct setting name to its prod_setting id so the second loop can index
            // by name; a repeated name is resolved only once, and an unknown name gets a new
            // prod_setting row here.
            Dictionary<string, int> settings = new Dictionary<string, int>();
            foreach (Objects.SolutionSetting s in solutionSettings)
            {
                if(!settings.ContainsKey(s.Name))
                {
                    settings.Add(s.Name,GetSettingId(s.Name));
                }
            }

            List<Objects.SolutionSetting> result = new List<Objects.SolutionSetting>();
            foreach (var sol in solutionSettings)
            {

                var settingEntity = new sol_setting();
                settingEntity.setting_id = settings[sol.Name];
                settingEntity.sol_instance_id = solutionId;

                var entities = settingEntity.Lookup(Transaction);

                bool exists = entities.Any();

                // Value is assigned only after Lookup, so it is not on the probe entity during the
                // search.
                settingEntity.value = sol.Value;


                if (!exists)
                {
                    settingEntity.Create(Transaction);
                   
                }
                else
                {
                    // Copying the found row's id makes Update overwrite that row. If a name
                    // appears twice in the input, the first entry creates the row and the second
                    // finds and overwrites it, so the last value wins and the result holds two
                    // entries with the same id.
                    settingEntity.sol_setting_id = entities[0].sol_setting_id;
                    settingEntity.Update(Transaction);
                }
                // The wrapper goes through the implicit operator below, which queries prod_setting
                // for the name.
                result.Add(new SolutionSetting(Transaction, settingEntity.sol_setting_id));
            }
            return result;
        }
        
        /// <summary>Operator overload: Cast a SolutionSetting object into a Objects.SolutionSetting object</summary>
        /// <param name="solution">SolutionSetting object</param>
        public static implicit operator Objects.SolutionSetting(SolutionSetting solution)
        {
            // A null wrapper, or one without an entity, converts to null.
            if (solution == null || solution.DELEntity == null)
            {
                return null;
            }

            // Single throws unless exactly one prod_setting row has this setting id.
            return new Objects.SolutionSetting()
            {
                Id = solution.DELEntity.sol_setting_id,
                Name = new prod_setting().LookupWhere(solution.Transaction, DataLayer.BaseLayer.ClauseBuilder.MakeClause<prod_setting>(s => s.setting_id == solution.DELEntity.setting_id)).Single().setting,
                Value = solution.DELEntity.value
            };
        }

        private List<Objects.SolutionSetting> GetAllSettings(int solutionId)
        {
            List<Objects.SolutionSetting> res = new List<Objects.SolutionSetting>();
            // The returned table must hold sol_setting_id, setting and value columns; each cast
            // throws if a cell has another type.
            var Table = sol_setting.GetAllSettings(Transaction, solutionId);

            foreach (DataRow dr in Table.Rows)
            {
                Objects.SolutionSetting ss = new Objects.SolutionSetting();
                ss.Id = (int)dr["sol_setting_id"];
                ss.Name =  (string)dr["setting"];
                ss.Value = (string)dr["value"];
                res.Add(ss);
            }
            return res;
        }

        private List<Objects.SolutionSetting> GetAllSettings(string solutionIdentifier)
        {
            List<Objects.SolutionSetting> res = new List<Objects.SolutionSetting>();

            // Single throws unless exactly one solution instance has this identifier.
            var solution =  new sol_instance().LookupWhere(base.Transaction, DataLayer.BaseLayer.ClauseBuilder.MakeClause<sol_instance>(s => s.identifier == solutionIdentifier)).Single();

            var settings = new sol_setting().LookupWhere(base.Transaction, DataLayer.BaseLayer.ClauseBuilder.MakeClause<sol_setting>(s => s.sol_instance_id == solution.sol_instance_id));
           
            foreach(var setting in settings)
            {
                Objects.SolutionSetting ss = new Objects.SolutionSetting();
                // Id here is the row's setting_id, and each row costs one more prod_setting query
                // to fill Name.
                ss.Id = setting.setting_id;
               
                ss.Name = new prod_setting().LookupWhere(base.Transaction, DataLayer.BaseLayer.ClauseBuilder.MakeClause<prod_setting>(s => s.setting_id == setting.setting_id)).Single().setting;
                ss.Value = setting.value;
                res.Add(ss);
            }
            return res;
        }

        /// <summary>
        /// Returns the id of the prod_setting named settingName, creating that row first when the
        /// lookup finds none, within the caller's transaction.
        /// </summary>
        private int GetSettingId(string settingName)
        {

            var s = new prod_setting() { setting = settingName };

            var existing = s.Lookup(Transaction);

            if (!existing.Any())
            {
                s.Create(Transaction);
            }
            else
            {
                s = existing[0];
            }

            return s.setting_id;
        }
    }
}
