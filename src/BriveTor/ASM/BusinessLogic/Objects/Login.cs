/*
 * Serializable data holders for sign-in: User carries identity, role, password, directory flags
 * and many contact and address fields, LoginResult pairs a token with its User, and OSSnapshot
 * pairs a product name with a modification time. Each public property reads and writes its own
 * backing field without checks, so null, empty or duplicate values pass through unchanged. Because
 * the classes are [Serializable], the runtime serializes their fields, private backing fields
 * included, and a LoginResult carries its whole User graph with it.
 */
using System;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    /// <summary>
    /// Modified is a non-nullable DateTime, so a snapshot whose time was never set reads
    /// DateTime.MinValue rather than null.
    /// </summary>
    [Serializable]
    public class OSSnapshot
    {
        string _product_name;

        public string ProductName
        {
            get { return _product_name; }
            set { _product_name = value; }
        }

        DateTime _modified;

        public DateTime Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }
    }

    [Serializable]
    public class User
    {
        /// <summary>
        /// Value-type fields start at their defaults: Id is 0 and the bool flags are false until
        /// assigned, so an id of 0 cannot be told apart from an unset one.
        /// </summary>
        private int id;
        private string _login;
        private Role _role;
        private string _email;
        private String _first_name;
        private String _surname;

        /// <summary>
        /// Stored and returned exactly as set; nothing in this class transforms the value, and it
        /// is one of the fields the serializer writes.
        /// </summary>
        string _password;

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }


        public int Id
        {
            get { return id; }
            set { id = value; }
        }
	

        public string LoginName
        {
            get { return _login; }
            set { _login = value; }
        }

        /// <summary>
        /// AssignedRole holds the Role reference as given, so a change made through one User's role
        /// is seen by any other holder of that same reference.
        /// </summary>
        public Role AssignedRole
		{
			get{return _role;}
			set{_role=value;}
		}

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public String FirstName
        {
            get { return _first_name; }
            set { _first_name = value; }
        }
        
        public String Surname
        {
            get { return _surname; }
            set { _surname = value; }
        }

        private String Name
        {
            get { return null; }
            set { }
        }


        bool _system;

        public bool System
        {
            get { return _system; }
            set { _system = value; }
        }

        bool _active_directory_synchronised;

        /// <summary>
        /// This flag and ActiveDirectoryDomain are independent; nothing here requires a domain when
        /// the flag is true or clears it when the flag is false.
        /// </summary>
        public bool ActiveDirectorySynchronised
        {
            get { return _active_directory_synchronised; }
            set { _active_directory_synchronised = value; }
        }

        string _active_directory_domain;

        public string ActiveDirectoryDomain
        {
            get { return _active_directory_domain; }
            set { _active_directory_domain = value; }
        }

		
		string _street;

        public string Street
		{
			get { return _street; }
			set { _street = value; }
		}
		
		string _po_box;

        public string POBox
		{
			get { return _po_box; }
			set { _po_box = value; }
		}
		
		string _city;

        public string City
		{
			get { return _city; }
			set { _city = value; }
		}
		
		string _state;

        public string State
		{
			get { return _state; }
			set { _state = value; }
		}
		
		string _zip;

        public string Zip
		{
			get { return _zip; }
			set { _zip = value; }
		}
		
		/// <summary>
		/// Nullable so that having no country, null, differs from an id of 0; the same holds for
		/// LocaleId.
		/// </summary>
		int? _country_id;

        public int? CountryId
		{
			get { return _country_id; }
			set { _country_id = value; }
		}
		
		int? _locale_id;

        public int? LocaleId
		{
			get { return _locale_id; }
			set { _locale_id = value; }
		}
		
		string _home_phone;

        public string HomePhone
		{
			get { return _home_phone; }
			set { _home_phone = value; }
		}
		
		string _pager_number;

        public string PagerNumber
		{
			get { return _pager_number; }
			set { _pager_number = value; }
		}
		
		string _mobile_number;

        public string MobileNumber
		{
			get { return _mobile_number; }
			set { _mobile_number = value; }
		}

        string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        string _department;

        public string Department
        {
            get { return _department; }
            set { _department = value; }
        }

		
		string _company;

        public string Company
		{
			get { return _company; }
			set { _company = value; }
		}
		
		string _office;

        public string Office
		{
			get { return _office; }
			set { _office = value; }
		}
		
		string _initials;

        public string Initials
		{
			get { return _initials; }
			set { _initials = value; }
		}
		
		string _display_name;

        public string DisplayName
		{
			get { return _display_name; }
			set { _display_name = value; }
		}
		
		string _description;

        public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
		
		string _work_phone;

        public string WorkPhone
		{
			get { return _work_phone; }
			set { _work_phone = value; }
		}
		
		string _fax_number;

        public string FaxNumber
		{
			get { return _fax_number; }
			set { _fax_number = value; }
		}
		
		string _manager;

        public string Manager
		{
			get { return _manager; }
			set { _manager = value; }
		}
		
		string _ip_phone;

        public string IPPhone
		{
			get { return _ip_phone; }
			set { _ip_phone = value; }
        }


    }

    /// <summary>
    /// Neither member is set on construction, so Token and AuthenticatedUser are null until a
    /// caller assigns them.
    /// </summary>
    [Serializable]
    public class LoginResult
    {
        string _token;

        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        User _user;

        public User AuthenticatedUser
        {
            get { return _user; }
            set { _user = value; }
        }

    }
}
