using System;
using System.Data;

using B = BriveTor.ASM.DataLayer.BaseLayer;
using A = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Common.RuleModules
{
	namespace dep
	{
		

		/// <summary>
		/// A view over the files that differ between a pre and a post image in one environment. Its
		/// rows come from the embedded query once the placeholders are filled.
		/// </summary>
		public class dep_delta_file_portfolio_view : B.View<dep_delta_file_portfolio_view>
		{
			// the private attributes corresponding to the query parameters
			private string _environment;
			private int _preImageID;
			private int _postImageID;
			
			
			
			// Other attributes should be public
			public string _filename; 
			public string _target_path; 
			public string _substitute_file_name; 
			public string _substitute_target_path; 
			public string _substitute_application; 
			public string _substitute_manufacturer; 
			public string _count; 
			public string _substitute_version; 
			
			
			public int? _application_id = null;
			public Int64? _version_number = null;
			public Int64? _substitute_version_number = null;

			
			/// <summary>
			/// int.Parse throws on a null string, on non-numeric text, or on a value outside the
			/// int range.
			/// </summary>
			public dep_delta_file_portfolio_view(string environment, string preImageID, string postImageID) 
			{
				_environment = environment;
				_preImageID = int.Parse(preImageID);
				_postImageID = int.Parse(postImageID);
			}

			public dep_delta_file_portfolio_view(string environment, int preImageID, int postImageID)
			{
				_environment = environment;
				_preImageID = preImageID;
				_postImageID = postImageID;
			}

			
			// Private constructor just used to create empty sample instance for the ObjectFactory method below
			private dep_delta_file_portfolio_view() {}

			// a very simple static object factory method which constructs itself and an
			// array of its kind from a set of object values.
			//
			// the constructor sequence of the corresponding class attributes is important and must match with this method's construction
			//
			protected static dep_delta_file_portfolio_view ObjectFactory(object[] aValues) 
			{
				dep_delta_file_portfolio_view it = new dep_delta_file_portfolio_view();
				int i=0;
				// Values are read by position: application_id, filename, target_path,
				// version_number, substitute_file_name, substitute_application, count. The query's
				// select list must keep that order. Unboxing needs the exact type, so
				// application_id must come back as an int.
				it._application_id = aValues[i] == DBNull.Value ? (int?)null : (int)aValues[i];
				it._filename = aValues[++i] == DBNull.Value ? (string)null : (string)aValues[i];
				it._target_path = aValues[++i] == DBNull.Value ? (string)null : (string)aValues[i];
				// Unboxed as Int64, so this column must be a bigint and not an int.
				it._version_number = aValues[++i] == DBNull.Value ? (Int64?)null : (Int64)aValues[i];
				it._substitute_file_name = aValues[++i] == DBNull.Value ? (string)null : (string)aValues[i];
				it._substitute_application = aValues[++i] == DBNull.Value ? (string)null : (string)aValues[i];
				it._count = aValues[++i] == DBNull.Value ? (string)null : (string)aValues[i];
				return it;
			}
			
			// an inline static method to bind the parameters to the transaction
			protected static void BindParams(B.Transaction aTran) {}

			// private class interface used by the base class
			protected override void Marshal(B.Transaction aTran) {}
			protected override void Unmarshal(B.Transaction aTran) {}
			
			public dep_delta_file_portfolio_view[] Retrieve(B.Transaction tran, A.ReportDataGenerator caller)
			{
				// the template contains a basic select * from, where <primary key> = @<primary key>;
				// it is up to the particular application to chop the select list to the required attributes
				// and to modify the where clause to the exact bindings required.
				tran.CreateCommand();

				// The placeholders are replaced as plain text. A preImageID of 12 becomes the text
				// "12" in place of {FROM_OS_FUNC}.
				string sql = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.dep.dep_delta_file_portfolio_view.sql");
				sql = sql.Replace("{ENVIRONMENT}", this._environment);
				sql = sql.Replace("{FROM_OS_FUNC}", this._preImageID.ToString());
				sql = sql.Replace("{TO_OS_FUNC}", this._postImageID.ToString());
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;
				
				// The caller's callback and poll interval are passed on, so the caller is notified
				// while the query runs.
				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
			}
		}
	}
}
