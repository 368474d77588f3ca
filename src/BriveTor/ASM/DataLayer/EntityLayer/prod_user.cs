/*
 * Maps one row of the [dbo].[prod_user] table onto a serializable object with thirty column
 * properties; each property is backed by a private field and calls SetProp whenever it is
 * assigned. The type constructor registers the script identifiers that RetrieveAll uses to look up
 * SQL text. Rows come in through ObjectFactory, which builds an object from a value array, or
 * through Unmarshal, which fills the fields directly. Data goes out through Marshal, and
 * BindParams declares the matching command parameters. Column positions 0 to 29 are shared by all
 * four of these methods, so they must stay aligned. Hash runs a fixed query that sums up the whole
 * table as one string.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// An prod_user entity.
	/// </summary>
	[Serializable]
	public class prod_user : Entity<prod_user>
	{
		#region Member Variables
		/// <summary>
		/// Backing fields for the column properties. Unmarshal writes them directly through out
		/// arguments, which skips the property setters and therefore SetProp; every other
		/// assignment in this class goes through the properties.
		/// </summary>
		private	int						m_user_id;
		private	String					m_login;
		private String					m_display_name;
		private String					m_title;
		private String					m_forename;
		private String					m_surname;
		private String					m_password;
		private String					m_email;
		private	bool					m_system;
		private String					m_description;
		private	bool					m_active_directory_synchronised;
		private String					m_active_directory_domain;
		private String					m_initials;
		private String					m_department;
		private String					m_office;
		private String					m_company;
		private String					m_street;
		private String					m_po_box;
		private String					m_city;
		private String					m_state;
		private String					m_zip;
		private	int?					m_country_id = null; //nullable
		private String					m_home_phone;
		private String					m_work_phone;
		private String					m_fax_number;
		private String					m_ip_phone;
		private String					m_pager_number;
		private String					m_mobile_phone;
		private String					m_manager_email;
		private	int						m_locale_id;
		#endregion
				

		#region Static Constructor

		/// <summary>
		/// Type constructor.
		/// </summary>
		static prod_user()
		{
			// Runs once, before the first use of prod_user. Namespace and the numeric identifiers
			// are lookup keys for SqlScripts.Singleton.GetSqlScript, as RetrieveAll shows with
			// Namespace and RetrieveAllSQL, so changing one of them selects different script text.
			Namespace		= SqlScripts.BriveTorNamespace;
			CreateSQL		= 0x1350101;
			RetrieveSQL		= 0x1350201;
			RetrieveAllSQL		= 0x1350301;
			RetrieveByValAndSQL	= 0x1350302;
			RetrieveByValOrSQL	= 0x1350303;
			UpdateSQL		= 0x1350401;
			DeleteSQL		= 0x1350501;
		}
					
		#endregion

		#region Primary Key
		/// <summary>
		/// Get the primary key value.
		/// </summary>
		public  override int	key_id       
		{ 
			// key_id is an alias for user_id, so setting it goes through the user_id setter and
			// calls SetProp("user_id"); no change is recorded under the name "key_id".
			get { return user_id; } 
			set { user_id = value; }
		}
		#endregion

		#region Properties

		/// <summary>
		/// Every property below follows this pattern: store the value, then pass the property's
		/// name to SetProp as a string. The compiler does not check that string against the
		/// property name, so a rename must update both together.
		/// </summary>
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

		[SqlField] //field login nvarchar(128)  
		public	String	login
		{
			get { return m_login; }
			set 
			{ 
				m_login = value;
				SetProp( "login" );
			}
		}

		[SqlField] //field display_name nvarchar(128)  
		public	String	display_name
		{
			get { return m_display_name; }
			set 
			{ 
				m_display_name = value;
				SetProp( "display_name" );
			}
		}

		[SqlField] //field title nvarchar(64)  
		public	String	title
		{
			get { return m_title; }
			set 
			{ 
				m_title = value;
				SetProp( "title" );
			}
		}

		[SqlField] //field forename nvarchar(128)  
		public	String	forename
		{
			get { return m_forename; }
			set 
			{ 
				m_forename = value;
				SetProp( "forename" );
			}
		}

		[SqlField] //field surname nvarchar(128)  
		public	String	surname
		{
			get { return m_surname; }
			set 
			{ 
				m_surname = value;
				SetProp( "surname" );
			}
		}

		[SqlField] //field password nvarchar(64)  
		public	String	password
		{
			get { return m_password; }
			set 
			{ 
				m_password = value;
				SetProp( "password" );
			}
		}

		[SqlField] //field email nvarchar(128)  
		public	String	email
		{
			get { return m_email; }
			set 
			{ 
				m_email = value;
				SetProp( "email" );
			}
		}

		/// <summary>
		/// system and active_directory_synchronised are plain bool, so they are false on a new
		/// object, and ObjectFactory casts them without a DBNull check.
		/// </summary>
		[SqlField] //field system bit  
		public	bool	system
		{
			get { return m_system; }
			set 
			{ 
				m_system = value;
				SetProp( "system" );
			}
		}

		[SqlField] //field description nvarchar(256)  
		public	String	description
		{
			get { return m_description; }
			set 
			{ 
				m_description = value;
				SetProp( "description" );
			}
		}

		[SqlField] //field active_directory_synchronised bit  
		public	bool	active_directory_synchronised
		{
			get { return m_active_directory_synchronised; }
			set 
			{ 
				m_active_directory_synchronised = value;
				SetProp( "active_directory_synchronised" );
			}
		}

		[SqlField] //field active_directory_domain nvarchar(64)  
		public	String	active_directory_domain
		{
			get { return m_active_directory_domain; }
			set 
			{ 
				m_active_directory_domain = value;
				SetProp( "active_directory_domain" );
			}
		}

		[SqlField] //field initials nvarchar(32)  
		public	String	initials
		{
			get { return m_initials; }
			set 
			{ 
				m_initials = value;
				SetProp( "initials" );
			}
		}

		[SqlField] //field department nvarchar(128)  
		public	String	department
		{
			get { return m_department; }
			set 
			{ 
				m_department = value;
				SetProp( "department" );
			}
		}

		[SqlField] //field office nvarchar(128)  
		public	String	office
		{
			get { return m_office; }
			set 
			{ 
				m_office = value;
				SetProp( "office" );
			}
		}

		[SqlField] //field company nvarchar(256)  
		public	String	company
		{
			get { return m_company; }
			set 
			{ 
				m_company = value;
				SetProp( "company" );
			}
		}

		[SqlField] //field street nvarchar(256)  
		public	String	street
		{
			get { return m_street; }
			set 
			{ 
				m_street = value;
				SetProp( "street" );
			}
		}

		[SqlField] //field po_box nvarchar(128)  
		public	String	po_box
		{
			get { return m_po_box; }
			set 
			{ 
				m_po_box = value;
				SetProp( "po_box" );
			}
		}

		[SqlField] //field city nvarchar(128)  
		public	String	city
		{
			get { return m_city; }
			set 
			{ 
				m_city = value;
				SetProp( "city" );
			}
		}

		[SqlField] //field state nvarchar(128)  
		public	String	state
		{
			get { return m_state; }
			set 
			{ 
				m_state = value;
				SetProp( "state" );
			}
		}

		[SqlField] //field zip nvarchar(32)  
		public	String	zip
		{
			get { return m_zip; }
			set 
			{ 
				m_zip = value;
				SetProp( "zip" );
			}
		}

		/// <summary>
		/// country_id is the only nullable value type here. ObjectFactory turns a DBNull at
		/// position 21 into an empty int? instead of failing the cast.
		/// </summary>
		[SqlField] //field country_id Nullable Integer  
		public	int?	country_id
		{
			get { return m_country_id; }
			set 
			{ 
				m_country_id = value;
				SetProp( "country_id" );
			}
		}

		[SqlField] //field home_phone nvarchar(64)  
		public	String	home_phone
		{
			get { return m_home_phone; }
			set 
			{ 
				m_home_phone = value;
				SetProp( "home_phone" );
			}
		}

		[SqlField] //field work_phone nvarchar(64)  
		public	String	work_phone
		{
			get { return m_work_phone; }
			set 
			{ 
				m_work_phone = value;
				SetProp( "work_phone" );
			}
		}

		[SqlField] //field fax_number nvarchar(64)  
		public	String	fax_number
		{
			get { return m_fax_number; }
			set 
			{ 
				m_fax_number = value;
				SetProp( "fax_number" );
			}
		}

		[SqlField] //field ip_phone nvarchar(64)  
		public	String	ip_phone
		{
			get { return m_ip_phone; }
			set 
			{ 
				m_ip_phone = value;
				SetProp( "ip_phone" );
			}
		}

		[SqlField] //field pager_number nvarchar(64)  
		public	String	pager_number
		{
			get { return m_pager_number; }
			set 
			{ 
				m_pager_number = value;
				SetProp( "pager_number" );
			}
		}

		[SqlField] //field mobile_phone nvarchar(64)  
		public	String	mobile_phone
		{
			get { return m_mobile_phone; }
			set 
			{ 
				m_mobile_phone = value;
				SetProp( "mobile_phone" );
			}
		}

		[SqlField] //field manager_email nvarchar(128)  
		public	String	manager_email
		{
			get { return m_manager_email; }
			set 
			{ 
				m_manager_email = value;
				SetProp( "manager_email" );
			}
		}

		/// <summary>
		/// Unlike country_id, locale_id is a non-nullable int, so a new object carries 0 until it
		/// is set.
		/// </summary>
		[SqlField] //field locale_id int  
		public	int	locale_id
		{
			get { return m_locale_id; }
			set 
			{ 
				m_locale_id = value;
				SetProp( "locale_id" );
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
			// BINARY_CHECKSUM(*) gives one int per row computed over all its columns. The cast to
			// BIGINT keeps the multiplication and the AVG in BIGINT, and the outer cast to
			// NVARCHAR(32) makes the scalar come back as text. WITH (nolock) reads without shared
			// locks, so the result can reflect rows from transactions that have not committed.
			const String kTotal = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_user] WITH (nolock)";

			// The next lines configure aTran.Cmd instead of a returned value, so CreateCommand is
			// expected to leave a new command in aTran.Cmd.
			aTran.CreateCommand();
			aTran.Cmd.CommandText = kTotal;
			aTran.Cmd.CommandType = CommandType.Text;
			// ExecuteScalar returns the first column of the first row. AVG over no rows is NULL,
			// so an empty table arrives here as DBNull.Value.
			Object lval = aTran.Cmd.ExecuteScalar();

			// An empty table therefore hashes to the literal string "null" instead of a null
			// reference, which lets callers compare results as strings without null checks.
			if ( DBNull.Value == lval ) return "null";
			
			// The query casts its result to NVARCHAR, so a non-null value is read back as a String
			// and the direct cast is the normal path.
			return (String) lval;
		}

		/// <summary>
		/// Create an object from an array of values.
		/// </summary>
		/// <param name="aValues">The data.</param>
		/// <returns>An entity.</returns>
		protected static prod_user ObjectFactory( Object[] aValues )
		{
			// Positions in aValues follow the column order 0 to 29 used by Marshal and Unmarshal.
			// user_id, login, password, email, system, active_directory_synchronised and locale_id
			// are cast with no DBNull check, so those columns are expected never to be NULL; a
			// DBNull there makes the cast throw InvalidCastException. The other strings map DBNull
			// to null. Because the initializer assigns through the properties, SetProp runs for
			// every field of the new object.
			return new prod_user
			{
				user_id = (int) aValues[ 0]
				,login = (String) aValues[ 1]
				,display_name = aValues[ 2] is DBNull ? null :  (String) aValues[ 2]
				,title = aValues[ 3] is DBNull ? null :  (String) aValues[ 3]
				,forename = aValues[ 4] is DBNull ? null :  (String) aValues[ 4]
				,surname = aValues[ 5] is DBNull ? null :  (String) aValues[ 5]
				,password = (String) aValues[ 6]
				,email = (String) aValues[ 7]
				,system = (bool)aValues[ 8]  
				,description = aValues[ 9] is DBNull ? null :  (String) aValues[ 9]
				,active_directory_synchronised = (bool)aValues[ 10]  
				,active_directory_domain = aValues[ 11] is DBNull ? null :  (String) aValues[ 11]
				,initials = aValues[ 12] is DBNull ? null :  (String) aValues[ 12]
				,department = aValues[ 13] is DBNull ? null :  (String) aValues[ 13]
				,office = aValues[ 14] is DBNull ? null :  (String) aValues[ 14]
				,company = aValues[ 15] is DBNull ? null :  (String) aValues[ 15]
				,street = aValues[ 16] is DBNull ? null :  (String) aValues[ 16]
				,po_box = aValues[ 17] is DBNull ? null :  (String) aValues[ 17]
				,city = aValues[ 18] is DBNull ? null :  (String) aValues[ 18]
				,state = aValues[ 19] is DBNull ? null :  (String) aValues[ 19]
				,zip = aValues[ 20] is DBNull ? null :  (String) aValues[ 20]
				,country_id = aValues[ 21] is DBNull ? new Nullable<int>() : (int?) aValues[ 21]
				,home_phone = aValues[ 22] is DBNull ? null :  (String) aValues[ 22]
				,work_phone = aValues[ 23] is DBNull ? null :  (String) aValues[ 23]
				,fax_number = aValues[ 24] is DBNull ? null :  (String) aValues[ 24]
				,ip_phone = aValues[ 25] is DBNull ? null :  (String) aValues[ 25]
				,pager_number = aValues[ 26] is DBNull ? null :  (String) aValues[ 26]
				,mobile_phone = aValues[ 27] is DBNull ? null :  (String) aValues[ 27]
				,manager_email = aValues[ 28] is DBNull ? null :  (String) aValues[ 28]
				,locale_id = (int) aValues[ 29]
			};
		}

		/// <summary>
		/// Binds ADO.Net command parameters to instance data.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected static void BindParams( Transaction aTran )
		{
			// Declares one parameter per column in the same order as the ordinals Marshal passes,
			// from @user_id at 0 to @locale_id at 29. String sizes copy the nvarchar lengths, and
			// fixed-size types such as Int32 and Boolean pass 0. The method is static and takes no
			// entity, so it only sets up parameters; Marshal is where each object's values are
			// passed.
			EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@login", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@display_name", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@title", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@forename", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@surname", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@password", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@email", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@system", DbType.Boolean, 0 );
			EntityBase.BindParam( aTran, "@description", DbType.String, 256 );
			EntityBase.BindParam( aTran, "@active_directory_synchronised", DbType.Boolean, 0 );
			EntityBase.BindParam( aTran, "@active_directory_domain", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@initials", DbType.String, 32 );
			EntityBase.BindParam( aTran, "@department", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@office", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@company", DbType.String, 256 );
			EntityBase.BindParam( aTran, "@street", DbType.String, 256 );
			EntityBase.BindParam( aTran, "@po_box", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@city", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@state", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@zip", DbType.String, 32 );
			EntityBase.BindParam( aTran, "@country_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@home_phone", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@work_phone", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@fax_number", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@ip_phone", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@pager_number", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@mobile_phone", DbType.String, 64 );
			EntityBase.BindParam( aTran, "@manager_email", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@locale_id", DbType.Int32, 0 );
		}
		
		/// <summary>
		/// Marshals this entity to the database.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected override void Marshal( Transaction aTran )
		{
			// Passes each property value through its getter along with its ordinal. A new column
			// needs a line at the same position here, in BindParams, in ObjectFactory and in
			// Unmarshal.
			Marshal( aTran, 0, user_id );
			Marshal( aTran, 1, login );
			Marshal( aTran, 2, display_name );
			Marshal( aTran, 3, title );
			Marshal( aTran, 4, forename );
			Marshal( aTran, 5, surname );
			Marshal( aTran, 6, password );
			Marshal( aTran, 7, email );
			Marshal( aTran, 8, system );
			Marshal( aTran, 9, description );
			Marshal( aTran, 10, active_directory_synchronised );
			Marshal( aTran, 11, active_directory_domain );
			Marshal( aTran, 12, initials );
			Marshal( aTran, 13, department );
			Marshal( aTran, 14, office );
			Marshal( aTran, 15, company );
			Marshal( aTran, 16, street );
			Marshal( aTran, 17, po_box );
			Marshal( aTran, 18, city );
			Marshal( aTran, 19, state );
			Marshal( aTran, 20, zip );
			// country_id is passed as int?, so a missing country reaches Marshal as an empty
			// nullable value instead of 0.
			Marshal( aTran, 21, country_id );
			Marshal( aTran, 22, home_phone );
			Marshal( aTran, 23, work_phone );
			Marshal( aTran, 24, fax_number );
			Marshal( aTran, 25, ip_phone );
			Marshal( aTran, 26, pager_number );
			Marshal( aTran, 27, mobile_phone );
			Marshal( aTran, 28, manager_email );
			Marshal( aTran, 29, locale_id );
		}
		
		/// <summary>
		/// Unmarshals this record from the database.
		/// </summary>
		/// <param name="aTran">The transaction context.</param>
		protected override void Unmarshal( Transaction aTran )
		{
			// Reads ordinals 0 to 29 straight into the backing fields. Unlike ObjectFactory, this
			// bypasses the setters, so no SetProp calls are made while loading.
			Unmarshal( aTran, out m_user_id , 0 );
			Unmarshal( aTran, out m_login , 1 );
			Unmarshal( aTran, out m_display_name , 2 );
			Unmarshal( aTran, out m_title , 3 );
			Unmarshal( aTran, out m_forename , 4 );
			Unmarshal( aTran, out m_surname , 5 );
			Unmarshal( aTran, out m_password , 6 );
			Unmarshal( aTran, out m_email , 7 );
			Unmarshal( aTran, out m_system , 8 );
			Unmarshal( aTran, out m_description , 9 );
			Unmarshal( aTran, out m_active_directory_synchronised , 10 );
			Unmarshal( aTran, out m_active_directory_domain , 11 );
			Unmarshal( aTran, out m_initials , 12 );
			Unmarshal( aTran, out m_department , 13 );
			Unmarshal( aTran, out m_office , 14 );
			Unmarshal( aTran, out m_company , 15 );
			Unmarshal( aTran, out m_street , 16 );
			Unmarshal( aTran, out m_po_box , 17 );
			Unmarshal( aTran, out m_city , 18 );
			Unmarshal( aTran, out m_state , 19 );
			Unmarshal( aTran, out m_zip , 20 );
			// m_country_id is int?, so this call gets a nullable target, unlike the int fields at
			// ordinals 0 and 29.
			Unmarshal( aTran, out m_country_id , 21 );
			Unmarshal( aTran, out m_home_phone , 22 );
			Unmarshal( aTran, out m_work_phone , 23 );
			Unmarshal( aTran, out m_fax_number , 24 );
			Unmarshal( aTran, out m_ip_phone , 25 );
			Unmarshal( aTran, out m_pager_number , 26 );
			Unmarshal( aTran, out m_mobile_phone , 27 );
			Unmarshal( aTran, out m_manager_email , 28 );
			Unmarshal( aTran, out m_locale_id , 29 );
		}

		#region Array Retrieve
		/// <summary>
		/// Retrieves all records from the DB that satisfy the given <see cref="Transaction">Transaction's</see> condition and returns them as an array
		/// </summary>
		/// <param name="aTran">Transaction context.</param>
		/// <returns>Array</returns>
		public static prod_user[] RetrieveAll( Transaction aTran )
		{
			// Replaces aTran.Cmd with a new command from the transaction's provider factory, so a
			// command left there by an earlier call is not reused.
			aTran.Cmd						= aTran.ProviderFactory.CreateCommand();

			// Uses Namespace and RetrieveAllSQL, both set in the type constructor, as the key to
			// fetch the SQL text for retrieving all rows.
			aTran.Cmd.CommandText			= SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );

			aTran.Cmd.CommandType			= CommandType.Text;
		
			// ExecuteAndConstructArray works from the command prepared on aTran.Cmd, so the three
			// assignments above must come before it.
			return ExecuteAndConstructArray( aTran );
		}
		#endregion		
		#endregion		

	}
}
