/*
 * Exposes one static Load entry point that takes a transaction, a log name and an XML document.
 * Every call throws NotImplementedException without reading any of its arguments.
 */
using System;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.Exceptions;
using System.Xml;
using DEL = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic
{
	public class LogFile
	{
		public static void Load(Transaction transaction, string log_name, XmlDocument doc)
        {
            throw new NotImplementedException("The log file is not implemented yet.");
		}
	}
}
