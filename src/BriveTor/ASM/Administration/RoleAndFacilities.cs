using System;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Administration
{
	/// <summary>
	/// Pairs a role with the facilities granted to it; the constructor keeps the array reference as
	/// passed.
	/// </summary>
	class RoleAndFacilities
	{
		private Role _role;
		/// <summary>
		/// Properties Role which include RoleID, TenantID, RoleName
		/// </summary>
		public Role Role
		{
			get { return _role; }
			set { _role = value; }
		}
		private Facility[] _falicilties;
		/// <summary>
		/// Array of Facilities ( for the above role ) which include FacilityID, Identifier, Name, FacilityType
		/// </summary>
		public Facility[] Privileges
		{
			get { return _falicilties; }
			set { _falicilties = value; }
		}
		public RoleAndFacilities()
		{
		}

		public RoleAndFacilities(Role role, Facility[] privileges)
		{
			Role = role;
			Privileges = privileges;
		}
	}
}
