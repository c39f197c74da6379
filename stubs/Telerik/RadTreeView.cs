// Replacement for Telerik's RadTreeView (Telerik.WinControls, a commercial control library that no
// registry serves), built on the WinForms TreeView with the members the program calls.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A tree of RadTreeNodes.
    /// </summary>
    public class RadTreeView : TreeView
    {
        private RadTreeNodeCollection m_Nodes;

        public RadTreeView()
        {
            m_Nodes = new RadTreeNodeCollection(base.Nodes);
        }

        /// <summary>
        /// Gets the tree's top-level nodes.
        /// </summary>
        public new RadTreeNodeCollection Nodes
        {
            get { return m_Nodes; }
        }
    }
}
