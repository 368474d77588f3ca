/*
 * Drives the create-attribute wizard and creates its picklist. AttributeCreateController builds
 * one shared AttributeData, gives that same instance to a ConfigurationDoer, and queues the basics
 * and display pages. The pages fill that data as the user moves through them, and pressing Next on
 * the display page raises the host's finished event. ConfigurationDoer.Run then either creates a
 * new list, adds its items and links it to the attribute, or links an existing list, depending on
 * two flags in the data.
 */
using System;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Interfaces;

namespace BriveTor.ASM.Settings.Application_Attributes
{
    using System.Collections.Generic;
    using System.Linq;
    using Facades;
    using Pages;

    public class AttributeCreateController: WizardControllerBase
    {
        public AttributeData Data
        {
            get { return _data as AttributeData; }
        }

        /// <summary>
        /// Initialise runs here, so Data is ready as soon as the constructor returns.
        /// </summary>
        public AttributeCreateController(IWizardHostBase host) : base(host, WebServiceFactory.WebServicesBaseUrl)
        {
            _wizardHost = host;

            Initialise();
        }

        public override void Initialise()
        {
            
            // Each call creates a fresh data object. The doer below must be built after this line
            // so that both refer to the same instance.
            _data = new AttributeData();
            this.Data.Attribute = new SingleAttribute();
            this.Data.SelectedExistingList = new AttributeList();
            this.Data.FetchedLists = new List<AttributeList>();
            this.Data.itemsInList = new List<AttributeListValue>();
            
            this.Data.Attribute.AttributeID = 0;
            this.Data.Attribute.IsSystem = false;
            this.Data.Attribute.Locked = false;

            _dataDoer = new ConfigurationDoer((AttributeData) _data);

            AddDefaultPages();

            base.Initialise();

            
        }

        public void AddDefaultPages()
        {
            List<WizardPageBase> newPages = new List<WizardPageBase>
                {
                    new AttributeCreateBasics()
                    , new AttributeCreateDisplay()
                };

            // Basics comes first, then display. The basics page replaces what follows it when the
            // data type changes, inserting a list page for LIST.
            base.SetSubsequentPages(newPages);
        }

        public override void OnNext()
        {
            // The display page is the last step, so Next there finishes the wizard; the event is
            // raised before the base step runs.
            if (GetCurrentPage() is AttributeCreateDisplay)
                _wizardHost.RaiseOnFinished();

            base.OnNext();
        }
    }

    public class ConfigurationDoer : IDataDoer
    {
        private AttributeData _data = new AttributeData();

        public ConfigurationDoer(AttributeData data)
        {
            _data = data;
            
        }

        void CreateListForListAttribute(SingleAttribute attribute)
        {
            if (_data.CreateNewListToBeCreated)
            {
                ApplicationFacade.CreateAttributeList(_data.NewAttributeList.Name, _data.NewAttributeList.Description);
                var allLists = ApplicationFacade.GetAttributeLists();
                // The new list's id is found by exact name match among all lists; SingleOrDefault
                // throws if more than one list has that name.
                int _listID = allLists.SingleOrDefault(list => list.Name == _data.NewAttributeList.Name).PicklistID;
                
                if (_listID == 0)
                    throw new Exception("Unable to fetch newly created list id");

                List<AttributeListValue> itemsInList = _data.itemsInList;
                // Each item is stamped with the new list's id and then sent to the service with
                // that id and its value.
                for (int count = 0; count < itemsInList.Count; count++)
                {
                    itemsInList[count].PickvalueID = _listID;
                    ApplicationFacade.AddAttributeListItem(itemsInList[count].PickvalueID, itemsInList[count].Value);
                }

                attribute.PickListId = _listID;

            }
            else if (_data.UseExistingList)
            {
                // Reached only when no new list is to be created. If both flags are false, nothing
                // here changes the attribute.
                attribute.PickListId = _data.SelectedExistingList.PicklistID;
                ApplicationFacade.AssignAttributePickList(_data.SelectedExistingList.PicklistID, attribute.UniqueIdentifier);
            }
        }
        
        #region IDataDoer
        
        public string Message { get; set; }
        public string MessageDetails { get; set; }
        public STATE State { get; set; }
        public int NumberOfTasks { get; private set; }

        public bool ValidateData()
        {
            // No checks are made; this reports success for every call.
            return true;
        }

        public bool PreRun()
        {
            throw new NotSupportedException();
        }

        public void Run()
        {
            
            CreateListForListAttribute(_data.Attribute);
            
        }

        #endregion
    }

    /// <summary>
    /// Shared state that the wizard pages write into and the doer reads. The two list flags choose
    /// which branch of CreateListForListAttribute runs.
    /// </summary>
    public class AttributeData
    {
        public string Text { get; set; }
        public SingleAttribute Attribute { get; set; }
        public AttributeList SelectedExistingList { get; set; }

        public AttributeList NewAttributeList { get; set; }
        public List<AttributeListValue> itemsInList { get; set; }
        public List<AttributeList> FetchedLists { get; set; }
        public bool CreateNewListToBeCreated { get; set; }
        public bool UseExistingList { get; set; }
        
        public List<string> ExistingUniqueIdentifiers { get; set; }
        public List<string> ExistingAttributeNames { get; set; }

    }

}
