/*
 * Holds the column values of one duplicatefile row as properties over private backing fields, and
 * each setter records the change by calling SetProp with the property's own name.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Duplicatefile Entity.
   /// </summary>
   public partial class msi_duplicatefile : Entity<msi_duplicatefile>
   {
     
      #region Properties
      
      /// <summary>
      /// Exposes duplicatefile_id as the generic key. Its setter goes through duplicatefile_id, so
      /// SetProp records the change under "duplicatefile_id" and never under "key_id".
      /// </summary>
      public override Int32 key_id
      {
        get { return this.duplicatefile_id; }
        set { this.duplicatefile_id = value; }
      }
        
      /// <summary>
      /// Each [SqlField] setter stores the value and then calls SetProp with the exact property
      /// name as a string, so renaming a property means changing that string as well.
      /// </summary>
      [SqlField]
      public Int32 duplicatefile_id
      {
        get {return this.m_duplicatefile_id;}
        set {this.m_duplicatefile_id = value; SetProp("duplicatefile_id");}
      }
      
      
      [SqlField]
      public Int32 application_id
      {
        get {return this.m_application_id;}
        set {this.m_application_id = value; SetProp("application_id");}
      }
      
      
      [SqlField]
      public String filekey
      {
        get {return this.m_filekey;}
        set {this.m_filekey = value; SetProp("filekey");}
      }
      
      
      [SqlField]
      public String component_
      {
        get {return this.m_component_;}
        set {this.m_component_ = value; SetProp("component_");}
      }
      
      
      [SqlField]
      public String file_
      {
        get {return this.m_file_;}
        set {this.m_file_ = value; SetProp("file_");}
      }
      
      
      [SqlField]
      public String destname
      {
        get {return this.m_destname;}
        set {this.m_destname = value; SetProp("destname");}
      }
      
      
      [SqlField]
      public String destfolder
      {
        get {return this.m_destfolder;}
        set {this.m_destfolder = value; SetProp("destfolder");}
      }
      

      #endregion      
      
      #region Members
      
       /// <summary>
       /// Unmarshal in the SQL Methods part of this class writes these fields by reference,
       /// skipping SetProp. The string fields start as null until a row or a setter fills them.
       /// </summary>
       Int32      m_duplicatefile_id;
       Int32      m_application_id;
       String      m_filekey;
       String      m_component_;
       String      m_file_;
       String      m_destname;
       String      m_destfolder;
      #endregion
   }
}
