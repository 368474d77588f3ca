/*
 * Builds an identifier-to-value property map for an environment record and tests condition strings
 * against it. Properties linked directly to the environment are loaded first. Each parent in the
 * hierarchy table is then built recursively and its properties are merged in only for identifiers
 * not yet present, so nearer values override inherited ones. The chain of descendants is passed
 * down the recursion to detect cycles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    internal class Environment : Entity<env_environment>
    {
        Dictionary<string, string> _env_properties = new Dictionary<string, string>();

        internal Environment(Transaction tr, int id) : base(tr, id)
        {
            // Public constructors start with an empty descendant chain because this environment is
            // the root of the walk.
            initialise_properties(new List<env_environment>());
        }

        internal Environment(Transaction tr, env_environment entity) : base(tr, entity)
        {
            initialise_properties(new List<env_environment>());
        }

        Environment(Transaction tr, int id, List<env_environment> children) : base(tr, id)
        {
            initialise_properties(children);
        }

        public bool matches_condition(string condition)
        {
            return MsiConditionEvaluator.assert_condition(condition, _env_properties);
        }

        void initialise_properties(List<env_environment> children)
        {
            _env_properties.Clear();

            // get directly linked properties
            env_environment_property environment_property_filter = new env_environment_property();
            environment_property_filter.environment_id = DELEntity.environment_id;

            foreach (env_environment_property elem in environment_property_filter.Lookup(Transaction))
            {
                env_property p = new env_property();
                p.property_id = elem.property_id;
                p.Retrieve(Transaction);
                // When the same property identifier is linked twice, the first row returned keeps
                // its value.
                if (!_env_properties.ContainsKey(p.identifier))
                {
                    _env_properties.Add(p.identifier, elem.value);
                }
            }

            // get parent environment and it's properties
            env_environment_hierarchy environemnt_hierarchy_filter = new env_environment_hierarchy();
            environemnt_hierarchy_filter.environment_id = DELEntity.environment_id;
            foreach (env_environment_hierarchy elem in environemnt_hierarchy_filter.Lookup(Transaction))
            {
                // check there is no infinite loop!
                foreach (env_environment child in children)
                {
                    // The children list holds every environment below this one on the current
                    // path, so finding this environment among them means the walk has looped. For
                    // example, A has parent B and B has parent A: A builds B with [A], B builds A
                    // with [B, A], and A finds itself in that list and throws.
                    if (elem.environment_id == child.environment_id)
                    {
                        throw new ASMException("The Environment hierarchy tree is circular. This is invalid.");
                    }
                }

                // Each parent gets a fresh copy of the chain, so sibling branches never see each
                // other's entries and an environment reached through two separate parents is not
                // treated as a cycle.
                List<env_environment> tmpchildren = new List<env_environment>(children);
                tmpchildren.Insert(0,DELEntity);
                Environment env = new Environment(Transaction, elem.parent_environment_id, tmpchildren);
                foreach(KeyValuePair<string, string> pair in env._env_properties)
                {
                    if (!_env_properties.ContainsKey(pair.Key))
                    {
                        _env_properties.Add(pair.Key, pair.Value);
                    }
                }
            }
        }
    }
}
