/*
 * Supplies the per-match replacement used when bracketed property references are replaced with
 * their resolved property values.
 */
using System;
using BriveTor.ASM.BusinessLogic.Objects;
using Application = BriveTor.ASM.BusinessLogic.Objects.Application;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.BusinessLogic
{
	public partial class Application : Entity<BriveTor.ASM.DataLayer.EntityLayer.asm_application>
	{
	    private partial class PropertyEvaluator
		{
			/// <summary>
			/// Group 1 holds the name. "~" is kept as "[~]", and an unknown name yields an empty
			/// string. A known value has its own "[name]" reduced to the bare name, so X resolving
			/// to "a[X]b" gives "aXb".
			/// </summary>
			public string evaluate(Match m)
			{
                string replacement = "";
			    if (m.Groups[1].Value == "~")
			    {
			        replacement = "[~]";
			    }
			    else
			    {
			        string value;
			        if (_resolved_properties.TryGetValue(m.Groups[1].Value, out value))
			        {
			            value = value.Replace("[" + m.Groups[1].Value + "]", m.Groups[1].Value);
			            replacement = value;
			        }
			    }
			    return replacement;
			}		
		}
	}	
}
