/*
 * Declares COM interop interfaces for an MSXML XSL processor and DOM element, with only the
 * members used here. Each member is bound by its dispatch ID. TypeIdentifier lets these
 * declarations be treated as equivalent to other interop types with the same GUID.
 */
using System;
using System.Runtime.InteropServices;

namespace MSXML2
{
	[TypeIdentifier]
	[ComImport, Guid("2933BF92-7B36-11D2-B20E-00C04F983E60")]
	public interface IXSLProcessor
	{
		object input
		{
			[DispId(2)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(2)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		object output
		{
			[DispId(7)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(7)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		[DispId(8)]
		bool transform();
	}
	[TypeIdentifier]
	[Guid("2933BF80-7B36-11D2-B20E-00C04F983E60"), ComImport]
	public interface IXMLDOMNode
	{
		[DispId(0x10)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IXMLDOMNode appendChild([param: In, MarshalAs(UnmanagedType.Interface)] IXMLDOMNode newChild);
	}
	[Guid("2933BF86-7B36-11D2-B20E-00C04F983E60"), TypeIdentifier, ComImport]
	public interface IXMLDOMElement : IXMLDOMNode
	{
		/// <summary>
		/// Redeclared with new so that the derived interface carries appendChild under the same
		/// dispatch ID as its base.
		/// </summary>
		[DispId(0x10)]
		[return: MarshalAs(UnmanagedType.Interface)]
		new IXMLDOMNode appendChild([param: In, MarshalAs(UnmanagedType.Interface)] IXMLDOMNode newChild);
		string text
		{
			[DispId(0x18)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In, MarshalAs(UnmanagedType.BStr)]
			[DispId(0x18)]
			set;
		}
		[DispId(100)]
		void setAttribute([MarshalAs(UnmanagedType.BStr), In] string name, [In, MarshalAs(UnmanagedType.Struct)] object value);
	}
}
