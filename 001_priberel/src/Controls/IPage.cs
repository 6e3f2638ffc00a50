/*
 * Contract for a displayed page: it exposes its size, properties and contained controls, tracks
 * the focused control, takes forwarded mouse events, redraws a given rectangle and re-evaluates
 * its conditioned controls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SharedLibrary.Code.Properties;

namespace priberel.Controls
{
    public interface IPage
    {
        Size Size { get; }
        List<IxvaraControl> IxvaraControls { get; }
        PageProperties Properties { get; }
        IxvaraControl FocusedControl { get; set; }

        void Dispose();
        void Show();
        void BringToFront();
        void Refresh(Rectangle r);
        void UpdateConditionedControls();

        void OnMouseDown(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);

        void ShowPasswordInput(int pagejumpIndex, bool isRemoteIndex, string password, string pageTransition);
    }
}
