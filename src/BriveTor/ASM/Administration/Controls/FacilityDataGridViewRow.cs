/*
 * Holds one facility as a grid row. The constructor writes the id, name, description and enabled
 * flag into cells at fixed column positions, and the properties read them back through Convert.
 * GetFacility builds a Facility object from the id, name and description.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;

namespace BriveTor.ASM.Administration.Controls
{
    internal class FacilityDataGridViewRow : DataGridViewRow
    {
        /// <summary>
        /// These positions assume the grid's first four columns hold id, name, description and
        /// enabled, in that order.
        /// </summary>
        private const int COLINDEX_ID = 0;
        private const int COLINDEX_NAME = 1;
        private const int COLINDEX_DESC = 2;
        private const int COLINDEX_ENABLED = 3;

        public int Id
        {
            get { return Convert.ToInt32(this.Cells[COLINDEX_ID].Value); }
        }

        public string Name
        {
            get { return Convert.ToString(this.Cells[COLINDEX_NAME].Value); }
        }

        public string Description
        {
            get { return Convert.ToString(this.Cells[COLINDEX_DESC].Value); }
        }

        public bool Enabled
        {
            get { return Convert.ToBoolean(this.Cells[COLINDEX_ENABLED].Value); }
        }

        public FacilityDataGridViewRow(DataGridView grid, int id, string name, string description, bool enabled)
        {
            // The cells have to be created from the grid's columns before the indexed assignments
            // below, because the row starts with no cells and indexing an empty collection would
            // throw.
            CreateCells(grid);
            this.Cells[COLINDEX_ID].Value = id;
            this.Cells[COLINDEX_NAME].Value = name;
            this.Cells[COLINDEX_DESC].Value = description;
            this.Cells[COLINDEX_ENABLED].Value = enabled;
        }

        public Facility GetFacility() 
        {
            Facility selectedFacility = new Facility();

            selectedFacility.Id = this.Id;
            selectedFacility.Name = this.Name;
            selectedFacility.Description = this.Description;

            return selectedFacility;
        }


    }
}
