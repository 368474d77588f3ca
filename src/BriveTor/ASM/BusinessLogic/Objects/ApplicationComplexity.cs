/*
 * Holds one application's identifying details and source location, with file and registry counts
 * and a complexity label, on top of the Id, Identifier and Name from DefaultEntityBase.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	public class ApplicationComplexity : DefaultEntityBase
	{
		/// <summary>
		/// AppSID is kept separately from the inherited Id and nothing here links the two; it
		/// defaults to 0, not int.MaxValue as AppRule.AppSID does.
		/// </summary>
		private int _app_sid;
		private string _application;
		private string _manufacturer;
		private string _version;
		private string _source_location;
		private int _fileCount;
		private int _registryCount;
		private string _complexity;

		public int AppSID { get { return _app_sid; } set { _app_sid = value; } }
		public string Application { get { return _application; } set { _application = value; } }
		public string Manufacturer{ get { return _manufacturer; } set { _manufacturer = value; } }
		public string Version { get { return _version; } set { _version = value; } }
		public string Source_location{get { return _source_location; } set { _source_location = value; } }
		public int FileCount { get { return _fileCount; } set { _fileCount = value; } }
		public int RegistryCount { get { return _registryCount; } set { _registryCount = value; } }
		public string Complexity { get { return _complexity; } set { _complexity = value; } }

	}
}
