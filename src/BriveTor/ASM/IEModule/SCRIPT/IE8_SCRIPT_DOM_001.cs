/*
 * Finds script that creates a table and later reaches its tbody, then keeps only the matches whose
 * text between the two passes the inherited IsInternalCaptureMatchRelated check. A table can be
 * created with createElement, a $('<table') call, an innerHTML assignment or append. The tbody can
 * be reached with getElementsByTagName, $('tbody'), find or tBodies[n].
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_DOM_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private const string GroupNameTbodyAccess = "tbodyAccess";
        private const string GroupNameInternal = "internal";

        /// <summary>
        /// internal is lazy, so it runs from a table creation only to the first tbody access after
        /// it. In "t = document.createElement('table'); t.tBodies[0]" it holds "; t".
        /// </summary>
        public IE8_SCRIPT_DOM_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(ruleGroup, fileRetriever, 
                 @"(?<tableCreate>document\.createElement\([""']table[""']\)|\$\([""']<table.*?[""']\)|\.innerHTML\s*?=\s*?[""'][^""']*?\<table.*?[""']|\.append\([""']<table.*?[""']\))" +
                 @"(?<internal>.+?)" +
                 @"(?<tbodyAccess>\.(?:getElementsByTagName\([""']tbody[""']\)|\$\([""']tbody[""'],?.*?\)|find\([""']tbody[""']\)|tBodies\[\d+\]))",
                 GroupNameTbodyAccess)
        {
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Iterates over a copy so that matches can be removed from the list without breaking
            // the enumeration.
            foreach (Match match in matches.ToArray())
            {
                if (!base.IsInternalCaptureMatchRelated(match.Groups[GroupNameInternal].Value))
                {
                    matches.Remove(match);
                }
            }
        }

    }
}
