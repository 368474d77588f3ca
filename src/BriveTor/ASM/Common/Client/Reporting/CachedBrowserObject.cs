namespace BriveTor.ASM.Common.Client.Reporting
{
	internal partial class CachedBrowserObject
	{
		/// <summary>
		/// The lock that keeps one request at a time on the cached browser.
		/// </summary>
		private class LockClass
		{
		}
	}
}
