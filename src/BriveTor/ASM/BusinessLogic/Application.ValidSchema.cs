/*
 * Builds a fixed description of a set of tables as nested object arrays and stores it in the
 * static field _valid_schema of this partial Application class. Each table entry gives a table
 * name, a boolean flag and an ordered list of column descriptors. A column descriptor holds a
 * column name, a CLR type name as a string, and five values: a boolean, an integer size and three
 * more booleans. Nothing here reads the arrays back. The schema is filled once, when the type is
 * initialised, and every Application instance sees the same data.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Security;

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
	public partial class Application : Entity<BriveTor.ASM.DataLayer.EntityLayer.asm_application>
	{
		/// <summary>
		/// The runtime runs a static constructor once per type, before the first instance is
		/// created or any static member is used, so _valid_schema is filled before any other code
		/// of Application can reach it. A static constructor has no instance, so _valid_schema must
		/// be a static field. Any exception thrown here would leave the whole Application type
		/// unusable for the rest of the process.
		/// </summary>
		static Application()
		{
			// Each outer element is {tableName, bool, object[] columns}, and each column is {name,
			// typeName, bool, size, bool, bool, bool}. For example, the AppSearch entry is
			// {"AppSearch", false, [ {"Property","System.String",false,512,true,true,true},
			// {"Signature_","System.String",false,512,true,true,true} ]}. Only the last entry,
			// "Property", has true as its table flag, and its columns are also the only first
			// columns with false in the seventh slot. Sizes are 128, 512, 1024 or 4000 for most
			// strings and -1 for most integers and byte arrays. The exceptions are some long-text
			// string columns with -1, an Int32 with 512 and an Int32 with 0. The sixth slot is
			// false exactly on the System.Byte[] columns. The fifth slot is false on four columns:
			// Class.Attributes, File.file_hash, Patch.StreamRef_ and ServiceInstall.Description.
			_valid_schema = new object[]

					   { new object[]{ "_Validation" ,false ,new object[]{
						   new object[]{"Table" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Column" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Nullable" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"MinValue" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						   new object[]{"MaxValue" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						   new object[]{"KeyTable" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"KeyColumn" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						   new object[]{"Category" , "System.String" , true ,512 ,true ,true ,false ,},
						   new object[]{"Set" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"Description" , "System.String" , true ,1024 ,true ,true ,false ,}
						   }},
					   new object[]{ "ActionText" ,false ,new object[]{
						   new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Description" , "System.String" , true ,-1 ,true ,true ,false ,},
						   new object[]{"Template" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "AdminExecuteSequence" ,false ,new object[]{
						   new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,false ,},
						   new object[]{"Sequence" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "AdminUISequence" ,false ,new object[]{
						   new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,false ,},
						   new object[]{"Sequence" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "AdvtExecuteSequence" ,false ,new object[]{
						   new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,false ,},
						   new object[]{"Sequence" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "AppId" ,false ,new object[]{
						   new object[]{"AppId" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"RemoteServerName" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"LocalService" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"ServiceParameters" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"DllSurrogate" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"ActivateAtStorage" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						   new object[]{"RunAsInteractiveUser" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "AppSearch" ,false ,new object[]{
						   new object[]{"Property" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Signature_" , "System.String" , false ,512 ,true ,true ,true ,}
						   }},
					   new object[]{ "BBControl" ,false ,new object[]{
						   new object[]{"Billboard_" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"BBControl" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Type" , "System.String" , false ,512 ,true ,true ,false ,},
						   new object[]{"X" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						   new object[]{"Y" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						   new object[]{"Width" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						   new object[]{"Height" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						   new object[]{"Attributes" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						   new object[]{"Text" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Billboard" ,false ,new object[]{
						  new object[]{"Billboard" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{ "Action", "System.String", true, 512,  true,  true,  false},
						  new object[]{ "Ordering", "System.Int32", true, -1, true, true, false}
						   }},
					   new object[]{ "Binary" ,false ,new object[]{
						   new object[]{"Name" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Data" , "System.Byte[]" , true ,-1 ,true ,false ,false ,}
						   }},
					   new object[]{ "BindImage" ,false ,new object[]{
						   new object[]{"File_" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Path" , "System.String" , true ,1024 ,true ,true ,false ,}
						   }},
					   new object[]{ "CCPSearch" ,false ,new object[]{
						   new object[]{"Signature_" , "System.String" , false ,512 ,true ,true ,true ,}
						   }},
					   new object[]{ "Checkbox" ,false ,new object[]{
						   new object[]{"Property" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Value" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Class" ,false ,new object[]{
						   new object[]{"CLSID" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Context" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,},
						   new object[]{"ProgId_Default" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"Description" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"AppId_" , "System.String" , true ,512 ,true ,true ,false ,},
						   new object[]{"FileTypeMask" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"Icon_" , "System.String" , true ,512 ,true ,true ,false ,},
						   new object[]{"IconIndex" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						   new object[]{"DefInprocHandler" , "System.String" , true ,512 ,true ,true ,false ,},
						   new object[]{"Argument" , "System.String" , true ,1024 ,true ,true ,false ,},
						   new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,false ,},
						   new object[]{"Attributes" , "System.Int32" , true ,-1 ,false ,true ,false ,}
						   }},
					   new object[]{ "ComboBox" ,false ,new object[]{
						  new object[]{"Property" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Order" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Text" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "CompLocator" ,false ,new object[]{
						  new object[]{"Signature_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ComponentId" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Type" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "Complus" ,false ,new object[]{
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ExpType" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "Component" ,false ,new object[]{
						  new object[]{"Component" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ComponentId" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Directory_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , false ,0 ,true ,true ,false ,},
						  new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,false ,},
						  new object[]{"KeyPath" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Condition" ,false ,new object[]{
						  new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Level" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,false ,}
						   }},
					   new object[]{ "Control" ,false ,new object[]{
						  new object[]{"Dialog_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Control" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Type" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"X" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Y" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Width" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Height" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Property" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Text" , "System.String" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Control_Next" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Help" , "System.String" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "ControlCondition" ,false ,new object[]{
						  new object[]{"Dialog_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Control_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Condition" , "System.String" , false ,4000 ,true ,true ,true ,}
						   }},
					   new object[]{ "ControlEvent" ,false ,new object[]{
						  new object[]{"Dialog_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Control_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Event" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Argument" , "System.String" , false ,1024 ,true ,true ,true ,},
						  new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,true ,},
						  new object[]{"Ordering" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "CreateFolder" ,false ,new object[]{
						  new object[]{"Directory_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,}
						   }},
					   new object[]{ "CustomAction" ,false ,new object[]{
						  new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Type" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Source" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Target" , "System.String" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "Dialog" ,false ,new object[]{
						  new object[]{"Dialog" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"HCentering" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"VCentering" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Width" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Height" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Title" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"Control_First" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Control_Default" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Control_Cancel" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Directory" ,false ,new object[]{
						  new object[]{"Directory" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Directory_Parent" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"DefaultDir" , "System.String" , false ,1024 ,true ,true ,false ,}
						   }},
					   new object[]{ "DrLocator" ,false ,new object[]{
						  new object[]{"Signature_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Parent" , "System.String" , true ,512 ,true ,true ,true ,},
						  new object[]{"Path" , "System.String" , true ,1024 ,true ,true ,true ,},
						  new object[]{"Depth" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "DuplicateFile" ,false ,new object[]{
						  new object[]{"FileKey" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"DestName" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"DestFolder" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Environment" ,false ,new object[]{
						  new object[]{"Environment" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Name" , "System.String" , false ,1024 ,true ,true ,false ,},
						  new object[]{"Value" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Error" ,false ,new object[]{
						  new object[]{"Error" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Message" , "System.String" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "EventMapping" ,false ,new object[]{
						  new object[]{"Dialog_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Control_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Event" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Attribute" , "System.String" , false ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Extension" ,false ,new object[]{
						  new object[]{"Extension" , "System.String" , false ,1024 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ProgId_" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"MIME_" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Feature" ,false ,new object[]{
						  new object[]{"Feature" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Feature_Parent" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Title" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"Display" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Level" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Directory_" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "FeatureComponents" ,false ,new object[]{
						  new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,}
						   }},
					   new object[]{ "File" ,false ,new object[]{
						  new object[]{"File" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"FileName" , "System.String" , false ,1024 ,true ,true ,false ,},
						  new object[]{"FileSize" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Version" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Language" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Sequence" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"file_hash" , "System.String" , true ,512 ,false ,true ,false ,}
						   }},
					   new object[]{ "FileSFPCatalog" ,false ,new object[]{
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"SFPCatalog_" , "System.String" , false ,1024 ,true ,true ,true ,}
						   }},
					   new object[]{ "Font" ,false ,new object[]{
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"FontTitle" , "System.String" , true ,1024 ,true ,true ,false ,}
						   }},
					   new object[]{ "Icon" ,false ,new object[]{
						  new object[]{"Name" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Data" , "System.Byte[]" , true ,-1 ,true ,false ,false ,}
						   }},
					   new object[]{ "IniFile" ,false ,new object[]{
						  new object[]{"IniFile" , "System.String" , false ,1024 ,true ,true ,true ,},
						  new object[]{"FileName" , "System.String" , false ,1024 ,true ,true ,false ,},
						  new object[]{"DirProperty" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Section" , "System.String" , false ,128 ,true ,true ,false ,},
						  new object[]{"Key" , "System.String" , false ,1024 ,true ,true ,false ,},
						  new object[]{"Value" , "System.String" , false ,4000 ,true ,true ,false ,},
						  new object[]{"Action" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "IniLocator" ,false ,new object[]{
						  new object[]{"Signature_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"FileName" , "System.String" , false ,1024 ,true ,true ,false ,},
						  new object[]{"Section" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Key" , "System.String" , false ,1024 ,true ,true ,false ,},
						  new object[]{"Field" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Type" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "InstallExecuteSequence" ,false ,new object[]{
						  new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,false ,},
						  new object[]{"Sequence" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "InstallUISequence" ,false ,new object[]{
						  new object[]{"Action" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Condition" , "System.String" , true ,4000 ,true ,true ,false ,},
						  new object[]{"Sequence" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "IsolatedComponent" ,false ,new object[]{
						  new object[]{"Component_Shared" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_Application" , "System.String" , false ,512 ,true ,true ,true ,}
						   }},
					   new object[]{ "LaunchCondition" ,false ,new object[]{
						  new object[]{"Condition" , "System.String" , false ,4000 ,true ,true ,true ,},
						  new object[]{"Description" , "System.String" , false ,1024 ,true ,true ,false ,}
						   }},
					   new object[]{ "ListBox" ,false ,new object[]{
						  new object[]{"Property" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Order" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Text" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "ListView" ,false ,new object[]{
						  new object[]{"Property" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Order" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Text" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Binary_" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "LockPermissions" ,false ,new object[]{
						  new object[]{"LockObject" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Table" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Domain" , "System.String" , true ,1024 ,true ,true ,true ,},
						  new object[]{"User" , "System.String" , false ,1024 ,true ,true ,true ,},
						  new object[]{"Permission" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "Media" ,false ,new object[]{
						  new object[]{"DiskId" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"LastSequence" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"DiskPrompt" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Cabinet" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"VolumeLabel" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Source" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "MIME" ,false ,new object[]{
						  new object[]{"ContentType" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Extension_" , "System.String" , false ,1024 ,true ,true ,false ,},
						  new object[]{"CLSID" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "ModuleComponents" ,false ,new object[]{
						  new object[]{"Component" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ModuleID" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Language" , "System.Int32" , false ,-1 ,true ,true ,true ,}
						   }},
					   new object[]{ "ModuleDependency" ,false ,new object[]{
						  new object[]{"ModuleID" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ModuleLanguage" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"RequiredID" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"RequiredLanguage" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"RequiredVersion" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "ModuleExclusion" ,false ,new object[]{
						  new object[]{"ModuleID" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ModuleLanguage" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"ExcludedID" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ExcludedLanguage" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"ExcludedMinVersion" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"ExcludedMaxVersion" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "ModuleSignature" ,false ,new object[]{
						  new object[]{"ModuleID" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Language" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Version" , "System.String" , false ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "MoveFile" ,false ,new object[]{
						  new object[]{"FileKey" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"SourceName" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"DestName" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"SourceFolder" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"DestFolder" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Options" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "MsiAssembly" ,false ,new object[]{
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"File_Manifest" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"File_Application" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "MsiAssemblyName" ,false ,new object[]{
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Name" , "System.String" , false ,1024 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , false ,1024 ,true ,true ,false ,}
						   }},
					   new object[]{ "MsiDigitalCertificate" ,false ,new object[]{
						  new object[]{"DigitalCertificate" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"CertData" , "System.Byte[]" , true ,-1 ,true ,false ,false ,}
						   }},
					   new object[]{ "MsiDigitalSignature" ,false ,new object[]{
						  new object[]{"Table" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"SignObject" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"DigitalCertificate_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Hash" , "System.Byte[]" , true ,-1 ,true ,false ,false ,}
						   }},
					   new object[]{ "MsiFileHash" ,false ,new object[]{
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Options" , "System.Int32" , false ,512 ,true ,true ,false ,},
						  new object[]{"HashPart1" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"HashPart2" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"HashPart3" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"HashPart4" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "MsiPatchCertificate" ,false ,new object[]{
						  new object[]{"PatchCertificate" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"DigitalCertificate_" , "System.String" , false ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "MsiPatchHeaders" ,false ,new object[]{
						  new object[]{"StreamRef" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Header" , "System.Byte[]" , true ,-1 ,true ,false ,false ,}
						   }},
					   new object[]{ "MsiPatchMetadata" ,false ,new object[]{
						  new object[]{"Company" , "System.String" , true ,512 ,true ,true ,true ,},
						  new object[]{"Property" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "MsiPatchOldAssemblyFile" ,false ,new object[]{
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Assembly_" , "System.String" , false ,512 ,true ,true ,true ,}
						   }},
					   new object[]{ "MsiPatchOldAssemblyName" ,false ,new object[]{
						  new object[]{"Assembly" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Name" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , false ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "MsiPatchSequence" ,false ,new object[]{
						  new object[]{"PatchFamily" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"ProductCode" , "System.String" , true ,512 ,true ,true ,true ,},
						  new object[]{"Sequence" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , true ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "ODBCAttribute" ,false ,new object[]{
						  new object[]{"Driver_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Attribute" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "ODBCDataSource" ,false ,new object[]{
						  new object[]{"DataSource" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"DriverDescription" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Registration" , "System.Int32" , false ,-1 ,true ,true ,false ,}
						   }},
					   new object[]{ "ODBCDriver" ,false ,new object[]{
						  new object[]{"Driver" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"File_Setup" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "ODBCSourceAttribute" ,false ,new object[]{
						  new object[]{"DataSource_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Attribute" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "ODBCTranslator" ,false ,new object[]{
						  new object[]{"Translator" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"File_Setup" , "System.String" , true ,512 ,true ,true ,false ,}
						   }},
					   new object[]{ "Patch" ,false ,new object[]{
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Sequence" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"PatchSize" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Attributes" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Header" , "System.Byte[]" , true ,-1 ,true ,false ,false ,},
						  new object[]{"StreamRef_" , "System.String" , true ,512 ,false ,true ,false }
						   }},
					   new object[]{ "PatchPackage" ,false ,new object[]{
						  new object[]{"PatchId" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Media_" , "System.Int32" , false ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "ProgId" ,false ,new object[]{
						  new object[]{"ProgId" , "System.String" , false ,1024 ,true ,true ,true ,},
						  new object[]{"ProgId_Parent" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"Class_" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"Icon_" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"IconIndex" , "System.Int32" , true ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "PublishComponent" ,false ,new object[]{
						  new object[]{"ComponentId" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Qualifier" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"AppData" , "System.String" , true ,1024 ,true ,true ,false ,},
						  new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,false }
						   }},
					   new object[]{ "RadioButton" ,false ,new object[]{
						  new object[]{"Property" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Order" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Value" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"X" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Y" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Width" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Height" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Text" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Help" , "System.String" , true ,512 ,true ,true ,false }
						   }},
					   new object[]{ "RegLocator" ,false ,new object[]{
						  new object[]{"Signature_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Root" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Key" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Name" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Type" , "System.Int32" , true ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "Registry" ,false ,new object[]{
						  new object[]{"Registry" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Root" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Key" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Name" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Value" , "System.String" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false }
						   }},
					   new object[]{ "RemoveFile" ,false ,new object[]{
						  new object[]{"FileKey" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"FileName" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"DirProperty" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"InstallMode" , "System.Int32" , false ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "RemoveIniFile" ,false ,new object[]{
						  new object[]{"RemoveIniFile" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"FileName" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"DirProperty" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Section" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Key" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Value" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Action" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false }
						   }},
					   new object[]{ "RemoveRegistry" ,false ,new object[]{
						  new object[]{"RemoveRegistry" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Root" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Key" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Name" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false }
						   }},
					   new object[]{ "ReserveCost" ,false ,new object[]{
						  new object[]{"ReserveKey" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"ReserveFolder" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"ReserveLocal" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"ReserveSource" , "System.Int32" , false ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "SFPCatalog" ,false ,new object[]{
						  new object[]{"SFPCatalog" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Catalog" , "System.Byte[]" , false ,-1 ,true ,false ,false ,},
						  new object[]{"Dependency" , "System.String" , true ,512 ,true ,true ,false }
						   }},
					   new object[]{ "SelfReg" ,false ,new object[]{
						  new object[]{"File_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Cost" , "System.Int32" , true ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "ServiceControl" ,false ,new object[]{
						  new object[]{"ServiceControl" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Name" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Event" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Arguments" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Wait" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false }
						   }},
					   new object[]{ "ServiceInstall" ,false ,new object[]{
						  new object[]{"ServiceInstall" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Name" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"DisplayName" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"ServiceType" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"StartType" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"ErrorControl" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"LoadOrderGroup" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Dependencies" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"StartName" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Password" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Arguments" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , true ,512 ,false ,true ,false }
						   }},
					   new object[]{ "Shortcut" ,false ,new object[]{
						  new object[]{"Shortcut" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Directory_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Name" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Target" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Arguments" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Hotkey" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Icon_" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"IconIndex" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"ShowCmd" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"WkDir" , "System.String" , true ,512 ,true ,true ,false }
						   }},
					   new object[]{ "Signature" ,false ,new object[]{
						  new object[]{"Signature" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"FileName" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"MinVersion" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"MaxVersion" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"MinSize" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"MaxSize" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"MinDate" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"MaxDate" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Languages" , "System.String" , true ,512 ,true ,true ,false }
						   }},
					   new object[]{ "TextStyle" ,false ,new object[]{
						  new object[]{"TextStyle" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"FaceName" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Size" , "System.Int32" , false ,-1 ,true ,true ,false ,},
						  new object[]{"Color" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"StyleBits" , "System.Int32" , true ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "TypeLib" ,false ,new object[]{
						  new object[]{"LibID" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Language" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Component_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Version" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Description" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Directory_" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Feature_" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Cost" , "System.Int32" , true ,-1 ,true ,true ,false }
						   }},
					   new object[]{ "UIText" ,false ,new object[]{
						  new object[]{"Key" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Text" , "System.String" , true ,512 ,true ,true ,false }
						   }},
					   new object[]{ "Upgrade" ,false ,new object[]{
						  new object[]{"UpgradeCode" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"VersionMin" , "System.String" , true ,512 ,true ,true ,true ,},
						  new object[]{"VersionMax" , "System.String" , true ,512 ,true ,true ,true ,},
						  new object[]{"Language" , "System.String" , true ,512 ,true ,true ,true ,},
						  new object[]{"Attributes" , "System.Int32" , false ,-1 ,true ,true ,true ,},
						  new object[]{"Remove" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"ActionProperty" , "System.String" , false ,512 ,true ,true ,false }
						   }},
					   new object[]{ "Verb" ,false ,new object[]{
						  new object[]{"Extension_" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Verb" , "System.String" , false ,512 ,true ,true ,true ,},
						  new object[]{"Sequence" , "System.Int32" , true ,-1 ,true ,true ,false ,},
						  new object[]{"Command" , "System.String" , true ,512 ,true ,true ,false ,},
						  new object[]{"Argument" , "System.String" , true ,512 ,true ,true ,false }
						   }},
					   new object[]{ "Property" ,true ,new object[]{
						  new object[]{"Property" , "System.String" , false ,512 ,true ,true ,false ,},
						  new object[]{"Value" , "System.String" , false ,-1 ,true ,true ,false }
						   }},
				   };
		}
	}
}
