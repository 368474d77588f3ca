/*
 * Base for named objects whose Identifier can never be null; the parameterless constructor uses
 * the runtime type's short name, so each subclass gets its own.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
	using System;
	using System.Xml.Serialization;

    [Serializable]
	public class Identity
	{
		private string _identifier;
		#region CTORs
		protected Identity()
		{
			Identifier = GetType().Name;
		}

		/// <param name="identifier"></param>
		protected Identity(string identifier)
		{
			Identifier = identifier;
		}
		#endregion

		#region Identifier
		public string Identifier
		{
			get
			{
				return _identifier;
			}

			set
			{
				if (value != null)
				{
					_identifier = value;
				}
				else
				{
					throw new ArgumentNullException();
				}
			}
		}
		#endregion
	}
}
