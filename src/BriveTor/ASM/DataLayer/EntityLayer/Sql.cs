namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Script ids of the v2010 entities in automatic-scripts.sql: 0xTTSSNN, TT the table number
	/// (tables in alphabetical order), SS the statement (01 create, 02 retrieve, 03 retrieve all, 04 update, 05 delete).
	/// </summary>
	public static class Sql
	{
		/// <summary>
		/// Worked example: RetrieveByValOr = 0x240303 is table 0x24, statement 03, variant 03. The
		/// by-value retrieves share statement 03 with RetrieveAll and differ only in the last byte.
		/// </summary>
		public enum asm_filedata { Create = 0x240101, Retrieve = 0x240201, RetrieveAll = 0x240301, RetrieveByValAnd = 0x240302, RetrieveByValOr = 0x240303, Update = 0x240401, Delete = 0x240501 }
		public enum asm_fileinfo { Create = 0x250101, Retrieve = 0x250201, RetrieveAll = 0x250301, RetrieveByValAnd = 0x250302, RetrieveByValOr = 0x250303, Update = 0x250401, Delete = 0x250501 }
		public enum asm_fileinfo_dotnet { Create = 0x260101, Retrieve = 0x260201, RetrieveAll = 0x260301, RetrieveByValAnd = 0x260302, RetrieveByValOr = 0x260303, Update = 0x260401, Delete = 0x260501 }
		public enum asm_fileinfo_dotnet_config { Create = 0x270101, Retrieve = 0x270201, RetrieveAll = 0x270301, RetrieveByValAnd = 0x270302, RetrieveByValOr = 0x270303, Update = 0x270401, Delete = 0x270501 }
	}
}
