// Tree list helpers: nodes, at any depth, by check state.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Brarovo.UI.Common.Controls.Filter;

namespace Brarovo.UI.Common.Controls.Tree
{
    public static class TreeListExtensions
    {
        public static List<TreeListNode> GetNodesByCheckState(this TreeList tree, CheckState state)
        {
            // GetAllRecursively lists each node before its children, in depth-first order; the
            // match is on exact state, so indeterminate nodes are not returned when Checked is
            // asked for.
            return tree.Nodes.GetAllRecursively(node => node.Nodes).Where(node => node.CheckState == state).ToList();
        }
    }
}
