/*
 * Exposes file upload as three token-keyed static calls, Begin, Upload and End, each naming the
 * upload by a byte-array hash. Each call delegates to the business-layer FileUpload inside its own
 * PermissionsServiceHelper transaction. Because every call commits separately, segments sent by
 * Upload are not bundled into one transaction with Begin or End.
 */
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service
{
	public static class FileUpload
	{
		#region API

		public static FileUploadSegment Begin(
			string token,
			byte[] hash,
			string description
			)
		{
			using (var serviceHelper = new PermissionsServiceHelper(token))
			{
				serviceHelper.BeginTran();

				//START*************
				var ret = global::BriveTor.ASM.BusinessLogic.FileUpload.Begin(serviceHelper.Transaction,
																				token, hash, description
					);
				//END***************

				serviceHelper.CommitTran();
				
				return ret;
			}
		}

		/// <summary>
		/// Passes the chunk in data with its byte offset, plus the token, to the business layer and
		/// returns the FileUploadSegment it produces.
		/// </summary>
		public static FileUploadSegment Upload(string token,
												byte[] hash,
												long offset,
												byte[] data
											   )
		{
			using (var serviceHelper = new PermissionsServiceHelper(token))
			{
				serviceHelper.BeginTran();

				//START*************
				var ret = global::BriveTor.ASM.BusinessLogic.FileUpload.Upload(serviceHelper.Transaction, token, hash, offset, data);
				//END***************

				serviceHelper.CommitTran();

				return ret;
			}
		}

		public static void End(string token,
								byte[] hash,
								long size
							  )
		{
			using (var serviceHelper = new PermissionsServiceHelper(token))
			{
				serviceHelper.BeginTran();

				//START*************
				global::BriveTor.ASM.BusinessLogic.FileUpload.End(serviceHelper.Transaction, token, hash, size);
				//END***************

				serviceHelper.CommitTran();
			}
		}

		#endregion API
	}
}
