using System;

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
	/// <summary>
	/// What blob data are we dealing with
	/// </summary>
	public enum BLOBDataType { ImportArguments, AnalysisArguments }

	/// <summary>
	/// Interface implemented by BusinessLogic classes that wish to contribute to the mystical Application Blob Data
	/// </summary>
	interface IApplicationDataContextFilter
	{
		/// <summary>
		/// Identify whether this filter handles a given piece of data
		/// </summary>
		/// <param name="data">The data to assess</param>
		/// <returns>True if we will be handling the data</returns>
		bool HandlesApplicationData(asm_application_data data);
		
		/// <summary>
		/// Handles the input application data presenting application data to classes that actually know what the data is and what to do with it
		/// </summary>
		/// <param name="application_id">The application ID we're dealing with</param>
		/// <param name="data">The blob data</param>
		void HandleApplicationData(ApplicationId application_id, asm_application_data data);
	}
}
