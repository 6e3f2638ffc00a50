/*
 * Builds the default layout of a playlist editor page: the public constructor adds three labels,
 * seven buttons and three design beds, each with LockPositionAndSize set to true. The upper group
 * uses fixed numbers, and the lower group is offset from size.Height / 2 and size.Width / 2. The
 * deserialization constructor only calls the base one, so this layout is not rebuilt on load.
 * Clone starts from the protected parameterless constructor and deep-copies the controls and the
 * template.
 */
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
    /// holds all properties of a playlist editor page
    /// </summary>
    [Serializable()]
    public class PagePlaylistEditorProperties : PageProperties
    {

        #region constructors
        /// <summary>
        /// creates an instance of PagePlaylistEditorProperties with default values
        /// (this constructor is neccesary for deserialization)
        /// </summary>
        protected PagePlaylistEditorProperties() : base(){}

        /// <summary>
        /// creates an instance of PagePlaylistEditorProperties
        /// </summary>
        /// <param name="name">Name of page</param>
        /// <param name="size">Size of page</param>
        /// <param name="uniqueID"></param>
        /// <param name="templateLabel">Template Label to use</param>
        /// <param name="templateButton">Template Button to use</param>
        public PagePlaylistEditorProperties(string name, Size size, ushort uniqueID, ControlTemplateLabel templateLabel, ControlTemplateButton templateButton)
            : base(name, size, uniqueID)
        {
            //create and add particular control positions/sizes
            ControlPropertiesLabel lblPlaylists = new ControlPropertiesLabel(5, 5, 80, 20, templateLabel);
            lblPlaylists.Text = "Playlists";
            lblPlaylists.Name = "lblPlaylists";
            lblPlaylists.LockPositionAndSize = true;
            Controls.Add(lblPlaylists);

            // On an 800 x 600 page, size.Height / 2 + 20 is 320. Integer division drops the half
            // for odd heights, so 601 also gives 320.
            ControlPropertiesLabel lblPlaylist = new ControlPropertiesLabel(5, 5, 80, size.Height / 2 + 20, templateLabel);
            lblPlaylist.Text = "Playlist";
            lblPlaylist.Name = "lblPlaylist";
            lblPlaylist.LockPositionAndSize = true;
            Controls.Add(lblPlaylist);

            // The third argument, size.Width / 2 + 70, equals the shows bed's, and the fourth
            // matches lblPlaylist's. On 800 x 600 these are 470 and 320.
            ControlPropertiesLabel lblShows = new ControlPropertiesLabel(5, 5, size.Width / 2 + 70, size.Height / 2 + 20, templateLabel);
            lblShows.Text = "Shows";
            lblShows.Name = "lblShows";
            lblShows.LockPositionAndSize = true;
            Controls.Add(lblShows);

            // The buttons get no template. In the upper group their fourth arguments step by 60
            // from 50: 50, 110, 170.
            ControlPropertiesButton jbBtnNew = new ControlPropertiesButton(50, 50, 20, 50);
            jbBtnNew.ButtonType = ButtonType.JbNew;
            jbBtnNew.Name = "jbBtnNew";
            jbBtnNew.Text = "New";
            jbBtnNew.LockPositionAndSize = true;
            Controls.Add(jbBtnNew);

            // This button and jbBtnUnselectShow both show the text X; only ButtonType and Name
            // tell them apart.
            ControlPropertiesButton jbBtnDelete = new ControlPropertiesButton(50, 50, 20, 110);
            jbBtnDelete.ButtonType = ButtonType.JbDelete;
            jbBtnDelete.Name = "jbBtnDelete";
            jbBtnDelete.Text = "X";
            jbBtnDelete.LockPositionAndSize = true;
            Controls.Add(jbBtnDelete);

            ControlPropertiesButton jbBtnDuplicate = new ControlPropertiesButton(50, 50, 20, 170);
            jbBtnDuplicate.ButtonType = ButtonType.JbDuplicate;
            jbBtnDuplicate.Name = "jbBtnDuplicate";
            jbBtnDuplicate.Text = "Duplicate";
            jbBtnDuplicate.LockPositionAndSize = true;
            Controls.Add(jbBtnDuplicate);

            // The lower buttons repeat the step of 60, starting from size.Height / 2 + 50, the
            // same fourth argument as the playlist bed. On 800 x 600 that gives 350, 410 and 470.
            ControlPropertiesButton jbBtnUp = new ControlPropertiesButton(50, 50, 20, size.Height / 2 + 50);
            jbBtnUp.ButtonType = ButtonType.JbUp;
            jbBtnUp.Name = "jbBtnUp";
            jbBtnUp.Text = "Up";
            jbBtnUp.LockPositionAndSize = true;
            Controls.Add(jbBtnUp);

            ControlPropertiesButton jbBtnDown = new ControlPropertiesButton(50, 50, 20, size.Height / 2 + 110);
            jbBtnDown.ButtonType = ButtonType.JbDown;
            jbBtnDown.Name = "jbBtnDown";
            jbBtnDown.Text = "Down";
            jbBtnDown.LockPositionAndSize = true;
            Controls.Add(jbBtnDown);

            ControlPropertiesButton jbBtnUnselectShow = new ControlPropertiesButton(50, 50, 20, size.Height / 2 + 170);
            jbBtnUnselectShow.ButtonType = ButtonType.JbUnselectShow;
            jbBtnUnselectShow.Name = "jbBtnUnselectShow";
            jbBtnUnselectShow.Text = "X";
            jbBtnUnselectShow.LockPositionAndSize = true;
            Controls.Add(jbBtnUnselectShow);

            // The fourth argument matches jbBtnDown's, and the third, size.Width / 2 + 10, also
            // comes from half the width. On 800 x 600 both are 410.
            ControlPropertiesButton jbBtnMoveShow = new ControlPropertiesButton(50, 50, size.Width / 2 + 10, size.Height / 2 + 110);
            jbBtnMoveShow.ButtonType = ButtonType.JbMoveShow;
            jbBtnMoveShow.Name = "jbBtnMoveShow";
            jbBtnMoveShow.Text = "<";
            jbBtnMoveShow.LockPositionAndSize = true;
            Controls.Add(jbBtnMoveShow);

            // The first two arguments shrink with the page: 320 and 250 at 800 x 600, and 240 and
            // 190 at 640 x 480.
            ControlPropertiesDesignbed bedAvailablePlaylists = new ControlPropertiesDesignbed(size.Width / 2 - 80, size.Height / 2 - 50, 80, 50);
            bedAvailablePlaylists.BedType = BedType.ListPlaylists;
            bedAvailablePlaylists.Name = "bedAvailablePlaylists";
            bedAvailablePlaylists.LockPositionAndSize = true;
            Controls.Add(bedAvailablePlaylists);

            // This bed shares the third argument 80 with the available-playlists bed and
            // lblPlaylist. Its fourth argument is the lower buttons' start. On 800 x 600 its
            // arguments are 320, 230, 80, 350.
            ControlPropertiesDesignbed bedPlaylist = new ControlPropertiesDesignbed(size.Width / 2 - 80, size.Height / 2 - 70, 80, size.Height / 2 + 50);
            bedPlaylist.BedType = BedType.ListSelectedPlaylist_Editor;
            bedPlaylist.Name = "bedPlaylist";
            bedPlaylist.LockPositionAndSize = true;
            Controls.Add(bedPlaylist);

            // The first argument is 10 less than the other beds' (size.Width / 2 - 90). On 800 x
            // 600 the arguments are 310, 230, 470, 350.
            ControlPropertiesDesignbed bedShows = new ControlPropertiesDesignbed(size.Width / 2 - 90, size.Height / 2 - 70, size.Width / 2 + 70, size.Height / 2 + 50);
            bedShows.BedType = BedType.ListShows;
            bedShows.Name = "bedShows";
            bedShows.LockPositionAndSize = true;
            Controls.Add(bedShows);
        }
        #endregion

        #region custom deserialization constructor
        /// <summary>
        /// needed for deserialization to read the file from the PC
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        protected PagePlaylistEditorProperties(SerializationInfo info, StreamingContext ctxt)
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
            // The protected constructor runs none of the layout above, so the copy starts without
            // these default controls. Fields not assigned here keep that constructor's values.
            PagePlaylistEditorProperties copy = new PagePlaylistEditorProperties();
            copy.name = name;
            copy.controls = new List<ControlProperties>();
            if (controls.Count > 0)
            {
                foreach (ControlProperties entry in controls)
                    copy.controls.Add((ControlProperties)entry.Clone());
            }
            copy.remoteIndex = remoteIndex;
            copy.password = password;
            // The template is cloned rather than shared; the other assignments copy values or
            // references as they are.
            copy.template = (PageTemplate)template.Clone();
            copy.size = size;
            return copy;
        }
        #endregion
        
    }
}
