// Stand-in for the Vlc.DotNet media classes (Vlc.DotNet.Core.Medias): a medium given by a file path or stream URL (not the vendor's code).
using System.IO;

namespace Vlc.DotNet.Core.Medias
{
    /// <summary>
    /// A medium to play, named by its file path or stream URL.
    /// </summary>
    public class FileMedia
    {
        private string path;

        public FileMedia(string path)
        {
            this.path = path ?? "";
        }

        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// File name of the medium (the whole text for a URL).
        /// </summary>
        public string Name
        {
            get
            {
                if (path.Contains("://"))
                    return path;
                try
                {
                    return System.IO.Path.GetFileName(path);
                }
                catch (System.ArgumentException)
                {
                    return path;
                }
            }
        }

        /// <summary>
        /// True for a stream URL, or for a file that exists.
        /// </summary>
        public bool Exists
        {
            get { return path.Contains("://") || File.Exists(path); }
        }
    }
}
