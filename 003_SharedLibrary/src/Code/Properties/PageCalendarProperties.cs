/*
 * Builds the default layout of a calendar page: the public constructor adds four labels and six
 * design beds to Controls, each with LockPositionAndSize set to true, and one bed sized from the
 * page size. The deserialization constructor only calls the base one, so none of this layout code
 * runs on load. Clone starts from the protected parameterless constructor and then copies the page
 * fields, deep-copying the controls and the template.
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
    /// holds all properties of a calendar page
    /// </summary>
    [Serializable()]
    public class PageCalendarProperties : PageProperties
    {

        #region constructors
        /// <summary>
        /// creates an instance of PageCalendarProperties with default values
        /// (this constructor is neccesary for deserialization)
        /// </summary>
        protected PageCalendarProperties()
            : base()
        {
            //do nothing
        }

        /// <summary>
        /// creates an instance of PageCalendarProperties
        /// </summary>
        /// <param name="name">Name of page</param>
        /// <param name="size">Size of page</param>
        /// <param name="uniqueID">Unique ID of page</param>
        /// <param name="templateLabel">Template Label to use</param>
        public PageCalendarProperties(string name, Size size, ushort uniqueID, ControlTemplateLabel templateLabel)
            : base(name, size, uniqueID)
        {
            //create and add particular control positions/sizes
            ControlPropertiesLabel lblPlaylist = new ControlPropertiesLabel(5, 5, 220, 40, templateLabel);
            // The Name string is lblPlaylists, plural, unlike the variable; only the string stays
            // with the control.
            lblPlaylist.Text = "Playlist / Timeline: ";
            lblPlaylist.Name = "lblPlaylists";
            lblPlaylist.LockPositionAndSize = true;
            Controls.Add(lblPlaylist);

            ControlPropertiesLabel lblLoop = new ControlPropertiesLabel(5, 5, 220, 80, templateLabel);
            lblLoop.Text = "Loop: ";
            lblLoop.Name = "lblLoop";
            lblLoop.LockPositionAndSize = true;
            Controls.Add(lblLoop);

            // The variable is lblBeginn and the text is Beginn: , but the Name is lblBegin, and
            // that is what anything matching on Name will see.
            ControlPropertiesLabel lblBeginn = new ControlPropertiesLabel(5, 5, 220, 120, templateLabel);
            lblBeginn.Text = "Beginn: ";
            lblBeginn.Name = "lblBegin";
            lblBeginn.LockPositionAndSize = true;
            Controls.Add(lblBeginn);

            ControlPropertiesLabel lblEnd = new ControlPropertiesLabel(5, 5, 220, 160, templateLabel);
            lblEnd.Text = "Ende: ";
            lblEnd.Name = "lblEnd";
            lblEnd.LockPositionAndSize = true;
            Controls.Add(lblEnd);

            // Unlike the labels, the beds get no template; the four-argument constructor is used
            // and each bed's role comes only from the BedType set afterwards.
            ControlPropertiesDesignbed bedCalendarMonth = new ControlPropertiesDesignbed(180, 180, 20, 20);
            bedCalendarMonth.BedType = BedType.CalenderMonth;
            bedCalendarMonth.Name = "bedCalendarMonth";
            bedCalendarMonth.LockPositionAndSize = true;
            Controls.Add(bedCalendarMonth);

            // This is the only control here whose first two arguments follow the page size: an 800
            // x 600 page gives 760 and 360. Its fourth argument, 220, comes after the 160 of the
            // last label and bed pair.
            ControlPropertiesDesignbed bedCalendar = new ControlPropertiesDesignbed(size.Width - 40, size.Height - 240, 20, 220);
            bedCalendar.BedType = BedType.Calendar;
            bedCalendar.Name = "bedCalendar";
            bedCalendar.LockPositionAndSize = true;
            Controls.Add(bedCalendar);

            // The playlist, loop, begin and end beds share the third argument 390. Their fourth
            // arguments, 40, 80, 120 and 160, match the four labels in the same order.
            ControlPropertiesDesignbed bedPlaylist = new ControlPropertiesDesignbed(200, 30, 390, 40);
            bedPlaylist.BedType = BedType.ComboPlaylist;
            bedPlaylist.Name = "bedPlaylist";
            bedPlaylist.LockPositionAndSize = true;
            Controls.Add(bedPlaylist);

            ControlPropertiesDesignbed bedLoop = new ControlPropertiesDesignbed(30, 30, 390, 80);
            bedLoop.BedType = BedType.CheckLoop;
            bedLoop.Name = "bedLoop";
            bedLoop.LockPositionAndSize = true;
            Controls.Add(bedLoop);

            ControlPropertiesDesignbed bedBegin = new ControlPropertiesDesignbed(100, 30, 390, 120);
            bedBegin.BedType = BedType.TimeBegin;
            bedBegin.Name = "bedBegin";
            bedBegin.LockPositionAndSize = true;
            Controls.Add(bedBegin);

            ControlPropertiesDesignbed bedEnd = new ControlPropertiesDesignbed(100, 30, 390, 160);
            bedEnd.BedType = BedType.TimeEnd;
            bedEnd.Name = "bedEnd";
            bedEnd.LockPositionAndSize = true;
            Controls.Add(bedEnd);
        }
        #endregion

        #region custom deserialization constructor
        /// <summary>
        /// needed for deserialization to read the file from the PC
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        protected PageCalendarProperties(SerializationInfo info, StreamingContext ctxt)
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
            // The parameterless constructor skips the layout code, so no default controls exist
            // before the copied list is assigned. Fields not assigned below keep whatever that
            // constructor leaves.
            PageCalendarProperties copy = new PageCalendarProperties();
            copy.name = name;
            copy.controls = new List<ControlProperties>();
            // An empty source list leaves the copy with an empty list of its own, not the
            // original's list.
            if (controls.Count > 0)
            {
                // Each control is copied through its own Clone, so changing a control in the copy
                // does not change the original's.
                foreach (ControlProperties entry in controls)
                    copy.controls.Add((ControlProperties)entry.Clone());
            }
            copy.remoteIndex = remoteIndex;
            copy.password = password;
            // The template is cloned rather than shared by reference.
            copy.template = (PageTemplate)template.Clone();
            copy.size = size;
            return copy;
        }
        #endregion
        
    }
}
