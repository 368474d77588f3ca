using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// An prod_user_setting entity.
	/// </summary>
	[Serializable]
	public class prod_user_setting : Entity<prod_user_setting>
	{
		#region Member Variables
		private	int						m_user_setting_id;
		private	int						m_user_id;
		private	int						m_setting_id;
		private	String					m_value;
		#endregion
				

		#region Static Constructor

		/// <summary>
		/// Type constructor.
		/// </summary>
		static prod_user_setting()
		{
			Namespace		= SqlScripts.BriveTorNamespace;
			CreateSQL		= 0x1370101;
			RetrieveSQL		= 0x1370201;
			RetrieveAllSQL		= 0x1370301;
			RetrieveByValAndSQL	= 0x1370302;
			RetrieveByValOrSQL	= 0x1370303;
			UpdateSQL		= 0x1370401;
			DeleteSQL		= 0x1370501;
		}
					
		#endregion

		#region Primary Key
		/// <summary>
		/// Get the primary key value.
		/// </summary>
		public  override int	key_id       
		{ 
			get { return user_setting_id; } 
			set { user_setting_id = value; }
		}
		#endregion

		#region Properties

		[SqlField] //field user_setting_id int  
		public	int user_setting_id
		{
			get { return m_user_setting_id; }
			set 
			{ 
				m_user_setting_id = value;
				SetProp( "user_setting_id" );
			}
		}

		[SqlField] //field user_id int  
		public	int user_id
		{
			get { return m_user_id; }
			set 
			{ 
				m_user_id = value;
				SetProp( "user_id" );
			}
		}

		[SqlField] //field setting_id int  
		public	int setting_id
		{
			get { return m_setting_id; }
			set 
			{ 
				m_setting_id = value;
				SetProp( "setting_id" );
			}
		}

		[SqlField] //field value text  
		public	String	value
		{
			get { return m_value; }
			set 
			{ 
				m_value = value;
				SetProp( "value" );
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Compute a Hash code to identify the for the current state of the all records in DB table.
		/// </summary>
		/// <param name="aTran">The datasource.</param>
		/// <returns>A hashcode string</returns>
		public static String Hash( Transaction aTran )
		{
			// The same scaled average is used as for prod_user. The text column value is skipped
			// by BINARY_CHECKSUM(*), so editing only value does not change the result.
			const String kTotal = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_user_setting] WITH (nolock)";

			aTran.CreateCommand();
			aTran.Cmd.CommandText = kTotal;
			aTran.Cmd.CommandType = CommandType.Text;
			Object lval = aTran.Cmd.ExecuteScalar();

			// An empty table yields NULL from AVG, which is returned as the string "null".
			if ( DBNull.Value == lval ) return "null";
			
			return (String) lval;
		}

		/// <summary>
		/// Create an object from an array of values.
		/// </summary>
		/// <param name="aValues">The data.</param>
		/// <returns>An entity.</returns>
		protected static prod_user_setting ObjectFactory( Object[] aValues )
		{
			// Indices must match the Marshal and Unmarshal ordinals. value has no DBNull test, so
			// a NULL there throws InvalidCastException, as does a NULL id.
			return new prod_user_setting
			{
				user_setting_id = (int) aValues[ 0]
				,user_id = (int) aValues[ 1]
				,setting_id = (int) aValues[ 2]
				,value = (String) aValues[ 3]
			};
		}

		/// <summary>
		/// Binds ADO.Net command parameters to instance data.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@user_setting_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@setting_id", DbType.Int32, 0 );
			// value is a text column, so int.MaxValue stands in as its size.
			EntityBase.BindParam( aTran, "@value", DbType.String, int.MaxValue );
		}
		
		/// <summary>
		/// Marshals this entity to the database.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected override void Marshal( Transaction aTran )
		{
			// These ordinals follow BindParams and ObjectFactory and must move together with them.
			Marshal( aTran, 0, user_setting_id );
			Marshal( aTran, 1, user_id );
			Marshal( aTran, 2, setting_id );
			Marshal( aTran, 3, value );
		}
		
		/// <summary>
		/// Unmarshals this record from the database.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected override void Unmarshal( Transaction aTran )
		{
			// Fields are set through out without the setters, so SetProp is not called.
			Unmarshal( aTran, out m_user_setting_id , 0 );
			Unmarshal( aTran, out m_user_id , 1 );
			Unmarshal( aTran, out m_setting_id , 2 );
			Unmarshal( aTran, out m_value , 3 );
		}

		#region Array Retrieve
		/// <summary>
		/// Retrieves all records from the DB that satisfy the given <see cref="Transaction">Transaction's</see> condition and returns them as an array
		/// </summary>
		/// <param name="aTran">Transaction context.</param>
		/// <returns>Array</returns>
		public static prod_user_setting[] RetrieveAll( Transaction aTran )
		{
			// A new command replaces aTran.Cmd, so nothing from an earlier command is carried into
			// this query.
			aTran.Cmd						= aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText			= SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );

			aTran.Cmd.CommandType			= CommandType.Text;
		
			return ExecuteAndConstructArray( aTran );
		}
		#endregion		
		#endregion		

	}
}
