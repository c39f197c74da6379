// Replacement for Telerik's tree node collection (part of the RadTreeView replacement), over the
// WinForms TreeNodeCollection.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The child nodes of a RadTreeView or of a RadTreeNode.
    /// </summary>
    public class RadTreeNodeCollection
    {
        private TreeNodeCollection m_Nodes;

        internal RadTreeNodeCollection(TreeNodeCollection nodes)
        {
            m_Nodes = nodes;
        }

        /// <summary>
        /// Gets the number of nodes.
        /// </summary>
        public int Count
        {
            get { return m_Nodes.Count; }
        }

        /// <summary>
        /// Gets the node at the index.
        /// </summary>
        public RadTreeNode this[int index]
        {
            get { return (RadTreeNode)m_Nodes[index]; }
        }

        /// <summary>
        /// Adds a node with the text given and returns it.
        /// </summary>
        public RadTreeNode Add(string text)
        {
            RadTreeNode node = new RadTreeNode(text);
            m_Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Adds the node given.
        /// </summary>
        public void Add(RadTreeNode node)
        {
            m_Nodes.Add(node);
        }
    }
}
