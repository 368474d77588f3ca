// Stand-in for Infragistics.Win.UltraWinGrid (NetAdvantage WinForms), written from LanroNia's
// callers: the settings a grid, band, column or header is given.
namespace Infragistics.Win.UltraWinGrid
{
    public enum ScrollStyle { Default, Immediate, Deferred }

    public enum ScrollBounds { Default, ScrollToLastItem, ScrollToFill }

    public enum Scrollbars { Default, None, Horizontal, Vertical, Both, Automatic }

    public enum ViewStyle { Default, SingleBand, MultiBand }

    public enum ViewStyleBand { Default, Vertical, Horizontal, OutlookGroupBy, Card }

    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }

    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText }

    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }

    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }

    public enum RowSelectorHeaderStyle { Default, None, ExtendFirstColumn, SeparateElement, ColumnChooserButton, ColumnChooserButtonFixedSize }

    public enum RowSelectorNumberStyle { Default, None, RowIndex, VisibleIndex, ListIndex, VisibleRowNumber, SequentialNumber }

    public enum RowSizing { Default, Fixed, Free, Sychronized, AutoFixed, AutoFree }

    public enum AllowAddNew { Default, No, Yes, TemplateOnTop, TemplateOnBottom, FixedAddRowOnTop, FixedAddRowOnBottom }

    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }

    public enum AllowColSizing { Default, None, Free, Synchronized }

    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }

    public enum ColumnStyle { Default, Edit, EditButton, CheckBox, DropDown, DropDownList, DropDownValidate, Button, DropDownCalendar, Date, DateTime, Image, URL, FormattedText, TriStateCheckBox }

    public enum SortIndicator { None, Ascending, Descending, Disabled, Default }

    public enum FilterUIType { Default, HeaderIcons, FilterRow }

    public enum FilterOperandStyle { Default, None, Edit, Combo, DropDownList, UseColumnEditor, DisplayText, DateTime }

    public enum FilterClearButtonLocation { Default, Row, Cell, RowAndCell, Hidden }

    public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, Match, NotLike, DoesNotMatch, StartsWith, DoesNotStartWith, EndsWith, DoesNotEndWith, Contains, DoesNotContain, Custom }

    public enum FilterLogicalOperator { And, Or }

    public enum HeaderCheckBoxVisibility { Default, Never, WhenUsingCheckEditor, Always, AlwaysVisible = Always }

    public enum HeaderCheckBoxAlignment { Default, Left, Right, Center, Top, Bottom }

    public enum HeaderCheckBoxSynchronization { Default, None, Band, RowsCollection }

    public enum HeaderPlacement { Default, RepeatOnBreak, FixedOnTop, OncePerRowIsland, OncePerGroupedRowIsland }

    public enum FixedHeaderIndicator { Default, Button, None, InSwapDropDown }

    public enum RowConnectorStyle { Default, None, Dotted, Dashed, Solid, Inset, Raised }

    public enum RowLayoutStyle { None, ColumnLayout, GroupLayout }

    public enum LabelPosition { Default, None, Top, Bottom, Left, Right, LabelOnly }

    public enum PosChanged { Moved, Sized, Swapped, HiddenStateChanged }

    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnDisplay, CheckOnExpand }

    public enum ChildRow { First, Last }

    public enum UltraGridAction { NextRow, PrevRow, NextCell, PrevCell, EnterEditMode, ExitEditMode, ExitEditModeAndAcceptChanges, ToggleCheckbox, ToggleCheckSelectedRow, ActivateCell, FirstRowInGrid, LastRowInGrid, CommitRow, UndoCell }

    public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand }

    public enum AllowGroupBy { Default, Yes, No }

    public enum GridRowType { DataRow, GroupByRow }

    public enum FilterOperatorDefaultValue { Default, Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, Match, StartsWith, Contains }

    public enum GridEventIds { CellButtonClicked, CheckStateChanged, ClickCellButton, InitializeRow, InitializeLayout, CellChange, AfterCellUpdate, AfterSelectChange, ClickCell, DoubleClickRow }
}
