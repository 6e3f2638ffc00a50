// Stand-in for the DSOFramer ActiveX document frame (AxDSOFramer): a plain control that hosts no document (not the vendor's code).
using System.ComponentModel;
using System.Windows.Forms;

namespace AxDSOFramer
{
    /// <summary>
    /// Frame for an embedded Office document. The stand-in keeps the ActiveX state it is given
    /// and shows an empty area.
    /// </summary>
    public class AxFramerControl : Control, ISupportInitialize
    {
        private AxHost.State ocxState;

        public AxHost.State OcxState
        {
            get { return ocxState; }
            set { ocxState = value; }
        }

        public void BeginInit()
        {
            this.SuspendLayout();
        }

        public void EndInit()
        {
            this.ResumeLayout();
        }
    }
}
