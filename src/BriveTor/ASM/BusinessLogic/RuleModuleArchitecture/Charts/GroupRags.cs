/*
 * GroupRags pairs a group's id, name and description with a Rags set of counts and a portfolio
 * total. Rags keeps its five counts in one list, read and written through named properties. Both
 * constructors start every count at zero, and GroupRags starts every string empty.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts
{
	using System.Collections.Generic;

	public class GroupRags
	{
		private Rags _rags;
		private string _groupId;
		private string _groupDescription;
		private string _groupName;
		private int _tportfolio;
		
		public string GroupId
		{
			get { return _groupId; }
			set { _groupId = value; }
		}

		public Rags Rags
		{
			get { return _rags; }
			set { _rags = value; }
		}

		public string GroupDescription
		{
			get { return _groupDescription; }
			set { _groupDescription = value; }
		}

		public string GroupName
		{
			get { return _groupName; }
			set { _groupName = value; }
		}

		

	   public int tPortfolio
		{
			get { return _tportfolio; }
			set { _tportfolio = value; }
		}


		#region CTOR
		public GroupRags()
		{
			GroupId = string.Empty;
			Rags = new Rags();
			GroupDescription = string.Empty;
			GroupName = string.Empty;
			tPortfolio = 0;
		}
		#endregion
	}
		
		// The clients' proxies send and read a portfolio's RAG counts in the report extractor's namespace.
		[System.Xml.Serialization.XmlType(Namespace = "http://assessment.example/ASM/")]
		public class Rags
		{
			/// <summary>
			/// List positions follow IndexEnum: Hidden 0, Green 1, Amber 2, Red 3, Undefined 4.
			/// Length (5) only sets the list's capacity.
			/// </summary>
			private List<int> _ragList;

			public int Hidden
			{
				get
				{
					return this.RagsList[(int)IndexEnum.Hidden];
				}
				set
				{
					this.RagsList[(int)IndexEnum.Hidden] = value;
				}
			}

			public int Green
			{
				get
				{
					return this.RagsList[(int)IndexEnum.Green];
				}
				set
				{
					this.RagsList[(int)IndexEnum.Green] = value;
				}
			}

			public int Amber
			{
				get { return this.RagsList[(int)IndexEnum.Amber]; }
				set { this.RagsList[(int)IndexEnum.Amber] = value; }
			}

			public int Red
			{
				get { return this.RagsList[(int)IndexEnum.Red]; }
				set { this.RagsList[(int)IndexEnum.Red] = value; }
			}

			public int Undefined
			{
				get { return this.RagsList[(int)IndexEnum.Undefined]; }
				set { this.RagsList[(int)IndexEnum.Undefined] = value; }
			}
            
			List<int> RagsList
			{
				get { return this._ragList; }
				set { this._ragList = value; }
			}


			public Rags()
				: this(0, 0, 0, 0, 0)
			{ }


			/// <summary>
			/// The parameters arrive as hidden, red, amber, green, undefined but are added in enum
			/// order, so each value lands at its property's index. Reordering the Add calls would
			/// swap the colours.
			/// </summary>
			private Rags(int hidden, int red, int amber, int green, int undefined)
			{
				this.RagsList = new List<int>((int)IndexEnum.Length);

				this.RagsList.Add(hidden);
				this.RagsList.Add(green);
				this.RagsList.Add(amber);
				this.RagsList.Add(red);
				this.RagsList.Add(undefined);
			}


			private enum IndexEnum
			{
				 Hidden
				,Green
				,Amber
				,Red
				,Undefined
				,Length
			}
		}
	}
