/*
 * Plain holder for output settings: a placement mode, a common folder path and an overwrite flag.
 * Nothing here checks them or links them, so callers decide how CommonFolder relates to
 * OutputLocation.
 */
using System.Web;

namespace TaskManager
{
	public class Config
	{
		/// <summary>
		/// Values are explicit, so stored integers keep their meaning if the members are reordered.
		/// </summary>
		public enum OutputLocationEnum : int {
			SIBLING = 0,
			SIBLING_FOLDER = 1,
			COMMON_FOLDER = 2,
			ExplicitInNamedVar = 3, // each task's output path is named in its own configuration
		}
		
		string _common_folder;

		public string CommonFolder {
			get { return _common_folder; }
			set { _common_folder = value; }
		}

		OutputLocationEnum _output_location;

		public OutputLocationEnum OutputLocation {
			get { return _output_location; }
			set { _output_location = value; }
		}

		bool _overwrite_output;

		public bool OverwriteOutput {
			get { return _overwrite_output; }
			set { _overwrite_output = value; }
		}
		
		public Config()
		{
		}
	}
}
