using System;

namespace priberel.Helper
{
    /// <summary>
    /// One entry of a feed. Texts are empty rather than null, except Enclosure, which stays null
    /// when the entry carries no media file.
    /// </summary>
    [Serializable]
    public class RssItem
    {
        private string title = "";
        private string description = "";
        private string link = "";
        private string enclosure;
        private DateTime pubDate = DateTime.MinValue;

        public string Title
        {
            get { return title; }
            set { title = value ?? ""; }
        }

        /// <summary>
        /// The entry's text; it may hold HTML, see IsHTML.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value ?? ""; }
        }

        public string Link
        {
            get { return link; }
            set { link = value ?? ""; }
        }

        /// <summary>
        /// URL of the media file attached to the entry (an image for the image commands).
        /// </summary>
        public string Enclosure
        {
            get { return enclosure; }
            set { enclosure = value; }
        }

        public DateTime PubDate
        {
            get { return pubDate; }
            set { pubDate = value; }
        }

        /// <summary>
        /// True when the description contains HTML tags, so it must be shown as HTML rather than
        /// as plain text.
        /// </summary>
        public bool IsHTML
        {
            get { return System.Text.RegularExpressions.Regex.IsMatch(description, @"<\s*/?\s*[a-zA-Z][^>]*>"); }
        }

        public override string ToString()
        {
            return title;
        }
    }
}
