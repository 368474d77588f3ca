/*
 * Maps rows of the rep_axis_four table, keyed by the integer axis_four_id, to objects and back.
 * ObjectFactory, Marshal, Unmarshal and BindParams all use one six-column order, so a column
 * change has to be made in each. name and description may be DBNull in a row and become null,
 * while every other column is read with a direct cast. RetrieveAll loads the statement registered
 * under Namespace and RetrieveAllSQL and lets ExecuteAndConstructArray build the array.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class rep_axis_four : Entity<rep_axis_four>
	{
		private int m_axis_four_id;
		private int m_report_id;
		private string m_identifier;
		private string m_name;
		private string m_description;
		private int m_order;
		static rep_axis_four()
		{
			// Registers the SQL ids that RetrieveAll and the base class look up under Namespace.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x013d0101;
			RetrieveSQL = 0x013d0201;
			RetrieveAllSQL = 0x013d0301;
			RetrieveByValAndSQL = 0x013d0302;
			RetrieveByValOrSQL = 0x013d0303;
			UpdateSQL = 0x013d0401;
			DeleteSQL = 0x013d0501;
		}
		/// <summary>
		/// Exposes axis_four_id as the generic integer key; the setter goes through that property,
		/// so SetProp records the change.
		/// </summary>
		public override int key_id
		{
			get
			{
				return axis_four_id;
			}
			set
			{
				axis_four_id = value;
			}
		}
		#region Constructors

		public rep_axis_four () 
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each setter stores the value and then reports the property name to SetProp; the other
		/// SqlField properties here do the same.
		/// </summary>
		[SqlField]
		public int axis_four_id
		{
			get
			{
				return this.m_axis_four_id;
			}
			set
			{
				this.m_axis_four_id = value;
				this.SetProp("axis_four_id");
			}
		}

		[SqlField]
		public int report_id
		{
			get
			{
				return this.m_report_id;
			}
			set
			{
				this.m_report_id = value;
				this.SetProp("report_id");
			}
		}

		[SqlField]
		public string identifier
		{
			get
			{
				return this.m_identifier;
			}
			set
			{
				this.m_identifier = value;
				this.SetProp("identifier");
			}
		}

		[SqlField]
		public string name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
				this.SetProp("name");
			}
		}

		[SqlField]
		public string description
		{
			get
			{
				return this.m_description;
			}
			set
			{
				this.m_description = value;
				this.SetProp("description");
			}
		}

		[SqlField]
		public int order
		{
			get
			{
				return this.m_order;
			}
			set
			{
				this.m_order = value;
				this.SetProp("order");
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Reduces the table to one string from averaged row checksums; an empty table gives the
		/// text "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string SQL = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_axis_four] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object Res = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == Res) return "null";
			return (string) Res;
		}// static  Hash

		/// <summary>
		/// Reads values by position 0 to 5. Positions 3 and 4 turn DBNull into null, while
		/// identifier at position 2 and the Int32 columns use direct casts, so a DBNull there
		/// throws InvalidCastException.
		/// </summary>
		protected static rep_axis_four ObjectFactory(object[] aValues)
		{
			return new rep_axis_four()
			{
				axis_four_id = (Int32) aValues[0],
				report_id = (Int32) aValues[1],
				identifier = (string) aValues[2],
				name = aValues[3] != DBNull.Value ? (string) aValues[3] : null,
				description = aValues[4] != DBNull.Value ? (string) aValues[4] : null,
				order = (Int32) aValues[5],
			};
		}// ObjectFactory

		protected static void BindParams(Transaction aTran)
		{
			// Binds six parameters in the Marshal order; identifier is sized 128, and name and
			// description are both sized 512.
			EntityBase.BindParam(aTran, "@axis_four_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@report_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
			EntityBase.BindParam(aTran, "@name", DbType.String, 512);
			EntityBase.BindParam(aTran, "@description", DbType.String, 512);
			EntityBase.BindParam(aTran, "@order", DbType.Int32, 0);
		}// BindParams

		#endregion

		#region Marshalling methods

		protected override void Marshal(Transaction aTran)
		{
			// Uses the same positions as ObjectFactory and Unmarshal, so all three must change
			// together.
			Marshal(aTran, 0, this.axis_four_id);
			Marshal(aTran, 1, this.report_id);
			Marshal(aTran, 2, this.identifier);
			Marshal(aTran, 3, this.name);
			Marshal(aTran, 4, this.description);
			Marshal(aTran, 5, this.order);
		}// Marshal

		protected override void Unmarshal(Transaction aTran)
		{
			// Writes straight into the backing fields, so, unlike the setters, it makes no SetProp
			// call.
			Unmarshal(aTran, ref this.m_axis_four_id, 0);
			Unmarshal(aTran, ref this.m_report_id, 1);
			Unmarshal(aTran, ref this.m_identifier, 2);
			Unmarshal(aTran, ref this.m_name, 3);
			Unmarshal(aTran, ref this.m_description, 4);
			Unmarshal(aTran, ref this.m_order, 5);
		}// Unmarshal

		#endregion

		#region Retrieve operations

		public static rep_axis_four [] RetrieveAll(Transaction aTran)
		{
			// Replaces aTran.Cmd with a new provider command before loading the registered script
			// text.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (rep_axis_four.Namespace, rep_axis_four.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray (aTran);
		}// RetrieveAll

		#endregion

	}// rep_axis_four
}// BriveTor.ASM.DataLayer.EntityLayer
