using System;

namespace priberel.Helper
{
    /// <summary>
    /// A retrieved feed: its channel data and its entries in document order.
    /// </summary>
    [Serializable]
    public class RssFeed
    {
        private RssItems items = new RssItems();

        public string Title = "";
        public string Description = "";
        public string Link = "";
        public string Url = "";
        public DateTime Retrieved = DateTime.Now;

        public RssItems Items
        {
            get { return items; }
        }
    }
}
