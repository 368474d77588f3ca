/*
 * Holds one error row as properties over private fields, and each setter calls SetProp with its
 * own name.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Error Entity.
   /// </summary>
   public partial class msi_error : Entity<msi_error>
   {
     
      #region Properties
      
      /// <summary>
      /// Maps the generic key to error_id, so a write through key_id is recorded as "error_id".
      /// </summary>
      public override Int32 key_id
      {
        get { return this.error_id; }
        set { this.error_id = value; }
      }
        
      [SqlField]
      public Int32 error_id
      {
        get {return this.m_error_id;}
        set {this.m_error_id = value; SetProp("error_id");}
      }
      
      
      [SqlField]
      public Int32 application_id
      {
        get {return this.m_application_id;}
        set {this.m_application_id = value; SetProp("application_id");}
      }
      
      
      /// <summary>
      /// Nullable, so a row with no error code keeps null here instead of 0.
      /// </summary>
      [SqlField]
      public Nullable<Int32> error
      {
        get {return this.m_error;}
        set {this.m_error = value; SetProp("error");}
      }
      
      
      [SqlField]
      public String message
      {
        get {return this.m_message;}
        set {this.m_message = value; SetProp("message");}
      }
      

      #endregion      
      
      #region Members
      
       Int32      m_error_id;
       Int32      m_application_id;
       /// <summary>
       /// The explicit null matches the default for Nullable&lt;Int32&gt;. Unmarshal writes these
       /// fields directly, skipping SetProp.
       /// </summary>
       Nullable<Int32> m_error = null ;
       String      m_message;
      #endregion
   }
}
