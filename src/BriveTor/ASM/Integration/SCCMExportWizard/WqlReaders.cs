/*
 * Turns the result set of a WQL query into a forward-only stream of entity wrappers. WqlReader
 * takes the set's enumerator when it is constructed. On each Next call it moves one item ahead and
 * hands that item to the abstract getEntity, which each subclass overrides to build its own
 * wrapper type. WqlConnection.Query chooses the subclass from the entity class name and passes in
 * its cancel handle.
 */
using System.Collections.Generic;
using System.Collections;
using System.Management;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Threading;
using WbemScripting;
using BriveTor.ASM.Common.GenericData;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
	internal abstract class WqlReader : Reader
	{
		/// <summary>
		/// Taken once in the constructor, so a reader walks its result set a single time and cannot
		/// be rewound.
		/// </summary>
		private IEnumerator _enumerator;
		
		private int _skipped;
		
		private int _exported;

		private WaitHandle _cancel_event;
		
		/// <summary>
		/// The enumerator is requested here, before the first Next call; the cancel handle is kept
		/// alongside it.
		/// </summary>
		public WqlReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
		{
			this._enumerator = objectSet.GetEnumerator();
			this._cancel_event = cancel_event;
		}

		private WaitHandle CancelEvent
		{
			get { return(_cancel_event); }
		}

		/// <summary>
		/// Returns one entity per call and null once the enumerator is exhausted, so callers loop
		/// until null. An item that is not an SWbemObject reaches getEntity as null.
		/// </summary>
		public override Entity Next()
		{
			while (_enumerator.MoveNext())
			{
				SWbemObject o = _enumerator.Current as SWbemObject;
                return(getEntity(o));
			}

			return(null);
		}

		public override void Close()
		{
			// Nothing
		}

		public override void Dispose()
		{
			// Nothing
		}
		
		/// <summary>
		/// Both counters start at zero; Skipped and Exported report their current values.
		/// </summary>
		public override int Skipped
		{
			get { return(_skipped); }
		}
		
		public override int Exported
		{
			get { return(_exported); }
		}

        /// <summary>
        /// Subclasses build the wrapper for one result row; the base class decides when it is
        /// called.
        /// </summary>
        public abstract Entity getEntity(SWbemObject obj);
	}
	
	/// <summary>
	/// Chosen for the "COUNT" key; each row is wrapped so its Count value can be read as an int.
	/// </summary>
	internal class WqlEntityCountReader : WqlReader
	{
		public WqlEntityCountReader(SWbemObjectSet objectSet, WaitHandle cancel_event) : base(objectSet, cancel_event)
		{
			// Nothing
		}

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlEntityCount(obj);
        }
	}
	
	internal class WqlOperatingSystemReader : WqlReader
	{
		public WqlOperatingSystemReader(SWbemObjectSet objectSet, WaitHandle cancel_event) : base(objectSet, cancel_event)
		{
			// Nothing
		}

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlOperatingSystem(obj);
        }
	}

	/// <summary>
	/// Each row becomes a WqlPackage, whose constructor copies its properties at once and marks it
	/// New and selected.
	/// </summary>
	internal class WqlPackageReader : WqlReader
	{
		public WqlPackageReader(SWbemObjectSet objectSet, WaitHandle cancel_event) : base(objectSet, cancel_event)
		{
			// Nothing
		}

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlPackage(obj);
        }
    }

    /// <summary>
    /// Rows become WqlProgram objects, identified by package ID and program name.
    /// </summary>
    internal class WqlProgramReader : WqlReader
    {
        public WqlProgramReader(SWbemObjectSet objectSet, WaitHandle cancel_event) : base(objectSet, cancel_event)
        {
            // Nothing
        }

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlProgram(obj);
        }
    }

    internal class WqlApplicationReader : WqlReader
    {
        public WqlApplicationReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
            : base(objectSet, cancel_event)
        {
            // Nothing
        }

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlApplication(obj);
        }
    }

    internal class WqlDeploymentTypeReader : WqlReader
    {
        public WqlDeploymentTypeReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
            : base(objectSet, cancel_event)
        {
            // Nothing
        }

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlDeploymentType(obj);
        }
    }

    internal class WqlDeploymentSummaryReader : WqlReader
    {
        public WqlDeploymentSummaryReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
            : base(objectSet, cancel_event)
        {
            // Nothing
        }

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlDeploymentSummary(obj);
        }
    }

    internal class WqlContentReader : WqlReader
    {
        public WqlContentReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
            : base(objectSet, cancel_event)
        {
            // Nothing
        }

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlContent(obj);
        }
    }

    internal class WqlAdvertisementReader : WqlReader
    {
        public WqlAdvertisementReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
            : base(objectSet, cancel_event)
        {
            // Nothing
        }

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlAdvertisement(obj);
        }
    }

    internal class WqlCollectionReader : WqlReader
    {
        public WqlCollectionReader(SWbemObjectSet objectSet, WaitHandle cancel_event) : base(objectSet, cancel_event)
        {
            // Nothing
        }

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlCollection(obj);
        }
    }

    internal class WqlSystemReader : WqlReader
    {
        public WqlSystemReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
            : base(objectSet, cancel_event)
        {
            // Nothing
        }
        
        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlSystem(obj);
        }
    }

    /// <summary>
    /// Uses the same WqlSystem wrapper as WqlSystemReader, so unknown-system rows are read through
    /// that type.
    /// </summary>
    internal class WqlUnknownSystemReader : WqlReader
    {
        public WqlUnknownSystemReader(SWbemObjectSet objectSet, WaitHandle cancel_event)
            : base(objectSet, cancel_event)
        {
            // Nothing
        }
        
        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlSystem(obj);
        }
    }

	internal class WqlUserReader : WqlReader
	{
        public WqlUserReader(SWbemObjectSet objectSet, WaitHandle cancel_event) : base(objectSet, cancel_event)
		{
			// Nothing
		}

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlUser(obj);
        }
	}

	internal class WqlUserGroupReader : WqlReader
	{
		public WqlUserGroupReader(SWbemObjectSet objectSet, WaitHandle cancel_event) : base(objectSet, cancel_event)
		{
			// Nothing
		}

        public override Entity getEntity(SWbemObject obj)
        {
            return new WqlUserGroup(obj);
        }
	}

}
