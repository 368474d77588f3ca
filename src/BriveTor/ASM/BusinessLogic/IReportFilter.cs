using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
	/// <summary>
	/// Implementations are told apart by Identifier. BuildXSLT builds the compiled transform from
	/// the given XML and Transform returns the transformed result as a string; both take the
	/// caller's active Transaction.
	/// </summary>
	public interface IReportFilter
	{
		/// <summary>
		/// Allows us to ask each filter for it's identification string
		/// </summary>
		Guid Identifier
		{
			get;
		}
		/// <summary>
		/// Called to build an XSLT object that allows us to transform the supplied file output
		/// </summary>
		/// <param name="tr">The currently active data transaction</param>
		/// <param name="xml">The XML to being used to build the transform</param>
		/// <returns>An XSLT to allow us to transform the input XML data into something that can be used by the displaying element</returns>
		XslCompiledTransform BuildXSLT(Transaction tr, XmlDocument xml);
		/// <summary>
		/// Called to /actually do/ the transforming, once we've got the XSLT to do so
		/// </summary>
		/// <param name="tr">The currently active data transaction</param>
		/// <param name="xml">The XML being transformed</param>
		/// <returns>The transform (presented to you as a string)</returns>
		string Transform(Transaction tr, XmlDocument xml);
	}
}
