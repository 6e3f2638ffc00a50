/*
 * Holds one scheduled signage appointment on top of the shared Appointment base, adding a database
 * id, media path, creator, series flag, embedded source, checksum and start page. Title changes go
 * through OnTitleChanged, which keeps PlaylistOrTimelineSet true only while the title differs from
 * DefaultTitle; MediaPath, UpdateTitle and deserialization all call it. Clone builds a separate
 * copy whose start and end commands are cloned too. GetObjectData and the matching constructor
 * write and read the same named keys for serialization.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Represents an appointment
    /// </summary>
    [Serializable]
    public class DSAppointment : priberel.Helper.Appointment, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Only the full constructor and Clone assign this; the parameterless and deserializing
        /// constructors leave it at 0.
        /// </summary>
        private uint id;
        private string media_path = "";
        public DateTime Updated;
        public uint CreatorId;
        public bool IsSerie;
        public string SourceEmbedded = "";
        public string MD5 = "";
        public string StartPageName = "";

        /// <summary>
        /// Default constructor
        /// </summary>
        public DSAppointment() : base() { }

        /// <summary>
        /// Creates a new dsappointment.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="start">The start date.</param>
        /// <param name="end">The end date.</param>
        /// <param name="c">The color.</param>
        /// <param name="borderColor">The border color.</param>
        /// <param name="expDateUsed">Wether the expirationdate is used or not.</param>
        /// <param name="expDate">The exporation date.</param>
        /// <param name="updated">The timestamp of the last update.</param>
        /// <param name="name">The name of the appointment.</param>
        /// <param name="creatorId">The creator ID of the appointment.</param>
        /// <param name="fatherAppId">The parent appointment id of the appointment.</param>
        public DSAppointment(uint id, DateTime start, DateTime end, System.Drawing.Color c, System.Drawing.Color borderColor, bool expDateUsed, DateTime expDate, DateTime updated, string name, uint creatorId, uint fatherAppId, bool isSerie)
        {
            // Each argument maps onto a field or inherited property, and fatherAppId becomes
            // ParentSeriesAppointmentId; MediaPath is not set here and stays empty.
            this.id = id;
            this.StartDate = start;
            this.EndDate = end;
            this.Color = c;
            this.BorderColor = borderColor;
            this.ExpirationDateUsed = expDateUsed;
            this.ExpirationDate = expDate;
            this.Updated = updated;
            this.Title = name;
            this.CreatorId = creatorId;
            this.ParentSeriesAppointmentId = fatherAppId;
            this.IsSerie = isSerie;
        }

        /// <summary>
        /// The ID.
        /// </summary>
        public uint ID
        {
            get { return id; }
        }

        /// <summary>
        /// Stores the path to the image or file, which will be played when an appointment starts.
        /// </summary>
        public string MediaPath
        {
            get { return media_path; }
            set
            {
                media_path = value;
                // The title itself is not changed here; the call only re-derives
                // PlaylistOrTimelineSet from the current title.
                OnTitleChanged();
            }
        }

        public string MediaName
        {
            get
            {
                try
                {
                    // Strips the parent folder and its trailing backslash from the path, e.g.
                    // C:\media\clip.mp4 has parent C:\media, leaving clip.mp4.
                    return MediaPath.Replace(System.IO.Directory.GetParent(MediaPath).FullName + "\\", "");
                }
                catch (Exception)
                { }
                // Reached when the lookup throws, for example on an empty path or a root path
                // whose parent is null, so callers get an empty name instead of an exception.
                return "";
            }
        }

        /// <summary>
        /// PlaylistOrTimelineSet is false exactly when the title equals DefaultTitle and true
        /// otherwise; a title such as clip.mp4 sets it true.
        /// </summary>
        protected override void OnTitleChanged()
        {
            if (title.Equals(this.DefaultTitle))
                this.PlaylistOrTimelineSet = false;
            else this.PlaylistOrTimelineSet = true;
        }

        internal void UpdateTitle()
        {
            // The title is rebuilt from scratch: the media file name when MediaName yields one,
            // otherwise DefaultTitle, which then makes OnTitleChanged clear PlaylistOrTimelineSet.
            title = "";
            if (MediaName.Length > 0)
                title += MediaName;
            else
                title += DefaultTitle;
            OnTitleChanged();
        }

        /// <summary>
        /// Copies settings one by one into a fresh appointment. Start and end command lists are
        /// rebuilt from each command's Clone, so editing a command on the copy leaves the
        /// original's commands alone; a null source list leaves the copy with what the
        /// parameterless constructor gave it.
        /// </summary>
        public DSAppointment Clone()
        {
            DSAppointment app = new DSAppointment();
            app.AllDayEvent = this.AllDayEvent;
            app.BorderColor = this.BorderColor;

            // Title is copied before MediaPath, so the OnTitleChanged call made by the MediaPath
            // setter below sees the copied title.
            app.Title = this.Title;
            app.Color = this.Color;
            app.ConflictCount = this.ConflictCount;
            app.CreatorId = this.CreatorId;
            app.DrawBorder = this.DrawBorder;
            app.EndDate = this.EndDate;
            if (EndEvents != null)
            {
                app.EndEvents = new List<SharedLibrary.Code.IxvaraCommand>();
                foreach (var e in EndEvents)
                {
                    app.EndEvents.Add((SharedLibrary.Code.IxvaraCommand)e.Clone());
                }
            }
            app.EndEventsExecuted = this.EndEventsExecuted;
            app.ExpirationDate = this.ExpirationDate;
            app.ExpirationDateUsed = this.ExpirationDateUsed;
            app.Group = this.Group;
            // Written to the private field directly because ID has no setter.
            app.id = this.ID;
            app.Layer = this.Layer;
            app.Locked = this.Locked;
            app.Loop = this.Loop;
            app.MediaPath = this.MediaPath;
            app.ParentSeriesAppointmentId = this.ParentSeriesAppointmentId;
            app.Playlist = this.Playlist;
            app.SourceEmbedded = this.SourceEmbedded;
            app.MD5 = this.MD5;
            app.StartDate = this.StartDate;
            if (StartEvents != null)
            {
                app.StartEvents = new List<SharedLibrary.Code.IxvaraCommand>();
                foreach (var e in StartEvents)
                {
                    app.StartEvents.Add((SharedLibrary.Code.IxvaraCommand)e.Clone());
                }
            }
            app.StartEventsExecuted = this.StartEventsExecuted;
            app.TextColor = this.TextColor;
            app.Timeline = this.Timeline;
            app.Updated = this.Updated;
            app.StartPageName = this.StartPageName;
            app.IsSerie = this.IsSerie;
            return app;
        }

        /// <summary>
        /// Writes one named entry per persisted value, and the keys must match those the
        /// deserializing constructor reads. The id, Updated, Group, Playlist, Timeline and the
        /// start and end command lists are not written, so a deserialized appointment has ID 0 and
        /// no commands from this data.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("MediaPath", MediaPath);
            info.AddValue("AllDayEvent", AllDayEvent);
            info.AddValue("BorderColor", BorderColor);
            info.AddValue("Color", Color);
            info.AddValue("CreatorId", CreatorId);
            info.AddValue("DrawBorder", DrawBorder);
            info.AddValue("EndDate", EndDate);
            info.AddValue("ExpirationDate", ExpirationDate);
            info.AddValue("ExpirationDateUsed", ExpirationDateUsed);
            info.AddValue("Layer", Layer);
            info.AddValue("Locked", Locked);
            info.AddValue("Loop", Loop);
            // The key is ParentSeriesAppointment rather than the property name; the reader uses
            // the same key.
            info.AddValue("ParentSeriesAppointment", ParentSeriesAppointmentId);
            info.AddValue("StartDate", StartDate);
            info.AddValue("TextColor", TextColor);
            info.AddValue("SourceEmbedded", SourceEmbedded);
            info.AddValue("MD5", MD5);
            info.AddValue("Title", Title);
            info.AddValue("StartPageName", StartPageName);
            try
            {
                info.AddValue("IsSerie", IsSerie);
            }
            catch { }
        }

        /// <summary>
        /// Each value is read with the key GetObjectData wrote; a missing key outside the two try
        /// blocks makes the read throw and deserialization fail.
        /// </summary>
        public DSAppointment(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            this.MediaPath = info.GetString("MediaPath");
            this.AllDayEvent = info.GetBoolean("AllDayEvent");
            this.BorderColor = (System.Drawing.Color)info.GetValue("BorderColor", BorderColor.GetType());
            this.Color = (System.Drawing.Color)info.GetValue("Color", Color.GetType());
            this.CreatorId = info.GetUInt32("CreatorId");
            this.DrawBorder = info.GetBoolean("DrawBorder");
            this.EndDate = (DateTime)info.GetValue("EndDate", EndDate.GetType());
            this.ExpirationDate = (DateTime)info.GetValue("ExpirationDate", ExpirationDate.GetType());
            this.ExpirationDateUsed = info.GetBoolean("ExpirationDateUsed");
            this.Layer = info.GetInt32("Layer");
            this.Locked = info.GetBoolean("Locked");
            this.Loop = info.GetBoolean("Loop");
            this.ParentSeriesAppointmentId = info.GetUInt32("ParentSeriesAppointment");
            this.StartDate = (DateTime)info.GetValue("StartDate", StartDate.GetType());
            this.TextColor = (System.Drawing.Color)info.GetValue("TextColor", TextColor.GetType());
            this.SourceEmbedded = info.GetString("SourceEmbedded");
            this.MD5 = info.GetString("MD5");
            this.Title = info.GetString("Title");
            // StartPageName and IsSerie are read inside try blocks so data saved without these
            // keys still loads, with an empty start page and IsSerie false.
            try
            {
                this.StartPageName = info.GetString("StartPageName");
            }
            catch { this.StartPageName = ""; }
            try
            {
                this.IsSerie = info.GetBoolean("IsSerie");
            }
            catch { this.IsSerie = false; }

            // The MediaPath setter at the top ran OnTitleChanged before Title was restored, so
            // this call recomputes PlaylistOrTimelineSet against the restored title.
            OnTitleChanged();
        }

        public override string ToString()
        {
            return "DSAppointment: " + this.Title;
        }
    }
}
