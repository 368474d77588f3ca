/*
 * Models a node with a four-state status that raises one event per state. Like a radio group, it
 * forces its connected peers Off whenever it becomes On or Busy. Every assignment to Status runs
 * Refresh, so handlers fire even when the value is unchanged. Value is an untyped payload that
 * plays no part in the state logic.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Utilities
{
	internal class StateNode
	{
		public enum StatusEnum { On, Off, Busy, Cancelled }

		public delegate void StatusChangedHandler(object sender, EventArgs e);

		public event StatusChangedHandler OnStatusOn;
		public event StatusChangedHandler OnStatusOff;
		public event StatusChangedHandler OnStatusBusy;
		public event StatusChangedHandler OnStatusCancelled;

		private StatusEnum _status = StatusEnum.Off;
		private object _value;
		private List<StateNode> _connectedNodes;

		public StatusEnum Status
		{
			get { return _status; }
			set
			{
				_status = value;
				Refresh();
			}
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public List<StateNode> ConnectedNodes
		{
			get { return _connectedNodes; }
			set { _connectedNodes = value; }
		}

		public bool IsOn
		{
			get { return (Status == StatusEnum.On); }
		}

		public bool IsOff
		{
			get { return (Status == StatusEnum.Off); }
		}

		public bool IsBusy
		{
			get { return (Status == StatusEnum.Busy); }
		}

		public bool IsCancelled
		{
			get { return (Status == StatusEnum.Cancelled); }
		}

		public StateNode()
			: this(StatusEnum.Off, null)
		{
		}

		public StateNode(StatusEnum status, object value) : this(status, value, null)
		{
		}

		/// <summary>
		/// Status is assigned before ConnectedNodes, so the Refresh it triggers sees a null list
		/// and no subscribers. A node constructed as On neither fires events nor turns peers Off.
		/// </summary>
		public StateNode(StatusEnum status, object value, List<StateNode> connectedNodes)
		{
			Status = status;
			Value = value;
			ConnectedNodes = connectedNodes;
		}

		private void RaiseStatusChangedEvent(StatusChangedHandler eventHandler)
		{
			if(eventHandler!=null)
			{
				eventHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// The event fires before peers are turned Off, so an OnStatusOn handler still sees the
		/// peers' old state. Off and Cancelled leave peers alone, which also ends propagation. If A
		/// and B list each other, A going On sets B Off, and B's Off branch goes no further.
		/// </summary>
		public void Refresh()
		{
			if(Status==StatusEnum.On)
			{
				RaiseStatusChangedEvent(OnStatusOn);
				SetConnectedNodesStatus(StatusEnum.Off);
			}
			else if(Status==StatusEnum.Off)
			{
				RaiseStatusChangedEvent(OnStatusOff);
			}
			else if (Status==StatusEnum.Busy)
			{
				RaiseStatusChangedEvent(OnStatusBusy);
				SetConnectedNodesStatus(StatusEnum.Off);
			}
			else if (Status == StatusEnum.Cancelled)
			{
				RaiseStatusChangedEvent(OnStatusCancelled);
			}
		}

		/// <summary>
		/// Setting a peer's Status runs that peer's Refresh, which raises its OnStatusOff even if
		/// it was already Off.
		/// </summary>
		private void SetConnectedNodesStatus(StatusEnum status)
		{
			if(ConnectedNodes!=null)
			{
				foreach (StateNode stateNode in ConnectedNodes)
				{
					stateNode.Status = status;
				}
			}
		}
	}
}
