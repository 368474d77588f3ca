/*
 * Holds one eventmapping row as properties over private fields, and each setter calls SetProp with
 * the property's name.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Eventmapping Entity.
   /// </summary>
   public partial class msi_eventmapping : Entity<msi_eventmapping>
   {
     
      #region Properties
      
      /// <summary>
      /// Maps the generic key onto eventmapping_id, so writes through it are recorded under
      /// "eventmapping_id".
      /// </summary>
      public override Int32 key_id
      {
        get { return this.eventmapping_id; }
        set { this.eventmapping_id = value; }
      }
        
      [SqlField]
      public Int32 eventmapping_id
      {
        get {return this.m_eventmapping_id;}
        set {this.m_eventmapping_id = value; SetProp("eventmapping_id");}
      }
      
      
      [SqlField]
      public Int32 application_id
      {
        get {return this.m_application_id;}
        set {this.m_application_id = value; SetProp("application_id");}
      }
      
      
      [SqlField]
      public String dialog_
      {
        get {return this.m_dialog_;}
        set {this.m_dialog_ = value; SetProp("dialog_");}
      }
      
      
      [SqlField]
      public String control_
      {
        get {return this.m_control_;}
        set {this.m_control_ = value; SetProp("control_");}
      }
      
      
      /// <summary>
      /// The property is eevent but its backing field is m_event, and SetProp receives "eevent".
      /// </summary>
      [SqlField]
      public String eevent
      {
        get {return this.m_event;}
        set {this.m_event = value; SetProp("eevent");}
      }
      
      
      [SqlField]
      public String attribute
      {
        get {return this.m_attribute;}
        set {this.m_attribute = value; SetProp("attribute");}
      }
      

      #endregion      
      
      #region Members
      
       /// <summary>
       /// Unmarshal fills these fields by reference, bypassing SetProp. The string fields start as
       /// null.
       /// </summary>
       Int32      m_eventmapping_id;
       Int32      m_application_id;
       String      m_dialog_;
       String      m_control_;
       String      m_event;
       String      m_attribute;
      #endregion
   }
}
