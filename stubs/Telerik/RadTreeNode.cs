// Replacement for Telerik's tree node (part of the RadTreeView replacement), over the WinForms
// TreeNode.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A node of a RadTreeView, with its text, child nodes and selection.
    /// </summary>
    public class RadTreeNode : TreeNode
    {
        private RadTreeNodeCollection m_Nodes;

        public RadTreeNode()
            : this(string.Empty)
        {
        }

        public RadTreeNode(string text)
            : base(text)
        {
            m_Nodes = new RadTreeNodeCollection(base.Nodes);
        }

        /// <summary>
        /// Gets the node's child nodes.
        /// </summary>
        public new RadTreeNodeCollection Nodes
        {
            get { return m_Nodes; }
        }

        /// <summary>
        /// Gets or sets whether the node is the tree's selected node.
        /// </summary>
        public bool Selected
        {
            get { return this.TreeView != null && this.TreeView.SelectedNode == this; }
            set
            {
                if (this.TreeView == null)
                {
                    return;
                }
                if (value)
                {
                    this.TreeView.SelectedNode = this;
                }
                else if (this.TreeView.SelectedNode == this)
                {
                    this.TreeView.SelectedNode = null;
                }
            }
        }
    }
}
