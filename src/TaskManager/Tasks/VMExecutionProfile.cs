/*
 * Models an execution profile: a named, ordered list of commands, each made of elements, plus a
 * dictionary of profile-level replaceables that XML serialization handles as an array of key/value
 * pairs. A command line is built by joining its elements in order. ExpandReplaceables then
 * resolves "$(name)" and "$hex(name)" tokens against a dictionary, optionally after expanding
 * environment variables. Canonicalise upgrades a profile whose Version is below CurrentVersion and
 * works only on a clone. Version 0 commands are collapsed into one text element, with script-file
 * elements split out into write-file commands. Below version 2, bare token names are renamed to
 * "App:" and "Capture:" forms.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.IO;
using BriveTor.ASM.Common.WMIWrapper;

namespace TaskManager.Tasks
{
	/// <summary>
	/// Clone deep-copies the command, element and replaceable collections, so canonicalising or
	/// editing a copy never changes the source profile's lists.
	/// </summary>
	[ Serializable ]
	public class VMExecutionProfile : ICloneable
	{
        /// <summary>
        /// Canonicalise upgrades any profile below this value and stamps this value on its result.
        /// Its helpers act on thresholds 1 and 2, so version 0 goes through both upgrade passes and
        /// version 1 only through the second.
        /// </summary>
        public const int CurrentVersion = 2;

		#region Public properties
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public List<Command> Commands
		{
			get { return _commands; }
			set { _commands = value; }
		}

		public bool Manual
		{
			get
			{
				return _manual;
			}

			set
			{
				_manual = value;
			}
		}

        
		public bool SetOutputFileToInputFile
		{
			get
			{
				return _set_output_file_to_input_file;
			}

			set
			{
				_set_output_file_to_input_file = value;
			}
        }

        /// <summary>
        /// The backing field defaults to 0, so a profile that is never given a version is treated
        /// by Canonicalise as the oldest format and fully upgraded.
        /// </summary>
        public int Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// XmlSerializer cannot serialize a Dictionary, so this property is skipped and the same
        /// data travels through SerializedProfileReplaceables.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> ProfileReplaceables
		{
			get { return _profile_replaceables; }
		}

		/// <summary>
		/// The getter builds a fresh array on each call, so changing that array does not alter the
		/// profile. The setter replaces the whole dictionary: null leaves it empty, entries with a
		/// null or empty key are dropped, and when a key repeats the last value wins.
		/// </summary>
		public SerializableProfileReplaceable[] SerializedProfileReplaceables
		{
			get
			{
				List<SerializableProfileReplaceable> retval = new List<SerializableProfileReplaceable>();
				foreach ( var pair in ProfileReplaceables )
				{
					retval.Add( new SerializableProfileReplaceable( pair.Key, pair.Value ) );
				}
				return retval.ToArray();
			}
			set
			{
				_profile_replaceables.Clear();
				if (value == null)
				{
					return;
				}
				foreach ( var pair in value )
				{
					if ( !String.IsNullOrEmpty( pair.Key ) )
					{
						_profile_replaceables[ pair.Key ] = pair.Value;
					}
				}
			}
		}
		#endregion

		#region Ctors
		public VMExecutionProfile( string name_p, bool manual_p )
		{
			this.Name = name_p;
			this.Manual = manual_p;
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; such a profile starts with no name, no
        /// commands and Version 0.
        /// </summary>
        public VMExecutionProfile()
        {
        }
        #endregion

        #region Overrides

        public override string ToString()
		{
			return Name;
		}

		#endregion

		#region Member variables

        private List<Command> _commands = new List<Command>();
        private string _name;
		private Dictionary<string, string> _profile_replaceables = new Dictionary<string, string>();
        private bool _manual;
        private bool _set_output_file_to_input_file;
        private int _version;

        #endregion

        #region Public Methods

        /// <summary>
        /// MemberwiseClone alone would share the commands list and the dictionary with the source.
        /// Both are rebuilt here, and each Command is cloned in turn. At this point
        /// copy.ProfileReplaceables is still the source's dictionary, so the new dictionary
        /// receives the source's entries.
        /// </summary>
        public object Clone()
		{
			VMExecutionProfile copy = ( VMExecutionProfile )MemberwiseClone();
			copy.Commands = new List<Command>();
			foreach ( Command command_to_copy in this.Commands )
			{
				copy.Commands.Add( ( Command )command_to_copy.Clone() );
			}
			copy._profile_replaceables = new Dictionary< string, string>( copy.ProfileReplaceables );
			return copy;
		}

        /// <summary>
        /// Only UseValue elements are checked, by plain substring search for "$(name)" or
        /// "$hex(name)". Script file paths are not checked here, unlike in ReplaceablesUsed. For
        /// example, "App:InstallCommand" is found in "run $hex(App:InstallCommand)".
        /// </summary>
        public bool UsesReplaceable(string replaceable_name)
        {
            foreach (VMExecutionProfile.Command command in this.Commands)
            {
                foreach (VMExecutionProfile.Command.CommandElement element in command.Elements)
                {
                    if(element.ReplaceableType == VMExecutionProfile.Command.CommandElement.CommandElementReplaceableEnum.UseValue)
                    {
                        if(element.Value != null)
                        {
                            if(element.Value.Contains(string.Format("$({0})", replaceable_name)) || element.Value.Contains(string.Format("$hex({0})", replaceable_name)))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public List<string> ReplaceablesUsed()
        {
            List<string> replaceables_used = new List<string>();
            // The hex prefix is a non-capturing group, so group 1 is the name. It takes everything
            // up to the first ')' and may be empty, so "$()" records an empty name.
            Regex find_replacables = new Regex(@"\$(?:hex)?\(([^\)]*)\)");

            foreach (VMExecutionProfile.Command command in this.Commands)
            {
                foreach (VMExecutionProfile.Command.CommandElement element in command.Elements)
                {
                    switch (element.ReplaceableType)
                    {
                        case VMExecutionProfile.Command.CommandElement.CommandElementReplaceableEnum.UseValue:
                            // A null Value is scanned as empty text. Names are kept in order of
                            // first appearance with duplicates skipped, and only the path of a
                            // WriteScriptFile element is scanned, not its script contents.
                            foreach (Match match in find_replacables.Matches(element.Value ?? string.Empty))
                            {
                                Group replaceable_the_match_found = match.Groups[1];
                                if (!replaceables_used.Contains(replaceable_the_match_found.Value))
                                {
                                    replaceables_used.Add(replaceable_the_match_found.Value);
                                }
                            }
                            break;
                        case VMExecutionProfile.Command.CommandElement.CommandElementReplaceableEnum.WriteScriptFile:
                            foreach (Match match in find_replacables.Matches(element.ScriptFilePath ?? string.Empty))
                            {
                                Group replaceable_the_match_found = match.Groups[1];
                                if (!replaceables_used.Contains(replaceable_the_match_found.Value))
                                {
                                    replaceables_used.Add(replaceable_the_match_found.Value);
                                }
                            }
                            break;
                    }
                }
            }
            return replaceables_used;
        }

        /// <summary>
        /// Returns a new profile and leaves the argument unchanged. When the version is already
        /// current, the result is just a clone with the version stamped. Replaceables that the
        /// upgrade extracts are written into the clone's dictionary.
        /// </summary>
        public static VMExecutionProfile Canonicalise(VMExecutionProfile profile)
        {
            VMExecutionProfile canonical_profile = (VMExecutionProfile)profile.Clone();

            if (profile.Version < CurrentVersion)
            {
                // The clone's cloned commands are discarded and rebuilt from the source commands,
                // because one old command can become several new ones.
                canonical_profile.Commands.Clear();
                foreach (Command command in profile.Commands)
                {
                    // Each returned list holds any generated write-file commands first and the
                    // upgraded command last, and that order is preserved in the profile.
                    foreach (Command c in Canonicalise(command, canonical_profile))
                    {
                        canonical_profile.Commands.Add(c);
                    }
                }
            }

            // this canonical profile has therefore versioned itself
            canonical_profile._version = CurrentVersion;
            return canonical_profile;
        }

        /// <summary>
        /// Both passes are cumulative: a version 0 command is first collapsed into a single text
        /// element, and that text then goes through the version 2 renaming pass. source_profile is
        /// the clone being built, so it is the one that gains the extracted replaceables.
        /// </summary>
        private static List<Command> Canonicalise(Command cmd, VMExecutionProfile source_profile)
        {
            List<Command> return_commands = new List<Command>();

            Command canonical_command = (Command)cmd.Clone();

            if (source_profile.Version < 1)
            {
                // All original elements are folded into one UseValue element with quoting and
                // spacing turned off. Each source element's own Quote and PrefixSpace flags are
                // applied through AppendValue as its text is appended.
                canonical_command.Elements.Clear();
                canonical_command.Elements.Add(new Command.CommandElement());
                canonical_command.Elements[0].Quote = false;
                canonical_command.Elements[0].PrefixSpace = false;
                canonical_command.Elements[0].Name = "CanonicalisedCommand";
                canonical_command.Elements[0].ReplaceableType = Command.CommandElement.CommandElementReplaceableEnum.UseValue;
                foreach (Command.CommandElement element in cmd.Elements)
                {
                    switch(element.ReplaceableType)
                    {
                        case Command.CommandElement.CommandElementReplaceableEnum.UseValue:
                            // A quick-edit value becomes a named replaceable that holds the
                            // element's text, and a token takes its place in the line. For example
                            // "QuickEdit:Foo:Bar)" becomes "QuickEdit:Foo:Bar_", then "Foo:Bar_",
                            // then "Foo.Bar_", giving "$(Foo.Bar_)". The ')' swap is needed
                            // because the token pattern stops at the first ')'. Every occurrence
                            // of the marker is removed, not only the leading one.
                            if (element.Name.StartsWith(Command.CommandElement.QuickEditMarker))
                            {
                                string replaceable_name = element.Name.Replace(')', '_');
                                replaceable_name = replaceable_name.Replace(Command.CommandElement.QuickEditMarker, string.Empty);
                                replaceable_name = replaceable_name.Replace(':', '.');
                                AppendValue(canonical_command.Elements[0], element, "$(" + replaceable_name + ")");
                                //Store the text
                                source_profile.ProfileReplaceables[replaceable_name] = element.Value;
                            }
                            else if(element.Name == "msiexec_install_string")
                            {
                                // The replaceable is stored with a fixed command prefix rather
                                // than the element's own Value.
                                string replaceable_name = "msiexec_install_string";
                                AppendValue(canonical_command.Elements[0], element, "$(" + replaceable_name + ")");
                                //Store the text
                                source_profile.ProfileReplaceables[replaceable_name] = "msiexec /i ";
                            }
                            else if(element.Name == "java_archive_string")
                            {
                                // As with the msiexec case, a fixed text is stored instead of the
                                // element's Value.
                                string replaceable_name = "java_archive_string";
                                AppendValue(canonical_command.Elements[0], element, "$(" + replaceable_name + ")");
                                //Store the text
                                source_profile.ProfileReplaceables[replaceable_name] = "javaw -jar ";
                            }
                            else
                            {
                                AppendValue(canonical_command.Elements[0], element, element.Value);
                            }
                            break;
                        // These tokens already use the new "Capture:" names. The version 2 pass
                        // maps only bare names, so it leaves them unchanged.
                        case Command.CommandElement.CommandElementReplaceableEnum.InputFile:
                            AppendValue(canonical_command.Elements[0], element, "$(Capture:InputFile)");
                            break;
                        case Command.CommandElement.CommandElementReplaceableEnum.OutputFile:
                            AppendValue(canonical_command.Elements[0], element, "$(Capture:OutputFile)");
                            break;
                        case Command.CommandElement.CommandElementReplaceableEnum.OutputPath:
                            AppendValue(canonical_command.Elements[0], element, "$(Capture:OutputDirectory)");
                            break;
                        // The script is moved into its own write-file command, which is placed in
                        // the list before this command. The command line keeps only the script's
                        // path, with its tokens renamed.
                        case Command.CommandElement.CommandElementReplaceableEnum.WriteScriptFile:
                            Command write_file = BuildWriteFileCommand(element, source_profile);
                            return_commands.Add(write_file);
                            AppendValue(canonical_command.Elements[0], element, CanonicaliseReplaceables(element.ScriptFilePath, source_profile));
                            break;
                    }
                }
            }

            // For version 0 input this loop sees only the collapsed element, so tokens typed into
            // raw values are renamed too. WriteScriptFile elements reach this loop only from
            // version 1 input. Script contents are renamed only when they are to be expanded
            // later.
            if (source_profile.Version < 2)
            {
                foreach (Command.CommandElement element in canonical_command.Elements)
                {
                    switch (element.ReplaceableType)
                    {
                        case Command.CommandElement.CommandElementReplaceableEnum.UseValue:
                            element.Value = CanonicaliseReplaceables(element.Value, source_profile);
                            break;
                        case Command.CommandElement.CommandElementReplaceableEnum.WriteScriptFile:
                            element.ScriptFilePath = CanonicaliseReplaceables(element.ScriptFilePath, source_profile);
                            if (element.ScriptContentsExpandReplaceables)
                            {
                                element.Value = CanonicaliseReplaceables(element.Value, source_profile);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // Added last so that any write-file commands created above come before it.
            return_commands.Add(canonical_command);
            return return_commands;
        }

        /// <summary>
        /// Element.Name never returns null and gives "&lt;unnamed&gt;" when empty, so an unnamed
        /// element produces "WriteFile:&lt;unnamed&gt;".
        /// </summary>
        private static Command BuildWriteFileCommand(Command.CommandElement old_write_file_elmt, VMExecutionProfile source_profile)
		{
			return CanonicalBuildWriteFileCommand( "WriteFile:" + old_write_file_elmt.Name,
												   old_write_file_elmt.ScriptFilePath,
												   old_write_file_elmt.Value,
												   old_write_file_elmt.ScriptContentsEncodingCodePage,
												   old_write_file_elmt.ScriptContentsExpandReplaceables,
                                                   source_profile );
		}

        /// <summary>
        /// A throwaway profile at CurrentVersion makes CanonicaliseReplaceables return the path
        /// unchanged, so the public overload never renames tokens.
        /// </summary>
        public static Command CanonicalBuildWriteFileCommand(string cmd_name, string path, string content, int code_page, bool expand_replaceables_in_content)
		{
            VMExecutionProfile source_profile = new VMExecutionProfile();
            source_profile.Version = CurrentVersion;

			return CanonicalBuildWriteFileCommand( cmd_name,
												   path,
												   content,
												   code_page,
                                                   expand_replaceables_in_content,
                                                   source_profile );
		}

        /// <summary>
        /// Builds a two-element command whose BuildCommandLine output is "cmd /c echo" followed by
        /// a space and the quoted script path. For example, path C:\s.bat gives: cmd /c echo
        /// "C:\s.bat". The script text is stored in the second element's Value, and the exit code
        /// is not checked.
        /// </summary>
        private static Command CanonicalBuildWriteFileCommand(string cmd_name, string path, string content, int code_page, bool expand_replaceables_in_content, VMExecutionProfile source_profile)
		{
			Command write_file_command = new Command( cmd_name,
													  Command.WaitTypeEnum.NoWait,
													  0,
													  0,
													  false );

			write_file_command.AllowWizardEdit = false;
			write_file_command.Description = "Autogenerated command to write a script file";

			write_file_command.Elements.Add( new Command.CommandElement( "WriteFileCommand",
																		 Command.CommandElement.CommandElementReplaceableEnum.UseValue,
																		 "cmd /c echo",
																		 false,
																		 false ) );

			write_file_command.Elements.Add( new Command.CommandElement() );
			write_file_command.Elements[ 1 ].PrefixSpace = true;
			write_file_command.Elements[ 1 ].Quote = true;
			write_file_command.Elements[ 1 ].ReplaceableType = Command.CommandElement.CommandElementReplaceableEnum.WriteScriptFile;
			write_file_command.Elements[ 1 ].ScriptContentsEncodingCodePage = code_page;
			write_file_command.Elements[ 1 ].ScriptContentsExpandReplaceables = expand_replaceables_in_content;
            write_file_command.Elements[1].ScriptFilePath = CanonicaliseReplaceables(path, source_profile);
			write_file_command.Elements[ 1 ].Value = content;

			return write_file_command;
		}

        /// <summary>
        /// Only for profiles below CurrentVersion, it maps bare names to prefixed ones and keeps
        /// the hex marker. For example "$hex(OutputFile)" becomes "$hex(Capture:OutputFile)", while
        /// "$(Foo)" and names that already carry a prefix match no case and are returned unchanged,
        /// so repeating the call changes nothing.
        /// </summary>
        private static string CanonicaliseReplaceables(string value, VMExecutionProfile source_profile)
        {
            string retval = value;
            if (source_profile.Version < CurrentVersion)
            {
                Regex exe_path = new Regex(@"\$(hex)?\(([^\)]+)\)");
                retval = exe_path.Replace(value,
                    delegate(Match match)
                    {
                        switch (match.Groups[2].Value)
                        {
                            case "InstallCommand":
                                return "$" + (match.Groups[1].Success ? match.Groups[1].Value : "") + "(App:InstallCommand)";
                            case "InstallWrkDir":
                                return "$" + (match.Groups[1].Success ? match.Groups[1].Value : "") + "(App:InstallWrkDir)";
                            case "OutputFile":
                                return "$" + (match.Groups[1].Success ? match.Groups[1].Value : "") + "(Capture:OutputFile)";
                            case "OutputDirectory":
                                return "$" + (match.Groups[1].Success ? match.Groups[1].Value : "") + "(Capture:OutputDirectory)";
                            case "InputFile":
                                return "$" + (match.Groups[1].Success ? match.Groups[1].Value : "") + "(Capture:InputFile)";
                            default:
                                return match.Groups[0].Value;
                        }
                    });
            }
            return retval;
        }
              
        /// <summary>
        /// A null required_exit_code gives expected code 0 with FailOnUnexpectedExitCode false. A
        /// value, for example 3, sets expected code 3 and turns failure checking on. The whole
        /// command line goes into one unquoted element with no leading space.
        /// </summary>
        public static Command CanonicalBuildCommand(string cmd_name, string command_line, string working_directory, Command.WaitTypeEnum wait_type, BriveTor.ASM.Common.WMIWrapper.ShowWindowFlags sw_flags, bool capture_output, int? required_exit_code)
		{
			return new Command( cmd_name, wait_type, sw_flags, required_exit_code ?? 0, required_exit_code.HasValue )
				   {
					   WorkingDirectory = working_directory,
					   CaptureOutput = capture_output,
					   Description = "Autogenerated command to write a script file",
					   Elements = { new Command.CommandElement( "CanonicalisedCommand",
																Command.CommandElement.CommandElementReplaceableEnum.UseValue,
																command_line,
																false,
																false ) }
				   };
		}

        /// <summary>
        /// The target's Value accumulates the line. A space is added only when the element asks for
        /// one and the target already has text, so the first fragment never starts with a space.
        /// For example, target "setup.exe" plus a quoted, spaced "$(Capture:OutputFile)" gives
        /// setup.exe "$(Capture:OutputFile)".
        /// </summary>
        private static void AppendValue(Command.CommandElement target, Command.CommandElement elmt_details, string value)
        {
            string append = string.Empty;

            if (target.Value == null)
            {
                target.Value = string.Empty;
            }

            if (elmt_details.PrefixSpace && target.Value.Length > 0)
            {
                append += " ";
            }

            if (elmt_details.Quote)
            {
                append += "\"" + value + "\"";
            }
            else
            {
                append += value;
            }

            target.Value += append;
        }
        #endregion

        #region Nested serialisable class

        [Serializable]
		public class Command : ICloneable
		{
			#region Public enumerations

			[Serializable]
			public enum WaitTypeEnum
			{
				NoWait,
				WaitForProcess,
				WaitForJob
			};

			#endregion

			#region Public properties
			/// <summary>
			/// The getter never returns null or empty and falls back to "&lt;unnamed&gt;", while
			/// the setter stores the raw value. Names derived from it, such as write-file command
			/// names, therefore see the fallback text.
			/// </summary>
			public string Name
			{
				get
				{
					if ( !String.IsNullOrEmpty( _name ) )
					{
						return _name;
					}
					return "<unnamed>";
				}
				set { _name = value; }
			}

			public List< CommandElement > Elements
			{
				get { return _elements; }
				set { _elements = value; }
			}

			public WaitTypeEnum WaitType
			{
				get { return _wait_type; }
				set { _wait_type = value; }
			}

			public ShowWindowFlags ShowWindowFlags
			{
				get { return _show_window_flags; }
				set { _show_window_flags = value; }
			}

			public int ExpectedExitCode
			{
				get { return _expected_exit_code; }
				set { _expected_exit_code = value; }
			}

			public bool FailOnUnexpectedExitCode
			{
				get { return _fail_on_unexpected_exit_code; }
				set { _fail_on_unexpected_exit_code = value; }
			}

			public bool CaptureOutput
			{
				get { return _capture_output; }
				set { _capture_output = value; }
			}
			#endregion

			#region Public ctors
			public Command() {}
			public Command( string name_p )
			{
				this.Name = name_p;
			}
			public Command( string name_p, WaitTypeEnum wait_type_p, ShowWindowFlags show_window_flags_p, int expected_exit_code_p, bool fail_on_unexpected_exit_code_p)
			{
				this.Name = name_p;
				this.WaitType = wait_type_p;
				this.ShowWindowFlags = show_window_flags_p;
				this.ExpectedExitCode = expected_exit_code_p;
				this.FailOnUnexpectedExitCode = fail_on_unexpected_exit_code_p;
			}
			#endregion

			#region Private member variables
			private string _name;
			private List< CommandElement > _elements = new List< CommandElement >();
			private WaitTypeEnum _wait_type;
			private ShowWindowFlags _show_window_flags;
			private int _expected_exit_code;
			private bool _fail_on_unexpected_exit_code;
			private bool _capture_output;
            private string _working_directory;
            private string _header_text;
            private bool _show_page;
            private string _description;
            private string _executing_text;
            private bool _allow_wizard_edit;
            private bool _optional;
            /// <summary>
            /// Defaults to true, unlike the other flags, which start false.
            /// </summary>
            private bool _terminate_on_close = true;

            #endregion

            #region public methods
            /// <summary>
            /// Tokens are not expanded here: UseValue text and script paths are copied with any
            /// "$(...)" intact. The first element never gets a leading space, even when it is
            /// empty. For example, "app.exe" followed by a quoted, spaced input file C:\in.txt
            /// gives: app.exe "C:\in.txt".
            /// </summary>
            public virtual string BuildCommandLine(string input_file, string output_folder, string output_filename)
			{
				string retval = "";
                bool first_element = true;

                foreach ( var elmt in _elements )
			    {
                    string cmd_part = "";
                    switch (elmt.ReplaceableType)
                    {
                        case CommandElement.CommandElementReplaceableEnum.InputFile:
                        cmd_part = input_file;
                        break;

                        case CommandElement.CommandElementReplaceableEnum.OutputFile:
                        cmd_part = Path.Combine(output_folder, output_filename);
                        break;

                        case CommandElement.CommandElementReplaceableEnum.OutputPath:
                        cmd_part = output_folder;
                        break;

                        case CommandElement.CommandElementReplaceableEnum.UseValue:
                        cmd_part = elmt.Value;
                        break;

                        case CommandElement.CommandElementReplaceableEnum.WriteScriptFile:
                        cmd_part = elmt.ScriptFilePath;
                        break;
                    }

					if (elmt.PrefixSpace && !first_element )
				    {
						retval += " ";
					}

					if (elmt.Quote)
				    {
						retval += "\"" + cmd_part + "\"";
					}
					else
					{
						retval += cmd_part;
					}

                    first_element = false;
                }

			    return retval;
			}

			public string WorkingDirectory
			{
				get { return _working_directory; }
				set { _working_directory = value; }
			}

            /// <summary>
            /// Passes for_sample false, so an undefined replaceable raises an exception.
            /// </summary>
            public static string ExpandReplaceables(string input_string, IDictionary<string, string> replaceables, bool expand_env_vars)
            {
				return Command.ExpandReplaceables( input_string, replaceables, expand_env_vars, false );
            }

			/// <summary>
			/// Environment variables are expanded before the token pass, so a %VAR% inside a
			/// replaceable's value stays as it is, while a token that appears in an environment
			/// variable's value is resolved. Regex.Replace does not rescan substituted text, so
			/// tokens inside replaceable values stay literal. The name "$" produces a literal "$".
			/// Lookup uses the dictionary's own key comparer.
			/// </summary>
			public static string ExpandReplaceables(string input_string, IDictionary<string, string> replaceables, bool expand_env_vars, bool for_sample)
			{
				if ( string.IsNullOrEmpty( input_string ) )
				{
					return string.Empty;
				}

			    if (replaceables == null)
                {
					replaceables = new Dictionary< string, string >();
			    }

                // start by expanding env vars
				string retval = expand_env_vars ? Environment.ExpandEnvironmentVariables( input_string ) : input_string;

				// now resolve replaceables
				Regex find_replaceables = new Regex( @"\$(hex)?\(([^\)]+)\)" );
				retval = find_replaceables.Replace( retval,
													delegate( Match match )
													{
														if ( match.Groups[ 2 ].Value == "$" )
														{
															return "$";
														}
														string subst_val;
														if ( replaceables.TryGetValue( match.Groups[ 2 ].Value, out subst_val ) )
														{
															if ( match.Groups[1].Success )
															{
																subst_val = ToHex(subst_val);
															}
															return subst_val;
														}
														if ( !for_sample )
														{
															throw new ApplicationException("An execution profile tried to use a replaceable: " + match.Groups[0].Value + " that was undefined");														
														}
														// In sample mode an unknown token is rebuilt
														// unchanged, keeping its hex marker, so previews
														// show what is still undefined.
														return "$" + ( match.Groups[1].Success ? "hex" : "" ) + "(" + match.Groups[2].Value + ")";
													} );
				return retval;
			}

            /// <summary>
            /// Each UTF-16 code unit becomes four hex digits, high byte first, separated by colons.
            /// For example "AB" encodes to 41 00 42 00 and gives "0041:0042". A surrogate pair
            /// yields two groups, and null or empty input gives an empty string.
            /// </summary>
            public static string ToHex(string value)
            {
                StringBuilder sb = new StringBuilder();
                if (string.IsNullOrEmpty(value))
                {
                    return sb.ToString();
                }

                byte[] unicode = Encoding.Unicode.GetBytes(value);
                for (int i = 1; i < unicode.Length; i += 2)
                {
                    if (BitConverter.IsLittleEndian)
                    {
                        sb.Append(unicode[i].ToString("X2"));
                        sb.Append(unicode[i - 1].ToString("X2"));
                    }
                    else
                    {
                        sb.Append(unicode[i - 1].ToString("X2"));
                        sb.Append(unicode[i].ToString("X2"));
                    }
                    sb.Append(":");
                }
                if (sb.Length > 0)
                {
                    // Removes the trailing colon left by the loop.
                    sb.Remove(sb.Length - 1, 1);
                }
                return sb.ToString();
            }

            public override string ToString()
            {
                return Name;
            }
            #endregion

            #region Member Variables
			public string HeaderText
			{
				get{ return _header_text; }
				set { _header_text = value; }
			}

			public bool ShowPage
			{
				get { return _show_page; }
				set { _show_page = value; }
			}

			public string Description
			{
				get { return _description; }
				set { _description = value; }
			}

			public string ExecutingText
			{
				get { return _executing_text; }
				set { _executing_text = value; }
			}

			public bool AllowWizardEdit
			{
				get { return _allow_wizard_edit; }
				set { _allow_wizard_edit = value; }
			}

			/// An optional command can be optionally performed
			public bool Optional
			{
				get { return _optional; }
				set { _optional = value; }
			}

            /// Does the profile terminate the command execution when TM closes, or does it leave it
            /// running?
            public bool TerminateOnClose
            {
                get { return _terminate_on_close; }
                set { _terminate_on_close = value; }
            }
            #endregion

            #region Implementation of ICloneable
            /// <summary>
            /// Elements are cloned one by one so the copy can be edited on its own. Every other
            /// field is copied by MemberwiseClone.
            /// </summary>
            public object Clone()
			{
				Command copy = ( Command )MemberwiseClone();
				copy._elements = new List< CommandElement >();
				foreach ( CommandElement elmt_to_copy in this._elements )
				{
					copy._elements.Add( ( CommandElement )elmt_to_copy.Clone() );
				}
				return copy;
			}
			#endregion

			#region Nested serialisable class
			[Serializable]
			public class CommandElement : ICloneable
			{
				#region Public enumerations

                /// <summary>
                /// Canonicalise turns elements whose names start with this text into named profile
                /// replaceables.
                /// </summary>
                public const string QuickEditMarker = "QuickEdit:";
				[Serializable]
				public enum CommandElementReplaceableEnum
				{
                    /// <summary>
                    /// BuildCommandLine chooses the fragment by type: UseValue uses Value,
                    /// InputFile uses the input path, OutputFile combines the output folder and
                    /// file name, OutputPath uses the folder, and WriteScriptFile uses
                    /// ScriptFilePath.
                    /// </summary>
                    UseValue,
					OutputFile,
					InputFile,
					WriteScriptFile,
                    OutputPath
				};

				#endregion

				#region Public properties
				public CommandElementReplaceableEnum ReplaceableType
				{
					get { return _type; }
					set { _type = value; }
				}

				/// <summary>
				/// Same fallback as Command.Name: the getter yields "&lt;unnamed&gt;" for a null or
				/// empty name.
				/// </summary>
				public string Name
				{
					get
					{
						if ( !String.IsNullOrEmpty( _name ) )
						{
							return _name;
						}
						return "<unnamed>";
					}
					set { _name = value; }
				}

                public string Value
                {
                    get
                    {
                        return _value;
                    }
                    set
                    {
                        _value = value;
                    }
                }

				public string ScriptFilePath
				{
					get { return _script_file_path; }
					set { _script_file_path = value; }
				}

				public bool ScriptContentsExpandReplaceables
				{
					get { return _script_contents_expand_replaceables; }
					set { _script_contents_expand_replaceables = value; }
				}

				public int ScriptContentsEncodingCodePage
				{
					get { return _script_contents_encoding_codepage; }
					set { _script_contents_encoding_codepage = value; }
				}

				public bool Quote
				{
					get { return _quote; }
					set { _quote = value; }
				}

				public bool PrefixSpace
				{
					get { return _prefix_space; }
					set { _prefix_space = value; }
				}
				#endregion

				#region Ctors
				public CommandElement() {}

				public CommandElement(string name)
				{
					_name = name;
				}

				public CommandElement( string name_p,
									   CommandElementReplaceableEnum type_p,
									   string value_p,
									   bool quote_p,
									   bool prefix_space_p )
				{
					this.Name = name_p;
					this.ReplaceableType = type_p;
					this.Value = value_p;
					this.Quote = quote_p;
					this.PrefixSpace = prefix_space_p;
				}

				/// <summary>
				/// Lone line feeds in the script text are turned into CRLF, while existing CRLF
				/// pairs are kept. For example "a\nb\r\nc" becomes "a\r\nb\r\nc".
				/// </summary>
				public CommandElement( string name_p,
									   CommandElementReplaceableEnum type_p,
									   string value_p,
									   bool quote_p,
									   bool prefix_space_p,
									   string script_path,
									   bool expand_replaceables,
									   int encoding_codepage )
				{
					this.Name = name_p;
					this.ReplaceableType = type_p;
					this.Value = Regex.Replace(value_p, @"(?<!\r)\n", "\r\n");
					this.Quote = quote_p;
					this.PrefixSpace = prefix_space_p;
					this.ScriptFilePath = script_path;
					this.ScriptContentsExpandReplaceables = expand_replaceables;
					this.ScriptContentsEncodingCodePage = encoding_codepage;
				}
				#endregion

				#region Private member variables
				private CommandElementReplaceableEnum _type;
				private string _name;
				/// <summary>
				/// Elements made with the parameterless constructor are quoted and preceded by a
				/// space unless told otherwise. Canonicalise's collapsed element turns both off
				/// explicitly.
				/// </summary>
				private bool _quote = true;
				private bool _prefix_space = true;
				
				private string _script_file_path;
				private bool _script_contents_expand_replaceables;
				/// <summary>
				/// Script contents default to the code page of Encoding.Unicode (UTF-16) unless a
				/// constructor or setter changes it.
				/// </summary>
				private int _script_contents_encoding_codepage = Encoding.Unicode.CodePage;

                private string _value;
				#endregion

				#region Implementation of ICloneable
				/// <summary>
				/// A shallow copy is enough because every field is a string, bool, int or enum.
				/// </summary>
				public object Clone()
				{
					return MemberwiseClone();
				}
				#endregion
			}
			#endregion
		}
		#endregion

		/// <summary>
		/// Key/value form used only to carry ProfileReplaceables through XML serialization. The
		/// parameterless constructor and the settable properties let XmlSerializer rebuild each
		/// pair.
		/// </summary>
		[Serializable]
		public class SerializableProfileReplaceable
		{
			private string _key;
			private string _value;

			public SerializableProfileReplaceable(string key, string value)
			{
				_key = key;
				_value = value;
			}

			public SerializableProfileReplaceable()
			{
			}

			public string Key
			{
				get { return _key; }
				set { _key = value; }
			}

			public string Value
			{
				get { return _value; }
				set { _value = value; }
			}
		}
	}
}
