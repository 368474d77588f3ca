/*
 * Maps rows of the atr_application_attribute table to entity objects. Each row links a sticky
 * application id and an attribute id to one value, held in text, float, date, boolean, pick or rag
 * form. ObjectFactory and Unmarshal fill an instance from a row by column position. BindParams and
 * Marshal put its fields into command parameters in the same 0 to 9 order. BulkCreateOrUpdate runs
 * one embedded SQL script for a whole list of application ids within the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer	
{
	#region atr_application_attribute Entity Layer
	[Serializable()]
	public class atr_application_attribute : Entity<atr_application_attribute>
	{
		#region Fields
		private int m_application_attribute_id;
		private int m_sticky_application_id;
		private int m_attribute_id;
		private Nullable<int> m_module_id = default(Nullable<int>);
		private string m_text_value;
		private Nullable<double> m_float_value = default(Nullable<double>);
		/// <summary>
		/// The other nullable fields start as null, but date_value starts as the current UTC time,
		/// so a new instance carries a date until one is set. ObjectFactory overwrites it, with
		/// null when the column is DBNull.
		/// </summary>
		private Nullable<DateTime> m_date_value = DateTime.Now.ToUniversalTime();
		private Nullable<bool> m_boolean_value = default(Nullable<bool>);
		private Nullable<int> m_pick_value_id = default(Nullable<int>);
		private Nullable<int> m_rag_value = default(Nullable<int>);
		#endregion

		#region STATIC constructor

		static atr_application_attribute() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 23724289;
			RetrieveSQL = 23724545;
			RetrieveAllSQL = 23724801;
			RetrieveByValAndSQL = 23724802;
			RetrieveByValOrSQL = 23724803;
			UpdateSQL = 23725057;
			DeleteSQL = 23725313;
		}
		#endregion

		#region Properties
		public override int key_id { get { return application_attribute_id; } set { application_attribute_id = value; } }
		[SqlField()]
		public int application_attribute_id
		{
			get { return m_application_attribute_id; }
			set { m_application_attribute_id = value; SetProp("application_attribute_id"); }
		}

		[SqlField()]
		public int sticky_application_id
		{
			get { return m_sticky_application_id; }
			set { m_sticky_application_id = value; SetProp("sticky_application_id"); }
		}

		[SqlField()]
		public int attribute_id
		{
			get { return m_attribute_id; }
			set { m_attribute_id = value; SetProp("attribute_id"); }
		}

		[SqlField()]
		public Nullable<int> module_id
		{
			get { return m_module_id; }
			set { m_module_id = value; SetProp("module_id"); }
		}

		[SqlField()]
		public string text_value
		{
			get { return m_text_value; }
			set { m_text_value = value; SetProp("text_value"); }
		}

		[SqlField()]
		public Nullable<double> float_value
		{
			get { return m_float_value; }
			set { m_float_value = value; SetProp("float_value"); }
		}

		[SqlField()]
		public Nullable<DateTime> date_value
		{
			get { return m_date_value; }
			set { m_date_value = value; SetProp("date_value"); }
		}

		[SqlField()]
		public Nullable<bool> boolean_value
		{
			get { return m_boolean_value; }
			set { m_boolean_value = value; SetProp("boolean_value"); }
		}

		[SqlField()]
		public Nullable<int> pick_value_id
		{
			get { return m_pick_value_id; }
			set { m_pick_value_id = value; SetProp("pick_value_id"); }
		}

		[SqlField()]
		public Nullable<int> rag_value
		{
			get { return m_rag_value; }
			set { m_rag_value = value; SetProp("rag_value"); }
		}
		#endregion

		public atr_application_attribute() { }
		/// <summary>
		/// Returns the table's average BINARY_CHECKSUM, scaled by 0x10000 and read WITH (nolock),
		/// as text. The literal "null" stands for an empty table, where AVG gives NULL.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[atr_application_attribute] WITH (nolock)";
			aTran.Cmd.CommandText = sSQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object oResult = aTran.Cmd.ExecuteScalar();
			if ( DBNull.Value == oResult )
				return "null";
			return (string)oResult;
		}

		#region OBJECT FACTORY
		#region ObjectFactory Methods

		/// <summary>
		/// Columns 0 to 2 are cast directly, so a DBNull there throws InvalidCastException, while
		/// columns 3 to 9 turn DBNull into null. The positions follow the Marshal and Unmarshal
		/// ordinals.
		/// </summary>
		protected static atr_application_attribute ObjectFactory(object[] aValues)
		{
			atr_application_attribute retVal = new atr_application_attribute();
			retVal.application_attribute_id = (int) aValues[0];
			retVal.sticky_application_id = (int) aValues[1];
			retVal.attribute_id = (int) aValues[2];
			retVal.module_id = aValues[3] != DBNull.Value ? (int?) aValues[3] : null;
			retVal.text_value = aValues[4] != DBNull.Value ? (string) aValues[4] : null;
			retVal.float_value = aValues[5] != DBNull.Value ? (double?) aValues[5] : null;
			retVal.date_value = aValues[6] != DBNull.Value ? (DateTime?) aValues[6] : null;
			retVal.boolean_value = aValues[7] != DBNull.Value ? (bool?) aValues[7] : null;
			retVal.pick_value_id = aValues[8] != DBNull.Value ? (int?) aValues[8] : null;
			retVal.rag_value = aValues[9] != DBNull.Value ? (int?) aValues[9] : null;
			return retVal;
		}

		#endregion
		#endregion

		#region BUSINESS METHODS
		#region BindParams Methods

		/// <summary>
		/// Declares the ten parameters in the ordinal order that Marshal's indexes 0 to 9 then
		/// fill. Numeric, date and boolean types get size 0, while text_value gets -1 instead of a
		/// fixed length.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@application_attribute_id", DbType.Int32, 0);
			BindParam(aTran, "@sticky_application_id", DbType.Int32, 0);
			BindParam(aTran, "@attribute_id", DbType.Int32, 0);
			BindParam(aTran, "@module_id", DbType.Int32, 0);
			BindParam(aTran, "@text_value", DbType.String, -1);
			BindParam(aTran, "@float_value", DbType.Double, 0);
			BindParam(aTran, "@date_value", DbType.DateTime, 0);
			BindParam(aTran, "@boolean_value", DbType.Boolean, 0);
			BindParam(aTran, "@pick_value_id", DbType.Int32, 0);
			BindParam(aTran, "@rag_value", DbType.Int32, 0);
		}
		#endregion

		#region Marshal Methods

		/// <summary>
		/// Each index refers to the parameter at the same position in BindParams, so reordering
		/// either method alone misaligns values with columns.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, application_attribute_id);
			Marshal(aTran, 1, sticky_application_id);
			Marshal(aTran, 2, attribute_id);
			Marshal(aTran, 3, module_id);
			Marshal(aTran, 4, text_value);
			Marshal(aTran, 5, float_value);
			Marshal(aTran, 6, date_value);
			Marshal(aTran, 7, boolean_value);
			Marshal(aTran, 8, pick_value_id);
			Marshal(aTran, 9, rag_value);
		}
		#endregion

		#region Unmarshal Methods

		/// <summary>
		/// Writes the backing fields directly, bypassing the property setters and SetProp, using
		/// the same ordinals as Marshal.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, out m_application_attribute_id, 0);
			Unmarshal(aTran, out m_sticky_application_id, 1);
			Unmarshal(aTran, out m_attribute_id, 2);
			Unmarshal(aTran, out m_module_id, 3);
			Unmarshal(aTran, out m_text_value, 4);
			Unmarshal(aTran, out m_float_value, 5);
			Unmarshal(aTran, out m_date_value, 6);
			Unmarshal(aTran, out m_boolean_value, 7);
			Unmarshal(aTran, out m_pick_value_id, 8);
			Unmarshal(aTran, out m_rag_value, 9);
		}
		#endregion
		#endregion
		#region Retrieve All 
		/// <summary>
		///     static method which returns an array over which a foreach can iterate
		/// </summary>
		/// <param name="aTran">
		/// Transaction object this method executes in
		/// </param>
		/// <returns>
		///     Array of atr_application_attribute entity objects
		/// </returns>
		public static atr_application_attribute[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion

		/// <summary>
		/// Bulk create or update attributes for a set of application sids 
		/// </summary>
		public void BulkCreateOrUpdate(Transaction aTran, List<int> appSIDs)
		{
			// Joins the caller's transaction before Cmd is set up. The script then runs on this
			// instance's Cmd, not on aTran.Cmd.
			JoinTran(aTran);
			
			// The SQL comes from an embedded resource script, not from GetSqlScript with a
			// registered id.
			Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.atr_application_attribute_bulk_create_or_update.sql");

			// Inlines the ids as a comma list in place of the {APP_SIDS} token, so [4, 17, 23]
			// becomes "4,17,23". An empty list leaves an empty string there.
			Cmd.CommandText = Cmd.CommandText.Replace("{APP_SIDS}", string.Join(",", appSIDs));

			Cmd.CommandType = CommandType.Text;

			bool bNoRowsAffected = false;
			// A false result from ExecuteNonQuery counts as no rows affected and is raised as
			// NoRowsAffected.
			bNoRowsAffected = !this.ExecuteNonQuery(aTran);

			if (bNoRowsAffected)
				throw new NoRowsAffected();
		}

	}
	#endregion
}
