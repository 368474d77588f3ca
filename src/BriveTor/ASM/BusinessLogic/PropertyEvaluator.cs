using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic
{
	public partial class Application
	{
		// Resolves [Property] references of MSI table values against the package's resolved properties.
		private partial class PropertyEvaluator
		{
			/// <summary>
			/// Kept by reference, so later changes to the caller's dictionary are seen here.
			/// </summary>
			private Dictionary<string, string> _resolved_properties;

			public PropertyEvaluator(Dictionary<string, string> resolved_properties)
			{
				_resolved_properties = resolved_properties;
			}
		}
	}
}
