using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// holds all properties of a playback viewer page
    /// </summary>
    [Serializable()]
    public class PagePlaybackViewerProperties : PageProperties
    {

        #region constructors
        /// <summary>
        /// creates an instance of PagePlaybackViewerProperties with default values
        /// (this constructor is neccesary for deserialization)
        /// </summary>
        protected PagePlaybackViewerProperties()
            : base()
        {
            //do nothing
        }

        /// <summary>
        /// creates an instance of PagePlaybackViewerProperties
        /// </summary>
        /// <param name="name">Name of page</param>
        /// <param name="size">Size of page</param>
        /// <param name="uniqueID">Unique ID of page</param>
        /// <param name="templateLabel">Template Label to use</param>
        /// <param name="templateButton">Template Button to use</param>
        public PagePlaybackViewerProperties(string name, Size size, ushort uniqueID, ControlTemplateLabel templateLabel, ControlTemplateButton templateButton)
            : base(name, size, uniqueID)
        {
            //create and add particular control positions/sizes
            ControlPropertiesLabel lblPlaylists = new ControlPropertiesLabel(5, 5, 20, 20, templateLabel);
            lblPlaylists.Text = "Playlists";
            lblPlaylists.Name = "lblPlaylists";
            lblPlaylists.LockPositionAndSize = true;
            Controls.Add(lblPlaylists);

            // Play sits just right of the playlist combo: the combo ends at width/2 - 90, the
            // button starts at width/2 - 80.
            ControlPropertiesButton jbBtnPlay = new ControlPropertiesButton(80, 30, size.Width / 2 - 80, 50, templateButton);
            jbBtnPlay.ButtonType = ButtonType.JbPlay;
            jbBtnPlay.Name = "jbBtnPlay";
            jbBtnPlay.Text = "Play";
            jbBtnPlay.LockPositionAndSize = true;
            Controls.Add(jbBtnPlay);

            // For an 800 px wide page the combo is 290 px wide at (20,50).
            ControlPropertiesDesignbed bedAvailablePlaylists = new ControlPropertiesDesignbed(size.Width / 2 - 110, 30, 20, 50);
            bedAvailablePlaylists.BedType = BedType.ComboAvailablePlaylists;
            bedAvailablePlaylists.Name = "bedAvailablePlaylists";
            bedAvailablePlaylists.LockPositionAndSize = true;
            Controls.Add(bedAvailablePlaylists);

            // Fills the left half below the combo; for an 800x600 page it is 380x210 at (20,90).
            ControlPropertiesDesignbed bedSelectedPlaylist = new ControlPropertiesDesignbed(size.Width / 2 - 20, size.Height / 2 - 90, 20, 90);
            bedSelectedPlaylist.BedType = BedType.ListSelectedPlaylist_Viewer;
            bedSelectedPlaylist.Name = "bedSelectedPlaylist";
            bedSelectedPlaylist.LockPositionAndSize = true;
            Controls.Add(bedSelectedPlaylist);
        }
        #endregion

        #region custom deserialization constructor
        /// <summary>
        /// needed for deserialization to read the file from the PC
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        protected PagePlaybackViewerProperties(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }
        #endregion

        #region overridden methods
        /// <summary>
        /// makes a deep copy of this page object
        /// </summary>
        /// <returns>the deep copy</returns>
        public override object Clone()
        {
            // Controls come only from clones; the protected constructor creates none.
            PagePlaybackViewerProperties copy = new PagePlaybackViewerProperties();
            copy.name = name;
            copy.controls = new List<ControlProperties>();
            if (controls.Count > 0)
            {
                foreach (ControlProperties entry in controls)
                    copy.controls.Add((ControlProperties)entry.Clone());
            }
            copy.remoteIndex = remoteIndex;
            copy.password = password;
            // Throws if the page template is null.
            copy.template = (PageTemplate)template.Clone();
            copy.size = size;
            return copy;
        }
        #endregion
        
    }
}
