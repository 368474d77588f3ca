using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.Tuples;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
	// generic parent methods should be here
	// specific rule-type parent methods should be elsewhere
	public abstract class Parent : Child
	{
		/// <summary>
		/// Keys are lower-cased child identifiers. Add, Remove and RemoveChild all lower-case, so
		/// lookups through them ignore case.
		/// </summary>
		private Dictionary<string, Child> _children = new Dictionary<string, Child>();
		bool _disposed;
		
		protected Parent(Parent parent) : base(parent) {}
        
        //For JSON Prototyping
        protected Parent() {}

		protected Parent(Parent parent, string identifier) : base(parent, identifier) {}

		protected IDictionary<string, Child> Children
		{
			get
			{
				return _children;
			}
		}

		public int GetChildCount()
		{
			return Children.Count;
		}

		~Parent()
		{
			Dispose(false);
		}

		/// <summary>
		/// Children are disposed only on an explicit Dispose. The finalizer path leaves them alone,
		/// since they may already have been finalized. This flag is separate from the one in Child.
		/// </summary>
		protected override void Dispose(bool dispose)
		{
			if (_disposed)
				return;

			if (dispose)
				VisitChildren(DisposeCallback, dispose);

			_disposed = true;
		}

		void DisposeCallback(Child child, object state)
		{
			child.Dispose();
		}

		/// <summary>
		/// The first child with a given identifier wins, and "oqrule" in any case is never added. A
		/// null Identifier throws NullReferenceException.
		/// </summary>
		public void Add(Child child)
		{
			if(!_children.ContainsKey(child.Identifier.ToLower()) && child.Identifier.ToLower() != "oqrule")
				_children.Add(child.Identifier.ToLower(), child);
		}

		public void Clear()
		{
			_children.Clear();
		}

		protected void Remove(Child child)
		{
			_children.Remove(child.Identifier.ToLower());
		}

		/// <summary>
		/// Remove a child in a parent via an Id
		/// </summary>
		/// <param name="childId">ID of the child that we want to remove from a parent</param>
		public void RemoveChild(string childId)
		{
			// An unknown id is ignored. A null childId throws NullReferenceException.
			if (_children.ContainsKey(childId.ToLower()))
			{
				Remove(_children[childId.ToLower()]);
			}
		}

		/// <summary>
		/// The visitor must not add or remove children; changing the dictionary during the foreach
		/// throws InvalidOperationException. The same applies to GetChildEnumerator.
		/// </summary>
		protected void VisitChildren(ChildVisitor child_visitor, object state)
		{
			foreach (KeyValuePair<string, Child> child in _children)
			{
				child_visitor(child.Value, state);
			}
		}

		// This is a clever kind of thing... This function returns an IEnumerable object, which
		// is implemented as a 'continuation' which is remembered by the compiler. So we can
		// do some sort of loop over all the children, return one value for each child, then
		// another, until the children are all done. The continuation actually returns at
		// yield statements, and then if called again, will continue just after the yield. This
		// makes for a very simple way to implement IEnumerations.
		public IEnumerable<Child> GetChildEnumerator()
		{
			foreach (Child child in _children.Values)
			{
				yield return child;
			}
		}
	}
}
