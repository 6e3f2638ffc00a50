using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Runtime.Serialization;

using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// holds all properties of a page: its controls, size, background template and access data
    /// </summary>
    [Serializable()]
    public class PageProperties : ISerializable, ICloneable, IDisposable
    {
        #region fields
        protected string name = "";
        protected Size size = new Size(800, 600);
        protected ushort uniqueID;
        protected int remoteIndex;
        protected string password = "";
        protected bool isActive = true;
        protected PageTemplate template = new PageTemplate();
        protected List<ControlProperties> controls = new List<ControlProperties>();
        private bool disposed;
        #endregion

        #region constructors
        /// <summary>
        /// creates an instance of PageProperties with default values
        /// (this constructor is neccesary for deserialization)
        /// </summary>
        public PageProperties()
        {
        }

        /// <summary>
        /// creates an empty page
        /// </summary>
        /// <param name="name">Name of page</param>
        /// <param name="size">Size of page</param>
        /// <param name="uniqueID">Unique ID of page</param>
        public PageProperties(string name, Size size, ushort uniqueID)
        {
            this.name = name;
            this.size = size;
            this.uniqueID = uniqueID;
        }
        #endregion

        #region serialization
        /// <summary>
        /// needed for deserialization to read the file from the PC; entries missing in older
        /// files keep their defaults
        /// </summary>
        protected PageProperties(SerializationInfo info, StreamingContext ctxt)
        {
            try { controls = (List<ControlProperties>)info.GetValue("Controls", typeof(List<ControlProperties>)); }
            catch { controls = new List<ControlProperties>(); }
            if (controls == null)
                controls = new List<ControlProperties>();
            try { name = info.GetString("Name"); }
            catch { name = ""; }
            try { size = (Size)info.GetValue("Size", typeof(Size)); }
            catch { size = new Size(800, 600); }
            try { template = (PageTemplate)info.GetValue("Template", typeof(PageTemplate)); }
            catch { template = new PageTemplate(); }
            try { password = info.GetString("Password"); }
            catch { password = ""; }
            try { remoteIndex = info.GetInt32("RemoteIndex"); }
            catch { remoteIndex = 0; }
            try { uniqueID = (ushort)info.GetValue("UniqueID", typeof(ushort)); }
            catch { uniqueID = 0; }
            try { isActive = info.GetBoolean("IsActive"); }
            catch { isActive = true; }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("Controls", controls);
            info.AddValue("Name", name);
            info.AddValue("Size", size);
            info.AddValue("Template", template);
            info.AddValue("Password", password);
            info.AddValue("RemoteIndex", remoteIndex);
            info.AddValue("UniqueID", uniqueID);
            info.AddValue("IsActive", isActive);
        }
        #endregion

        #region properties
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        public ushort UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }

        public int RemoteIndex
        {
            get { return remoteIndex; }
            set { remoteIndex = value; }
        }

        /// <summary>
        /// empty if the page can be opened without a password
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// an inactive page cannot be jumped to
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public List<ControlProperties> Controls
        {
            get { return controls; }
        }
        #endregion

        #region methods
        /// <summary>
        /// draws the page background (colour gradient or image of the template) at page size
        /// </summary>
        public Image CreateBackgroundImage()
        {
            int w = Math.Max(1, size.Width);
            int h = Math.Max(1, size.Height);
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                DrawBackground(g, new Rectangle(0, 0, w, h));
            }
            return bmp;
        }

        private void DrawBackground(Graphics g, Rectangle rect)
        {
            PageTemplate t = template != null ? template : new PageTemplate("");
            if (t.BackgroundType == PageTemplate.BgType.Bitmap && t.BackgroundImage != null)
            {
                g.Clear(t.BackColor1);
                Image img = t.BackgroundImage;
                switch (t.BackgroundImageMode)
                {
                    case PageTemplate.BgMode.Stretch:
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.DrawImage(img, rect);
                        break;
                    case PageTemplate.BgMode.Tile:
                        using (TextureBrush brush = new TextureBrush(img, WrapMode.Tile))
                            g.FillRectangle(brush, rect);
                        break;
                    case PageTemplate.BgMode.Center:
                        g.DrawImage(img, rect.X + (rect.Width - img.Width) / 2, rect.Y + (rect.Height - img.Height) / 2, img.Width, img.Height);
                        break;
                    default:
                        g.DrawImage(img, rect.X, rect.Y, img.Width, img.Height);
                        break;
                }
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(rect, t.BackColor1, t.BackColor2, t.BackgroundGradient))
                    g.FillRectangle(brush, rect);
            }
        }

        /// <summary>
        /// draws the page as it looks at run time (background and controls in list order) and
        /// scales it into the given size
        /// </summary>
        /// <param name="previewSize">size of the returned image</param>
        /// <param name="showInvisibleControls">also draw controls that start invisible</param>
        /// <param name="drawControls">draw the controls; false gives the background only</param>
        /// <param name="noImageOperation">what media controls without an image show</param>
        /// <param name="defaultImage">image for NoImageOperation.DefaultImage</param>
        /// <param name="defaultText">text for NoImageOperation.Text</param>
        public Image GeneratePreviewImage(Size previewSize, bool showInvisibleControls, bool drawControls, NoImageOperation noImageOperation, Image defaultImage, string defaultText)
        {
            int w = Math.Max(1, size.Width);
            int h = Math.Max(1, size.Height);
            using (Bitmap page = new Bitmap(w, h))
            {
                using (Graphics g = Graphics.FromImage(page))
                {
                    DrawBackground(g, new Rectangle(0, 0, w, h));
                    if (drawControls)
                    {
                        foreach (ControlProperties control in controls)
                        {
                            if (control == null || (!control.Visible && !showInvisibleControls))
                                continue;
                            try
                            {
                                control.CreateObjectImages();
                                control.CheckNoImage(noImageOperation, defaultImage, defaultText);
                                Image img = control.DefaultImage;
                                if (img != null)
                                    g.DrawImage(img, new Rectangle(control.RealLocation, control.RealSize));
                            }
                            catch (Exception ex)
                            {
                                Components.WriteToEventLog("PageProperties.GeneratePreviewImage() : " + ex.Message + "\r\n" + ex.StackTrace, true);
                            }
                        }
                    }
                }
                Bitmap preview = new Bitmap(Math.Max(1, previewSize.Width), Math.Max(1, previewSize.Height));
                using (Graphics g = Graphics.FromImage(preview))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(page, new Rectangle(0, 0, preview.Width, preview.Height));
                }
                return preview;
            }
        }

        /// <summary>
        /// makes a deep copy of this page object
        /// </summary>
        public virtual object Clone()
        {
            PageProperties copy = new PageProperties();
            copy.name = name;
            copy.controls = new List<ControlProperties>();
            foreach (ControlProperties entry in controls)
                copy.controls.Add((ControlProperties)entry.Clone());
            copy.remoteIndex = remoteIndex;
            copy.password = password;
            copy.isActive = isActive;
            copy.uniqueID = uniqueID;
            copy.template = template == null ? null : (PageTemplate)template.Clone();
            copy.size = size;
            return copy;
        }

        public override string ToString()
        {
            return name;
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // disposes the controls (their images); the template stays, it may be shared
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing && controls != null)
                {
                    foreach (ControlProperties c in controls)
                        if (c != null)
                            c.Dispose();
                }
                this.disposed = true;
            }
        }
        #endregion
    }
}
