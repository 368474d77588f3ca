/*
 * Stores and reads setting values attached to a rule module found by its identifier. A row in
 * asm_rule_module_setting links a prod_setting id, from the same name table used for solution
 * settings, to the module id. Store adds the name if it is new, then updates or creates the value
 * row. Read only looks rows up and returns null when either the name or the value row is absent.
 * Both methods throw when no module has the identifier.
 */
using System;
using System.Linq;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    public class StackSetting
    {
        /// <summary>
        /// Returns the first module the lookup finds for this identifier, or null when there is
        /// none.
        /// </summary>
        private static asm_rule_module GetModuleByIdentifier(Transaction transaction, string identifier)
        {
            var search = new asm_rule_module() { identifier = identifier };

            asm_rule_module[] rules = search.Lookup(transaction);

            if (rules.Any())
            {
                return rules.First();
            }

            return null;
        }

        public static void Store(Transaction transaction, string ruleModuleIdentifier, string name, string value)
        {
            asm_rule_module module = GetModuleByIdentifier(transaction, ruleModuleIdentifier);

            if (module == null)
            {
                throw new Exception("Non-existent module");
            }

            // An unknown setting name is created here rather than stopping Store.
            prod_setting setting = new prod_setting() { setting = name };
            var existingSettings = setting.Lookup(transaction);

            if (existingSettings.Any())
            {
                setting = existingSettings.First();
            }
            else
            {
                setting.Create(transaction);
            }

            asm_rule_module_setting mSetting = new asm_rule_module_setting();
            
            mSetting.setting_id = setting.setting_id;
            mSetting.rule_module_id = module.rule_module_id;

            // The module id and setting id together pick the row; an existing row is updated in
            // place and a missing one is created with the value.
            var existingModules = mSetting.Lookup(transaction);

            if (existingModules.Any())
            {
                mSetting = existingModules.First();

                mSetting.value = value;
                mSetting.Update(transaction);

                return;
            }

            mSetting.value = value;
            mSetting.Create(transaction);
        }

        public static string Read(Transaction transaction, string ruleModuleIdentifier, string name)
        {
            asm_rule_module module = GetModuleByIdentifier(transaction, ruleModuleIdentifier);

            if (module == null)
            {
                throw new Exception("Non-existent module");
            }

            // Unlike Store, Read creates no prod_setting row for an unknown name.
            prod_setting setting = new prod_setting() { setting = name };
            var existingSettings = setting.Lookup(transaction);

            if (existingSettings.Any())
            {
                setting = existingSettings.First();

                asm_rule_module_setting mSetting = new asm_rule_module_setting();

                mSetting.setting_id = setting.setting_id;
                mSetting.rule_module_id = module.rule_module_id;

                var existingModules = mSetting.Lookup(transaction);

                if (existingModules.Any())
                {
                    mSetting = existingModules.First();

                    return mSetting.value;
                }
            }

            return null;

        }
    }
}
