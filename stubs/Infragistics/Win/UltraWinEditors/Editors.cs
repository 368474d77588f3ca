// Stand-in for Infragistics.Win.UltraWinEditors (NetAdvantage WinForms), written from LanroNia's
// callers: the text, combo, check and picture editors on their WinForms kin, and the control
// container editor that lends a control to a grid column.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public enum EnterEditModeMouseBehavior { Standard, EnterEditModeAndClick }

    /// <summary>An editor that shows and edits a grid cell with a control of the application's.</summary>
    public class UltraControlContainerEditor : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public UltraControlContainerEditor() { }

        public UltraControlContainerEditor(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public Control ContainingControl { get; set; }

        public Control RenderingControl { get; set; }

        public string RenderingControlPropertyName { get; set; }

        public Control EditingControl { get; set; }

        public string EditingControlPropertyName { get; set; }

        public EnterEditModeMouseBehavior EnterEditModeMouseBehavior { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A button beside an editor's text.</summary>
    public class EditorButton
    {
        public EditorButton() { }

        public EditorButton(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public string Text { get; set; }

        public Appearance Appearance
        {
            get { return lazyAppearance ?? (lazyAppearance = new Appearance()); }
            set { lazyAppearance = value; }
        }
        private Appearance lazyAppearance;

        public object Tag { get; set; }
    }

    public class DropDownEditorButton : EditorButton
    {
        public DropDownEditorButton() { }

        public DropDownEditorButton(string key)
            : base(key)
        {
        }

        public Control Control { get; set; }
    }

    public class EditorButtonsCollection : List<EditorButton>
    {
    }

    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        private Appearance appearance = new Appearance();
        private readonly EditorButtonsCollection buttonsRight = new EditorButtonsCollection();

        public void BeginInit() { }

        public void EndInit() { }

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); }
        }

        public EditorButtonsCollection ButtonsRight
        {
            get { return buttonsRight; }
        }

        /// <summary>True while the text is being changed from code, not typed.</summary>
        public bool IsUpdating { get; private set; }

        public object Value
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                IsUpdating = true;
                try
                {
                    base.Text = value;
                }
                finally
                {
                    IsUpdating = false;
                }
            }
        }

        public DefaultableBoolean UseOsThemes { get; set; }

        public bool AlwaysInEditMode { get; set; }

        public UIElement UIElement
        {
            get { return new UIElement(null, this) { Control = this, Rect = ClientRectangle }; }
        }
    }

    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();
        private Appearance appearance = new Appearance();
        private DropDownStyle dropDownStyle = Infragistics.Win.DropDownStyle.DropDown;

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>The items: value list items whose texts the combo shows.</summary>
        public new ComboItems Items
        {
            get { return new ComboItems(this); }
        }

        public new ValueListItem SelectedItem
        {
            get { return base.SelectedItem as ValueListItem; }
            set { base.SelectedItem = value; }
        }

        public object Value
        {
            get { return SelectedItem == null ? null : SelectedItem.DataValue; }
            set { SelectedItem = items.FirstOrDefault(i => Equals(i.DataValue, value)); }
        }

        public new DropDownStyle DropDownStyle
        {
            get { return dropDownStyle; }
            set
            {
                dropDownStyle = value;
                base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        public ValueListSortStyle SortStyle
        {
            get { return sortStyle; }
            set { sortStyle = value; Sorted = value != ValueListSortStyle.None; }
        }
        private ValueListSortStyle sortStyle;

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); }
        }

        public DefaultableBoolean UseOsThemes { get; set; }

        public ValueListDisplayStyle ValueListDisplayStyle { get; set; }

        public bool AutoComplete { get; set; }

        public bool AlwaysInEditMode { get; set; }

        public DropDownListAlignment DropDownListAlignment { get; set; }

        /// <summary>Removes the items and the text.</summary>
        public void Clear()
        {
            Items.Clear();
            Text = string.Empty;
        }

        public event EventHandler SelectionChanged;

        public UIElement UIElement
        {
            get { return new UIElement(null, this) { Control = this, Rect = ClientRectangle }; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectionChanged != null) SelectionChanged(this, e);
        }

        /// <summary>The combo's items, kept as value list items and shown by their text.</summary>
        public class ComboItems : IEnumerable<ValueListItem>
        {
            private readonly UltraComboEditor combo;

            internal ComboItems(UltraComboEditor combo)
            {
                this.combo = combo;
            }

            public int Count
            {
                get { return combo.items.Count; }
            }

            public ValueListItem this[int index]
            {
                get { return combo.items[index]; }
            }

            public ValueListItem Add(object dataValue, string displayText)
            {
                return Add(new ValueListItem(dataValue, displayText));
            }

            public ValueListItem Add(object dataValue)
            {
                return Add(new ValueListItem(dataValue));
            }

            public ValueListItem Add(ValueListItem item)
            {
                combo.items.Add(item);
                ((ComboBox)combo).Items.Add(item);
                return item;
            }

            public void AddRange(ValueListItem[] newItems)
            {
                foreach (ValueListItem item in newItems) Add(item);
            }

            public void Remove(ValueListItem item)
            {
                combo.items.Remove(item);
                ((ComboBox)combo).Items.Remove(item);
            }

            public void RemoveAt(int index)
            {
                Remove(combo.items[index]);
            }

            public void Clear()
            {
                combo.items.Clear();
                ((ComboBox)combo).Items.Clear();
            }

            public bool Contains(ValueListItem item)
            {
                return combo.items.Contains(item);
            }

            public int IndexOf(ValueListItem item)
            {
                return combo.items.IndexOf(item);
            }

            public IEnumerator<ValueListItem> GetEnumerator()
            {
                return combo.items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }

    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        private Appearance appearance = new Appearance();

        public void BeginInit() { }

        public void EndInit() { }

        public new Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); }
        }

        public DefaultableBoolean UseOsThemes { get; set; }

    }

    public class UltraPictureBox : PictureBox
    {
        private Appearance appearance = new Appearance();
        private ScaleImage scaleImage;

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); }
        }

        public new object Image
        {
            get { return base.Image; }
            set { base.Image = value as Image; }
        }

        public Color BorderShadowColor { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }

        public DefaultableBoolean UseFlatMode { get; set; }

        public ScaleImage ScaleImage
        {
            get { return scaleImage; }
            set
            {
                scaleImage = value;
                SizeMode = value == ScaleImage.Never ? PictureBoxSizeMode.CenterImage : PictureBoxSizeMode.Zoom;
            }
        }

        public new bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; if (value) SizeMode = PictureBoxSizeMode.AutoSize; }
        }
    }
}
