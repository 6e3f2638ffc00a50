using System;
using System.Drawing;

namespace priberel.Controls
{
    /// <summary>
    /// A media area that shows images set from devices, feeds or appointments.
    /// </summary>
    public interface IMedia
    {
        /// <summary>
        /// The shown image; the setter keeps its own copy, so the caller may dispose the one it
        /// passed.
        /// </summary>
        Image Image { get; set; }
        /// <summary>
        /// Drawn under the image, e.g. a fill in the control's back colour.
        /// </summary>
        Image Background { get; set; }
        bool EnableImageLoop { get; set; }
        DateTime LastImageCreationTime { get; set; }

        void UpdateImagesFromByteArray(byte[][] images, DateTime creationTime);
    }
}
