namespace BriveTor.ASM.BusinessLogic.MSI
{
	// Windows Installer constants the MSI import reads.
	public static class MSIConstants
	{
		// Component table, Attributes column: what the component's KeyPath names.
		public enum componentAttributes
		{
			/// <summary>
			/// These are bits of one Attributes value; test each with a mask, not equality.
			/// </summary>
			ecRegistryKeyPath = 0x0004,
			ecODBCDataSource = 0x0020,
		}
	}
}
