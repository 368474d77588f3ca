/*
 * Records which rule-tree level (module, group or rule) an object stands for, keeping the object
 * and a menuTree value naming the last level set. Each createTagObject overload returns the same
 * instance for chaining and ignores null, which leaves the earlier state unchanged. Module
 * accessors dereference the stored module and throw NullReferenceException if none was set.
 */
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common
{
    internal class OpenQueryHelper
    {
        RuleModule module;
        RuleGroup group;
        Rule rule;
        /// <summary>
        /// Holds the enum's default value until one of the overloads succeeds.
        /// </summary>
        menuTree mtree;

        public OpenQueryHelper createTagObject(RuleModule rmodule)
        {
            if (rmodule != null)
            {
                module = rmodule;
                mtree = menuTree.Module;
            }

            return this;
        }

        public OpenQueryHelper createTagObject(RuleGroup rgroup)
        {
            if (rgroup != null)
            {
                group = rgroup;
                mtree = menuTree.Group;
            }

            return this;
        }

        public OpenQueryHelper createTagObject(Rule rrule)
        {
            if (rrule != null)
            {
                rule = rrule;

                mtree = menuTree.Rule;
            }

            return this;
        }

        public OpenQueryHelper getTagObject()
        {
            return this;
        }

        public menuTree getTagMenuTree()
        {
            return mtree;
        }

        /// <summary>
        /// Requires an earlier createTagObject(RuleModule) call with a non-null module.
        /// </summary>
        public int getModuleID() { return module.Id; }

        public RuleGroup getRuleGroup() { return group; }

        public void setModuleID(int inID) { module.Id  = inID; }
        public void setGroupID(int inID) { group.Id = inID; }
    }
}
