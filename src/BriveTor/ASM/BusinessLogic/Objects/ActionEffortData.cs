/*
 * Holds a list of per-action effort rows. Each ActionEffortItem keeps the action, its description,
 * effort, application count, percentage and RAG, all as strings, so no parsing or formatting
 * happens here.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class ActionEffortData
	{
		private List<ActionEffortItem> _items;
		public ActionEffortData()
		{
			_items = new List<ActionEffortItem>();
		}
		
		/// <summary>
		/// The setter accepts any list, including null, and replaces the one made in the
		/// constructor.
		/// </summary>
		public List<ActionEffortItem> Items
		{
			get { return _items; }
			set { _items = value; }
		}
	}
	
	[Serializable]
	public class ActionEffortItem
	{
		/// <summary>
		/// Every field is a string, even the counts and percentages, so whoever fills the row
		/// decides any number formatting.
		/// </summary>
		private string _action;
		private string _actiondescription;
		private string _effort;
		private string _numapps;
		private string _appspercent;
		private string _rag;

		public ActionEffortItem()
		{ }

		public string Action
		{
			get { return _action; }
			set { _action = value; }
		}
		
		public string ActionDescription
		{
			get { return _actiondescription; }
			set { _actiondescription = value; }
		}

		public string Effort
		{
			get { return _effort; }
			set { _effort = value; }
		}

		public string NumApps
		{
			get { return _numapps; }
			set { _numapps = value; }
		}

		public string AppsPercent
		{
			get { return _appspercent; }
			set { _appspercent = value; }
		}

		public string RAG
		{
			get { return _rag; }
			set { _rag = value; }
		}
	}
}
