/*
 * Holds the metadata of one application: product, manufacturer, source file paths, package and
 * product codes, version data, load details, state and import errors, plus attribute values and
 * the rule modules that have data. It inherits Id, Identifier and Name from DefaultEntityBase.
 * escape_strings rewrites the string fields in place as Base64 of their UTF-8 bytes, which changes
 * what every getter returns afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class Application : DefaultEntityBase
	{
		public Application()
		{
		}

		[Serializable]
		public struct LoadResult
		{
			public ProcessingTask ProcessingTask;
		}

		#region properties

		private string _product_name;
		private string _product_language;
		private string _manufacturer;
		private string _src_file;
		private string _orig_src_file;
		private string _package_code;
		private string _product_code;
		private DateTime _date_loaded;
		private string _loaded_by;
		private string _version_string;
		private string _upgrade_code;
		/// <summary>
		/// Null until assigned, because the constructor does not create this list, unlike
		/// Attributes below.
		/// </summary>
		private List<int> _rule_modules_with_data;
		private string _state;
		private string _import_errors;
		/// <summary>
		/// Numeric counterpart of VersionString; the two are set independently and nothing here
		/// keeps them in step.
		/// </summary>
		private long _version_number;
		private bool _src_was_cached_msi;
		private bool _src_from_vm;
		/// <summary>
		/// Created with the object, so Attributes starts empty rather than null, though the setter
		/// can replace it with null.
		/// </summary>
		private List<AttributeValue> _attributes = new List<AttributeValue>();
		
		
		public string ProductName
		{
			get { return _product_name; }
			set { _product_name = value; }
		}
	
		public string ProductLanguage
		{
			get { return _product_language; }
			set { _product_language = value; }
		}
	
		public string Manufacturer
		{
			get { return _manufacturer; }
			set { _manufacturer = value; }
		}
	
		public string SourceFile
		{
			get { return _src_file; }
			set { _src_file = value; }
		}

		public string OriginalSourceFile
		{
			get { return _orig_src_file; }
			set { _orig_src_file = value; }
		}

		public string PackageCode
		{
			get { return _package_code; }
			set { _package_code = value; }
		}
	
		public string ProductCode
		{
			get { return _product_code; }
			set { _product_code = value; }
		}
	
		public DateTime DateLoaded
		{
			get { return _date_loaded; }
			set { _date_loaded = value; }
		}
	
		public string LoadedBy
		{
			get { return _loaded_by; }
			set { _loaded_by = value; }
		}
	
		public string VersionString
		{
			get { return _version_string; }
			set { _version_string = value; }
		}
	
		public string UpgradeCode
		{
			get { return _upgrade_code; }
			set { _upgrade_code = value; }
		}

		public List<int> RuleModulesWithData
		{
			get { return _rule_modules_with_data; }
			set { _rule_modules_with_data = value; }
		}
	
		public string State
		{
			get { return _state; }
			set { _state = value; }
		}
	
		public string ImportErrors
		{
			get { return _import_errors; }
			set { _import_errors = value; }
		}
	
		public long VersionNumber
		{
			get { return _version_number; }
			set { _version_number = value; }
		}
	
		public bool SrcWasCachedMsi
		{
			get { return _src_was_cached_msi; }
			set { _src_was_cached_msi = value; }
		}

		public bool SrcFromVM
		{
			get { return _src_from_vm; }
			set { _src_from_vm = value; }
		}
	

		public List<AttributeValue> Attributes
		{
			get { return _attributes; }
			set { _attributes = value; }
		}

		/// <summary>
		/// Replaces each non-null string field with the Base64 text of its UTF-8 bytes and leaves
		/// null fields null. For example, a Manufacturer of "Ab" (bytes 0x41 0x62) becomes "QWI=".
		/// The method is not idempotent: a second call encodes the Base64 again, turning "QWI="
		/// into "UVdJPQ==". A reader must Base64-decode and then UTF-8-decode each field to get the
		/// original text back.
		/// </summary>
		public void escape_strings()
		{
			if (_import_errors != null)
			{
				_import_errors = Convert.ToBase64String(Encoding.UTF8.GetBytes(_import_errors));
			}
			if (_loaded_by != null)
			{
				_loaded_by = Convert.ToBase64String(Encoding.UTF8.GetBytes(_loaded_by));
			}
			if (_manufacturer != null)
			{
				_manufacturer = Convert.ToBase64String(Encoding.UTF8.GetBytes(_manufacturer));
			}
			// Name belongs to DefaultEntityBase, so it is reached through the property;
			// Identifier, the other inherited string, is not encoded.
			if (Name != null)
			{
				Name = Convert.ToBase64String(Encoding.UTF8.GetBytes(Name));
			}
			if (_package_code != null)
			{
				_package_code = Convert.ToBase64String(Encoding.UTF8.GetBytes(_package_code));
			}
			if (_product_code != null)
			{
				_product_code = Convert.ToBase64String(Encoding.UTF8.GetBytes(_product_code));
			}
			if (_product_language != null)
			{
				_product_language = Convert.ToBase64String(Encoding.UTF8.GetBytes(_product_language));
			}
			if (_product_name != null)
			{
				_product_name = Convert.ToBase64String(Encoding.UTF8.GetBytes(_product_name));
			}
			// The Real* strings are encoded as well, but RealVersionNumber, like VersionNumber,
			// stays numeric, and the dates, flags, lists and SourceCategory are left untouched.
			if (_real_manufacturer != null)
			{
				_real_manufacturer = Convert.ToBase64String(Encoding.UTF8.GetBytes(_real_manufacturer));
			}
			if (_real_product_name != null)
			{
				_real_product_name = Convert.ToBase64String(Encoding.UTF8.GetBytes(_real_product_name));
			}
			if (_real_version_string != null)
			{
				_real_version_string = Convert.ToBase64String(Encoding.UTF8.GetBytes(_real_version_string));
			}
			if (_src_file != null)
			{
				_src_file = Convert.ToBase64String(Encoding.UTF8.GetBytes(_src_file));
			}
			if (_orig_src_file != null)
			{
				_orig_src_file = Convert.ToBase64String(Encoding.UTF8.GetBytes(_orig_src_file));
			}
			if (_state != null)
			{
				_state = Convert.ToBase64String(Encoding.UTF8.GetBytes(_state));
			}
			if (_upgrade_code != null)
			{
				_upgrade_code = Convert.ToBase64String(Encoding.UTF8.GetBytes(_upgrade_code));
			}
			if (_version_string != null)
			{
				_version_string = Convert.ToBase64String(Encoding.UTF8.GetBytes(_version_string));
			}
		}

        public enum SourceCategoryEnum
		{
			Packaged,
			Cached,
			Snapshot,
			WebApplication,
			Unknown
		}
		/// <summary>
		/// Not initialised, so it defaults to Packaged, the enum's first member with value 0,
		/// rather than to Unknown.
		/// </summary>
		private SourceCategoryEnum _source_category;
        public SourceCategoryEnum SourceCategory
        {
            get { return _source_category; }
            set { _source_category = value; }
        }
		/// <summary>
		/// A second set of product name, manufacturer and version fields kept alongside
		/// ProductName, Manufacturer, VersionString and VersionNumber; nothing here ties the two
		/// sets together.
		/// </summary>
		private string _real_product_name;
		private string _real_manufacturer;
		private string _real_version_string;
		private long _real_version_number;
		public string RealProductName
		{
			get { return _real_product_name; }
			set { _real_product_name = value; }
		}
		public string RealManufacturer
		{
			get { return _real_manufacturer; }
			set { _real_manufacturer = value; }
		}
		public string RealVersionString
		{
			get { return _real_version_string; }
			set { _real_version_string = value; }
		}
		public long RealVersionNumber
		{
			get { return _real_version_number; }
			set { _real_version_number = value; }
		}
		#endregion
	}



}
