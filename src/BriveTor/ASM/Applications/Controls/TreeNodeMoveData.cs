/*
 * Records a TreeView and its selected node at construction so a later move can use them; the node
 * array always has exactly one element.
 */
using System;
using System.Windows.Forms;

namespace BriveTor.ASM.Applications.Controls
{
    public class TreeNodeMoveData
    {
        private readonly TreeView m_source;
        private readonly TreeNode[] m_nodes;

        public TreeNodeMoveData( TreeView source )
        {
            if (source == null )
            {
                throw new ArgumentNullException( "source" );
            }

            m_source = source;
            m_nodes = GetNodesFromSource();
        }

        public TreeView Source { get { return m_source; } }

        public TreeNode[] Nodes { get { return m_nodes; } }

        private TreeNode[] GetNodesFromSource()
        {
            // When nothing is selected, the single element is null.
            return new TreeNode[] { Source.SelectedNode};
        }
    }
}
