/*
 * Base class for entities that share Id, Identifier and Name, with constructors for each
 * combination.
 */
using System;
using System.Xml.Serialization;
namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class DefaultEntityBase
	{
		public DefaultEntityBase()
		{
		}
		public DefaultEntityBase(int id, string identifier, string name)
		{
			_id = id;
			_identifier = identifier;
			_name = name;
		}

		/// <summary>
		/// Leaves Id at int.MaxValue; only the three-argument constructor sets it.
		/// </summary>
		public DefaultEntityBase(string identifier, string name)
		{
			_identifier = identifier;
			_name = name;
		}

		#region Shared properties
		private string _identifier;
		private string _name;
		/// <summary>
		/// int.MaxValue, not 0, is the value before any id is assigned, so test for unset ids
		/// against it.
		/// </summary>
		private int _id = int.MaxValue;

		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}
		public string Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		#endregion
	}
}
