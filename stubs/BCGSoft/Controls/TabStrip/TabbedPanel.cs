// Stand-in for the BCGSoft control library: the panel a tab shows, built on the WinForms TabPage
// (not the vendor's code).
using System.Windows.Forms;

namespace BCGSoft.Controls.TabStrip
{
	public class TabbedPanel : TabPage
	{
		public TabbedPanel()
		{
			UseVisualStyleBackColor = false;
		}
	}
}
