/*
 * Holds a named set of template objects, one per template type, and saves it to or loads it from a
 * file with BinaryFormatter. The static Serialize and Deserialize methods go through the custom
 * ISerializable path. GetObjectData writes each field under a fixed key, and the protected
 * constructor reads the same keys back, so the two key lists must stay in step. Both static
 * methods take Name from the file name, so a stored name is overwritten on load. Clone builds a
 * copy by cloning each template, and Dispose releases the templates and leaves the fields null.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SharedLibrary.Code.Templates;
using SharedLibrary.Code;
using System.Drawing.Imaging;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    ///    Stores all informations about a project design
    /// </summary>
    [Serializable()]
    public class ProjectDesign : ISerializable, IDisposable
    {

        /// <summary>
        /// The ten template fields are public and are filled by the default constructor, the
        /// deserialization constructor or Clone. Clone, GetObjectData and Dispose each touch every
        /// one of them, so a new template field needs a line in each of those methods and in both
        /// constructors.
        /// </summary>
        public PageTemplate TemplatePage;
        public ControlTemplateButton TemplateButton;
        public ControlTemplateFader TemplateFader;
        public ControlTemplateIndicator TemplateIndicator;
        public ControlTemplateLabel TemplateLabel;
        public ControlTemplateMedia TemplateMedia;
        public ControlTemplateStatusbar TemplateStatusbar;
        public ControlTemplateKeyboard TemplateKeyboard;
        public ControlTemplateTextfield TemplateTextfield;
        public ControlTemplateChart TemplateChart;

        /// <summary>
        /// Set to "" by the default constructor, and replaced by the file name without ".tde"
        /// whenever the design is saved or loaded.
        /// </summary>
        public string Name;
        /// <summary>
        /// Set once Dispose(bool) has run, so any later call does nothing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Default Settings
        /// </summary>
        public ProjectDesign()
        {
            // Every template starts as a fresh default instance, so no field of a new design is
            // null.
            TemplateButton = new ControlTemplateButton();
            TemplateFader = new ControlTemplateFader();
            TemplateIndicator = new ControlTemplateIndicator();
            TemplateLabel = new ControlTemplateLabel();
            TemplateMedia = new ControlTemplateMedia();
            TemplateStatusbar = new ControlTemplateStatusbar();
            TemplateKeyboard = new ControlTemplateKeyboard();
            TemplateTextfield = new ControlTemplateTextfield();
            TemplateChart = new ControlTemplateChart();
            TemplatePage = new PageTemplate();
            Name = "";
        }

        /// <summary>
        /// Deserializes the specified info.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="ctxt">The CTXT.</param>
        protected ProjectDesign(SerializationInfo info, StreamingContext ctxt)
        {
            // GetValue throws when a key is missing or its value cannot be cast. Reading then
            // stops at that key: fields already read keep their values, fields after it stay null,
            // and TemplateChart gets a fresh default. A stream that lacks only the TemplateChart
            // entry, the last one read, therefore still yields a complete design.
            try
            {
                Name = (string)info.GetValue("Name", typeof(string));
                TemplatePage = (PageTemplate)info.GetValue("TemplatePage", typeof(PageTemplate));
                TemplateButton = (ControlTemplateButton)info.GetValue("TemplateButton", typeof(ControlTemplateButton));
                TemplateFader = (ControlTemplateFader)info.GetValue("TemplateFader", typeof(ControlTemplateFader));
                TemplateIndicator = (ControlTemplateIndicator)info.GetValue("TemplateIndicator", typeof(ControlTemplateIndicator));
                TemplateLabel = (ControlTemplateLabel)info.GetValue("TemplateLabel", typeof(ControlTemplateLabel));
                TemplateMedia = (ControlTemplateMedia)info.GetValue("TemplateMedia", typeof(ControlTemplateMedia));
                TemplateStatusbar = (ControlTemplateStatusbar)info.GetValue("TemplateStatusbar", typeof(ControlTemplateStatusbar));
                TemplateKeyboard = (ControlTemplateKeyboard)info.GetValue("TemplateKeyboard", typeof(ControlTemplateKeyboard));
                TemplateTextfield = (ControlTemplateTextfield)info.GetValue("TemplateTextfield", typeof(ControlTemplateTextfield));
                TemplateChart = (ControlTemplateChart)info.GetValue("TemplateChart", typeof(ControlTemplateChart));
            }
            catch (Exception)
            {
                // ignore - but done
                TemplateChart = new ControlTemplateChart();
                
            }
        }

        /// <summary>
        /// Method to retrieve custom serialization data, and store it
        /// to the to the serialization info object. Required by ISerializable.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // These keys must match the strings read by the protected constructor exactly; Name is
            // stored too, but Deserialize overwrites it from the path.
            info.AddValue("Name", Name);
            info.AddValue("TemplatePage", TemplatePage);
            info.AddValue("TemplateButton", TemplateButton);
            info.AddValue("TemplateFader", TemplateFader);
            info.AddValue("TemplateIndicator", TemplateIndicator);
            info.AddValue("TemplateLabel", TemplateLabel);
            info.AddValue("TemplateMedia", TemplateMedia);
            info.AddValue("TemplateStatusbar", TemplateStatusbar);
            info.AddValue("TemplateKeyboard", TemplateKeyboard);
            info.AddValue("TemplateTextfield", TemplateTextfield);
            info.AddValue("TemplateChart", TemplateChart);
        }

        /// <summary>
        /// Deserializes the specified project design from the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public static ProjectDesign Deserialize(string path)
        {
            Stream str = null;
            
            try
            {
                // FileMode.Open throws when the file does not exist; that exception, like any
                // thrown during deserialization, reaches the caller.
                str = File.Open(path, FileMode.Open);
                BinaryFormatter bf = new BinaryFormatter();
                // A design holds templates only, so it admits the types of a template file.
                bf.Binder = new ControlTemplate.TemplateBinder();
                // The cast throws InvalidCastException if the file's root object is of another
                // type.
                ProjectDesign d = (ProjectDesign)bf.Deserialize(str);
                str.Close();

                // Name is the text after the last backslash with every ".tde" removed, so
                // "C:\\d\\Dark.tde" gives "Dark". With no backslash, LastIndexOf returns -1, the
                // start index becomes 0, and the whole path is used.
                d.Name = path.Substring(path.LastIndexOf("\\") + 1).Replace(".tde", "");
                return d;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closes the stream when an exception skipped the Close above; after a normal
                // return this is a second Close on the same stream.
                if(str != null) str.Close();
            }
                
        }

        /// <summary>
        /// Serializes the specified design to a save name
        /// </summary>
        /// <param name="design">The design.</param>
        /// <param name="path">The path.</param>
        public static bool Serialize(ProjectDesign design, string path)
        {
            Stream str = null;

            try
            {
                // The name is set on the caller's design object before anything is written, so it
                // changes even if the write then fails.
                design.Name = path.Substring(path.LastIndexOf("\\") + 1).Replace(".tde", "");
                // FileMode.Create replaces an existing file of the same name.
                str = File.Open(path, FileMode.Create);
                BinaryFormatter bf = new BinaryFormatter();
                // No binder is set for writing; the binder in Deserialize only limits which types
                // may be read back.
                bf.Serialize(str, design);
                str.Close();
                // After a successful write the file exists, so this returns true; failures surface
                // as exceptions, not as false.
                return File.Exists(path);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (str != null) str.Close();
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public ProjectDesign Clone()
        {
            // The parameterless constructor first makes default templates, which the initializer
            // then replaces with clones of this design's templates. Every template must be
            // non-null, so calling Clone after Dispose throws a NullReferenceException.
            return new ProjectDesign()
                    {
                        Name = this.Name,
                        TemplateButton = (ControlTemplateButton)
                                this.TemplateButton.Clone(),
                        TemplateChart = (ControlTemplateChart)
                                this.TemplateChart.Clone(),
                        TemplateFader = (ControlTemplateFader)
                                this.TemplateFader.Clone(),
                        TemplateIndicator = (ControlTemplateIndicator)
                                this.TemplateIndicator.Clone(),
                        TemplateKeyboard = (ControlTemplateKeyboard)
                                this.TemplateKeyboard.Clone(),
                        TemplateLabel = (ControlTemplateLabel)
                                this.TemplateLabel.Clone(),
                        TemplateMedia = (ControlTemplateMedia)
                                this.TemplateMedia.Clone(),
                        TemplatePage = (PageTemplate)
                                this.TemplatePage.Clone(),
                        TemplateStatusbar = (ControlTemplateStatusbar)
                                this.TemplateStatusbar.Clone(),
                        TemplateTextfield = (ControlTemplateTextfield)
                                this.TemplateTextfield.Clone(),
                    };
        }

        /// <summary>
        /// deconstruct
        /// </summary>
        ~ProjectDesign()
        {
            // The finalizer passes false, so it only marks the object disposed and touches no
            // template, since those may already have been finalized.
            Dispose(false);
        }

        /// <summary>
        /// dispose our sys resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the templates, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// release resrouce by switches
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // see MSDN for more info on dispose pattern

            if (!disposed)
            {
                // Only an explicit Dispose call releases the templates. Each one is disposed and
                // then set to null, and the null checks also cover a design whose deserialization
                // left some fields null.
                if (disposing)
                {
                    //Dispose managed code here.
                    if (TemplateButton != null) { TemplateButton.Dispose(); }
                    TemplateButton = null;
                    if (TemplateChart != null) { TemplateChart.Dispose(); }
                    TemplateChart = null;
                    if (TemplateFader != null) { TemplateFader.Dispose(); }
                    TemplateFader = null;
                    if (TemplateIndicator != null) { TemplateIndicator.Dispose(); }
                    TemplateIndicator = null;
                    if (TemplateKeyboard != null) { TemplateKeyboard.Dispose(); }
                    TemplateKeyboard = null;
                    if (TemplateLabel != null) { TemplateLabel.Dispose(); }
                    TemplateLabel = null;
                    if (TemplateMedia != null) { TemplateMedia.Dispose(); }
                    TemplateMedia = null;
                    if (TemplatePage != null) { TemplatePage.Dispose(); }
                    TemplatePage = null;
                    if (TemplateStatusbar != null) { TemplateStatusbar.Dispose(); }
                    TemplateStatusbar = null;
                    if (TemplateTextfield != null) { TemplateTextfield.Dispose(); }
                    TemplateTextfield = null;
                }

                disposed = true;
            }
        }
    }
}
