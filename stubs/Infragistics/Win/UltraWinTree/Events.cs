// Stand-in for Infragistics.Win.UltraWinTree (NetAdvantage WinForms), written from LanroNia's
// callers: the tree's event handlers and their arguments.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

    public delegate void BeforeCheckEventHandler(object sender, BeforeCheckEventArgs e);

    public delegate void ColumnSetGeneratedEventHandler(object sender, ColumnSetGeneratedEventArgs e);

    public delegate void InitializeDataNodeEventHandler(object sender, InitializeDataNodeEventArgs e);

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public delegate void BeforeCellEnterEditModeEventHandler(object sender, BeforeCellEnterEditModeEventArgs e);

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; private set; }
    }

    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; private set; }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class BeforeCheckEventArgs : CancelableNodeEventArgs
    {
        public BeforeCheckEventArgs(UltraTreeNode node, CheckState currentValue)
            : base(node)
        {
            CurrentValue = currentValue;
        }

        public CheckState CurrentValue { get; private set; }
    }

    public class ColumnSetGeneratedEventArgs : EventArgs
    {
        public ColumnSetGeneratedEventArgs(UltraTreeColumnSet columnSet)
        {
            ColumnSet = columnSet;
        }

        public UltraTreeColumnSet ColumnSet { get; private set; }
    }

    public class InitializeDataNodeEventArgs : EventArgs
    {
        public InitializeDataNodeEventArgs(UltraTreeNode node)
        {
            Node = node;
        }

        public UltraTreeNode Node { get; private set; }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(UltraTreeNode node, UltraTreeNodeCell cell, object currentValue)
        {
            Node = node;
            Cell = cell;
            CurrentValue = currentValue;
        }

        public UltraTreeNode Node { get; private set; }

        public UltraTreeNodeCell Cell { get; private set; }

        public object CurrentValue { get; private set; }
    }

    public class BeforeCellEnterEditModeEventArgs : CancelEventArgs
    {
        public BeforeCellEnterEditModeEventArgs(UltraTreeNodeCell cell)
        {
            Cell = cell;
        }

        public UltraTreeNodeCell Cell { get; private set; }
    }
}
