using System;

namespace BriveTor.ASM.Profiles {

	/// <summary>
	/// EventArgs class that contains one string property
	/// </summary>
	class PathEventArgs : EventArgs {

		/// <summary>
		/// Gets or sets the Path property
		/// </summary>
		public string Path { get; set; }

		/// <summary>
		/// Initializes PathEventArgs instance with a path
		/// </summary>
		/// <param name="path">absolute path to a folder</param>
		public PathEventArgs(string path){
			// The path is stored as given, with no check for null, emptiness or absoluteness.
			this.Path = path;
		}

	}

}
