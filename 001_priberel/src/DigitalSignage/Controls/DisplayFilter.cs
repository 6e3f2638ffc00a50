/*
 * Lets the user pick which displays are selected, using a tree of groups and displays whose icons
 * act as checkboxes. Which displays are left out is kept in the shared set
 * Program.DSNotSelectedSlaves, keyed by the id parsed from each leaf node's Tag. Clicks and the
 * "all" checkbox add ids to that set or remove them. UpdateDisplayCheckBoxes then redraws every
 * icon from the set and raises FilterChangedEvent. The control can also be resized by dragging
 * near its bottom edge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using priberel.DigitalSignage.Database;

namespace priberel.DigitalSignage.Controls
{
  public partial class DisplayFilter : UserControl
  {
    /// <summary>
    /// Raised once the set has changed, so listeners can re-apply the filter.
    /// </summary>
    public delegate void FilterChanged();
    public event FilterChanged FilterChangedEvent;

    DSBackend db;
    /// <summary>
    /// True while a left-button drag on the bottom edge is resizing the control.
    /// </summary>
    Boolean moving = false;

    public DisplayFilter()
    {
      InitializeComponent();
      db = Program.DigitalSignageDBAdmin;
    }

    /// <summary>
    /// Rebuilds the tree from the backend's groups and syncs its icons with the current set.
    /// </summary>
    public void FillDisplayTreeView()
    {
      treeViewDisplays.Nodes.Clear();
      foreach (TreeNode n in db.SlaveGroupsAsTreeNodes)
      {
        treeViewDisplays.Nodes.Add(n);
      }
      UpdateDisplayCheckBoxes(treeViewDisplays.Nodes);
    }

    private void treeViewDisplays_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (e.Node.Nodes.Count > 0)
        {
          // Image index 0 means fully selected, so a click on a fully selected group clears it and
          // any other state selects all of it.
          if (e.Node.ImageIndex == 0) DeselectGroup(e.Node);
          else SelectGroup(e.Node);
          return;
        }
        if (e.Node.ImageIndex == 0) DeselectSlave(e.Node);
        else SelectSlave(e.Node);
      }
    }

    /// <summary>
    /// Leaf calls pass false, so the event is raised once, by the final redraw, instead of once per
    /// display.
    /// </summary>
    private void DeselectGroup(TreeNode node, Boolean refreshFilter = true)
    {
      foreach (TreeNode n in node.Nodes)
      {
        if (n.Nodes.Count == 0) DeselectSlave(n, false);
        else foreach (TreeNode m in n.Nodes)
          {
            if (m.Nodes.Count == 0) DeselectSlave(m, false);
            else DeselectGroup(m, false);
          }
      }
      UpdateDisplayCheckBoxes(treeViewDisplays.Nodes, refreshFilter);
    }

    private void SelectGroup(TreeNode node, Boolean refreshFilter = true)
    {
      foreach (TreeNode n in node.Nodes)
      {
        if (n.Nodes.Count == 0) SelectSlave(n, false);
        else foreach (TreeNode m in n.Nodes)
          {
            if (m.Nodes.Count == 0) SelectSlave(m, false);
            else SelectGroup(m, false);
          }
      }
      UpdateDisplayCheckBoxes(treeViewDisplays.Nodes, refreshFilter);
    }

    private void DeselectSlave(TreeNode node, Boolean refreshFilter = true)
    {
      // Each leaf's Tag must parse as a uint, or this throws.
      uint slaveId = UInt32.Parse(node.Tag.ToString());
      if (!Program.DSNotSelectedSlaves.Contains(slaveId))
      {
        Program.DSNotSelectedSlaves.Add(slaveId);
        UpdateDisplayCheckBoxes(treeViewDisplays.Nodes, refreshFilter);
      }
    }

    private void SelectSlave(TreeNode node, Boolean refreshFilter = true)
    {
      uint slaveId = UInt32.Parse(node.Tag.ToString());
      if (Program.DSNotSelectedSlaves.Contains(slaveId))
      {
        Program.DSNotSelectedSlaves.Remove(slaveId);
        UpdateDisplayCheckBoxes(treeViewDisplays.Nodes, refreshFilter);
      }
    }

    /// <summary>
    /// Leaves get 0 when selected and 2 when left out. The parent gets 0 if the indices sum to 0, 2
    /// if every child is 2, else 1. For example, children at 2, 2, 0 sum to 4, which is neither 0
    /// nor 6, so the parent gets 1.
    /// </summary>
    private void UpdateDisplayCheckBoxes(TreeNodeCollection nodes, Boolean refreshFilter = true)
    {
      int subTreeDeselected = 0;
      chkAll.Checked = (Program.DSNotSelectedSlaves.Count == 0);
      foreach (TreeNode node in nodes)
      {
        // The recursion sets this group's own index before it is added to the sum.
        if (node.Nodes != null && node.Nodes.Count > 0) UpdateDisplayCheckBoxes(node.Nodes, false);
        else
        {
          uint slaveId = UInt32.Parse(node.Tag.ToString());
          if (Program.DSNotSelectedSlaves.Contains(slaveId)) node.ImageIndex = node.SelectedImageIndex = 2;
          else node.ImageIndex = node.SelectedImageIndex = 0;
        }
        subTreeDeselected += node.ImageIndex;
      }
      if (nodes.Count > 0 && nodes[0].Parent != null)
      {
        int idx = 1;
        if (subTreeDeselected == 0) idx = 0;
        else if (subTreeDeselected == 2 * nodes.Count) idx = 2;
        nodes[0].Parent.ImageIndex = nodes[0].Parent.SelectedImageIndex = idx;
      }
      if (refreshFilter && FilterChangedEvent != null) FilterChangedEvent();
    }

    private void DisplayFilter_MouseMove(object sender, MouseEventArgs e)
    {
      // Starts or keeps a resize when the pointer is in the bottom 5 pixels, and sets the new
      // height to the pointer's Y position.
      if (moving || e.Y > (Size.Height - 5))
      {
        if (e.Button == MouseButtons.Left) moving = true;
        else moving = false;
        Cursor.Current = Cursors.SizeNS;
        if (e.Button == MouseButtons.Left)
        {
          Size = new System.Drawing.Size(Size.Width, e.Y);
        }
      }
      else
      {
        moving = false;
        Cursor.Current = Cursors.Default;
      }
    }

    private void chkAll_Click(object sender, EventArgs e)
    {
      // By the time Click is raised, Checked already holds the new state.
      if (chkAll.Checked == true)
      {
        foreach (TreeNode n in treeViewDisplays.Nodes)
        {
          // Each top-level node raises the event on its own.
          SelectGroup(n, true);
        }
      }
      else
      {
        foreach (TreeNode n in treeViewDisplays.Nodes)
        {
          DeselectGroup(n, true);
        }
      }
    }
  }
}
