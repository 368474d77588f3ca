/*
 * Holds one environment row as properties over private fields, and every setter reports the change
 * through SetProp with the property's name.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Environment Entity.
   /// </summary>
   public partial class msi_environment : Entity<msi_environment>
   {
     
      #region Properties
      
      /// <summary>
      /// Aliases environment_id as the generic key, so a write through key_id reaches SetProp as
      /// "environment_id".
      /// </summary>
      public override Int32 key_id
      {
        get { return this.environment_id; }
        set { this.environment_id = value; }
      }
        
      [SqlField]
      public Int32 environment_id
      {
        get {return this.m_environment_id;}
        set {this.m_environment_id = value; SetProp("environment_id");}
      }
      
      
      [SqlField]
      public Int32 application_id
      {
        get {return this.m_application_id;}
        set {this.m_application_id = value; SetProp("application_id");}
      }
      
      
      /// <summary>
      /// The string passed to SetProp must stay identical to the property name, which is the same
      /// pattern every setter in this class follows.
      /// </summary>
      [SqlField]
      public String environment
      {
        get {return this.m_environment;}
        set {this.m_environment = value; SetProp("environment");}
      }
      
      
      [SqlField]
      public String name
      {
        get {return this.m_name;}
        set {this.m_name = value; SetProp("name");}
      }
      
      
      [SqlField]
      public String value
      {
        get {return this.m_value;}
        set {this.m_value = value; SetProp("value");}
      }
      
      
      [SqlField]
      public String component_
      {
        get {return this.m_component_;}
        set {this.m_component_ = value; SetProp("component_");}
      }
      

      #endregion      
      
      #region Members
      
       /// <summary>
       /// Unmarshal writes these fields by reference without calling SetProp. The string fields
       /// stay null until something sets them.
       /// </summary>
       Int32      m_environment_id;
       Int32      m_application_id;
       String      m_environment;
       String      m_name;
       String      m_value;
       String      m_component_;
      #endregion
   }
}
