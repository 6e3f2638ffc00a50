using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// Serializable copy of a TreeNode (name, text, tag as text, image indexes and child nodes),
    /// so a tree can be written to XML and binary project files and rebuilt from them.
    /// </summary>
    [Serializable]
    public class MyTreeNode
    {
        public string Name = "";
        public string Text = "";
        public string Tag;
        public int ImageIndex = -1;
        public int SelectedImageIndex = -1;

        [XmlArrayItem(typeof(MyTreeNode))]
        public List<MyTreeNode> Nodes = new List<MyTreeNode>();

        public MyTreeNode()
        {
        }

        /// <summary>
        /// copies the node and all nodes below it
        /// </summary>
        public static MyTreeNode FromTreeNode(TreeNode node)
        {
            if (node == null)
                return null;
            MyTreeNode result = new MyTreeNode();
            result.Name = node.Name;
            result.Text = node.Text;
            result.Tag = node.Tag == null ? null : node.Tag.ToString();
            result.ImageIndex = node.ImageIndex;
            result.SelectedImageIndex = node.SelectedImageIndex;
            foreach (TreeNode child in node.Nodes)
                result.Nodes.Add(FromTreeNode(child));
            return result;
        }

        /// <summary>
        /// builds a new TreeNode tree with the same content
        /// </summary>
        public TreeNode AsTreeNode()
        {
            TreeNode node = new TreeNode(this.Text);
            node.Name = this.Name;
            node.Tag = this.Tag;
            node.ImageIndex = this.ImageIndex;
            node.SelectedImageIndex = this.SelectedImageIndex;
            if (this.Nodes != null)
            {
                foreach (MyTreeNode child in this.Nodes)
                {
                    if (child != null)
                        node.Nodes.Add(child.AsTreeNode());
                }
            }
            return node;
        }
    }
}
