using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// An prod_user_logfile entity.
	/// </summary>
	[Serializable]
	public class prod_user_logfile : Entity<prod_user_logfile>
	{
		#region Member Variables
		private	int						m_user_logfile_id;
		private	int						m_user_id;
		/// <summary>
		/// The default is the UTC time when the instance is built. SQL datetime keeps no offset, so
		/// values read back do not carry the UTC kind. ObjectFactory and Unmarshal overwrite this
		/// default.
		/// </summary>
		private	DateTime				m_date = DateTime.Now.ToUniversalTime();
		private	String					m_content;
		#endregion
				

		#region Static Constructor

		/// <summary>
		/// Type constructor.
		/// </summary>
		static prod_user_logfile()
		{
			Namespace		= SqlScripts.BriveTorNamespace;
			CreateSQL		= 0x1360101;
			RetrieveSQL		= 0x1360201;
			RetrieveAllSQL		= 0x1360301;
			RetrieveByValAndSQL	= 0x1360302;
			RetrieveByValOrSQL	= 0x1360303;
			UpdateSQL		= 0x1360401;
			DeleteSQL		= 0x1360501;
		}
					
		#endregion

		#region Primary Key
		/// <summary>
		/// Get the primary key value.
		/// </summary>
		public  override int	key_id       
		{ 
			get { return user_logfile_id; } 
			set { user_logfile_id = value; }
		}
		#endregion

		#region Properties

		[SqlField] //field user_logfile_id int  
		public	int user_logfile_id
		{
			get { return m_user_logfile_id; }
			set 
			{ 
				m_user_logfile_id = value;
				SetProp( "user_logfile_id" );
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

		[SqlField] //field date datetime  
		public	DateTime	date
		{
			get { return m_date; }
			set 
			{ 
				m_date = value;
				SetProp( "date" );
			}
		}

		[SqlField] //field content text  
		public	String	content
		{
			get { return m_content; }
			set 
			{ 
				m_content = value;
				SetProp( "content" );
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
			// The same scaled average is used as for prod_user. BINARY_CHECKSUM(*) skips text
			// columns, so a change to content alone leaves the result unchanged.
			const String kTotal = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_user_logfile] WITH (nolock)";

			aTran.CreateCommand();
			aTran.Cmd.CommandText = kTotal;
			aTran.Cmd.CommandType = CommandType.Text;
			Object lval = aTran.Cmd.ExecuteScalar();

			// An empty table gives NULL from AVG, which is returned as the string "null".
			if ( DBNull.Value == lval ) return "null";
			
			return (String) lval;
		}

		/// <summary>
		/// Create an object from an array of values.
		/// </summary>
		/// <param name="aValues">The data.</param>
		/// <returns>An entity.</returns>
		protected static prod_user_logfile ObjectFactory( Object[] aValues )
		{
			// The indices must match the Marshal and Unmarshal ordinals. A NULL date or id throws
			// InvalidCastException, while a NULL content becomes null.
			return new prod_user_logfile
			{
				user_logfile_id = (int) aValues[ 0]
				,user_id = (int) aValues[ 1]
				,date = (DateTime) aValues[ 2]
				,content = aValues[ 3] is DBNull ? null :  (String) aValues[ 3]
			};
		}

		/// <summary>
		/// Binds ADO.Net command parameters to instance data.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@user_logfile_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@date", DbType.DateTime, 0 );
			// The text column has no fixed width, so int.MaxValue is used as the size.
			EntityBase.BindParam( aTran, "@content", DbType.String, int.MaxValue );
		}
		
		/// <summary>
		/// Marshals this entity to the database.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected override void Marshal( Transaction aTran )
		{
			// These ordinals match the BindParams order and the ObjectFactory indices.
			Marshal( aTran, 0, user_logfile_id );
			Marshal( aTran, 1, user_id );
			Marshal( aTran, 2, date );
			Marshal( aTran, 3, content );
		}
		
		/// <summary>
		/// Unmarshals this record from the database.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected override void Unmarshal( Transaction aTran )
		{
			// Fields are written directly, so SetProp is not called here.
			Unmarshal( aTran, out m_user_logfile_id , 0 );
			Unmarshal( aTran, out m_user_id , 1 );
			Unmarshal( aTran, out m_date , 2 );
			Unmarshal( aTran, out m_content , 3 );
		}

		#region Array Retrieve
		/// <summary>
		/// Retrieves all records from the DB that satisfy the given <see cref="Transaction">Transaction's</see> condition and returns them as an array
		/// </summary>
		/// <param name="aTran">Transaction context.</param>
		/// <returns>Array</returns>
		public static prod_user_logfile[] RetrieveAll( Transaction aTran )
		{
			// A fresh command replaces any earlier one before the script text is set.
			aTran.Cmd						= aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText			= SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );

			aTran.Cmd.CommandType			= CommandType.Text;
		
			return ExecuteAndConstructArray( aTran );
		}
		#endregion		
		#endregion		

	}
}
