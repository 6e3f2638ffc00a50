using System;
using System.IO;
using System.Net;
using System.Xml;

namespace priberel.Helper
{
    /// <summary>
    /// Fetches a feed over HTTP and parses it. In RdfMode the document is read as RSS 1.0 (RDF),
    /// where the items are children of the root beside the channel; otherwise as RSS 2.0/0.9x,
    /// where they sit inside the channel. Atom feeds are read in either mode. Network and XML
    /// errors are thrown to the caller.
    /// </summary>
    public class RSSReader
    {
        private const string NS_RSS10 = "http://purl.org/rss/1.0/";
        private const string NS_RDF = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        private const string NS_ATOM = "http://www.w3.org/2005/Atom";
        private const string NS_CONTENT = "http://purl.org/rss/1.0/modules/content/";
        private const string NS_MEDIA = "http://search.yahoo.com/mrss/";
        private const string NS_DC = "http://purl.org/dc/elements/1.1/";

        private const int TIMEOUT = 30000;

        private bool rdfMode = false;

        public bool RdfMode
        {
            get { return rdfMode; }
            set { rdfMode = value; }
        }

        public RssFeed Retrieve(string url)
        {
            if (string.IsNullOrEmpty(url))
                throw new ArgumentException("No feed URL given.");

            XmlDocument doc = new XmlDocument();
            if (File.Exists(url))
            {
                using (Stream stream = File.OpenRead(url))
                    Load(doc, stream);
            }
            else
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = TIMEOUT;
                request.ReadWriteTimeout = TIMEOUT;
                request.UserAgent = "priberel RSS reader";
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                    Load(doc, stream);
            }

            RssFeed feed = Parse(doc);
            feed.Url = url;
            return feed;
        }

        private static void Load(XmlDocument doc, Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(stream, settings))
                doc.Load(reader);
        }

        /// <summary>
        /// Reads channel and items from a loaded document.
        /// </summary>
        private RssFeed Parse(XmlDocument doc)
        {
            RssFeed feed = new RssFeed();
            XmlElement root = doc.DocumentElement;
            if (root == null)
                return feed;

            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("rss", NS_RSS10);
            ns.AddNamespace("rdf", NS_RDF);
            ns.AddNamespace("atom", NS_ATOM);
            ns.AddNamespace("content", NS_CONTENT);
            ns.AddNamespace("media", NS_MEDIA);
            ns.AddNamespace("dc", NS_DC);

            if (root.LocalName == "feed" && root.NamespaceURI == NS_ATOM)
            {
                ParseAtom(root, ns, feed);
                return feed;
            }

            XmlNode channel;
            XmlNodeList items;
            if (rdfMode)
            {
                channel = root.SelectSingleNode("rss:channel", ns);
                if (channel == null)
                    channel = root.SelectSingleNode("channel");
                items = root.SelectNodes("rss:item", ns);
                if (items.Count == 0)
                    items = root.SelectNodes("item");
            }
            else
            {
                channel = root.SelectSingleNode("channel");
                items = channel != null ? channel.SelectNodes("item") : root.SelectNodes("item");
            }

            if (channel != null)
            {
                feed.Title = ChildText(channel, "title");
                feed.Description = ChildText(channel, "description");
                feed.Link = ChildText(channel, "link");
            }

            foreach (XmlNode node in items)
            {
                RssItem item = new RssItem();
                item.Title = ChildText(node, "title");
                item.Link = ChildText(node, "link");
                string description = ChildText(node, "description");
                if (description.Length == 0)
                    description = ChildText(node, "encoded", NS_CONTENT);
                item.Description = description;
                item.Enclosure = FindEnclosure(node, ns);
                string date = ChildText(node, "pubDate");
                if (date.Length == 0)
                    date = ChildText(node, "date", NS_DC);
                item.PubDate = ParseDate(date);
                feed.Items.Add(item);
            }
            return feed;
        }

        private void ParseAtom(XmlElement root, XmlNamespaceManager ns, RssFeed feed)
        {
            feed.Title = ChildText(root, "title", NS_ATOM);
            feed.Description = ChildText(root, "subtitle", NS_ATOM);
            XmlElement feedLink = (XmlElement)root.SelectSingleNode("atom:link[not(@rel) or @rel='alternate']", ns);
            if (feedLink != null)
                feed.Link = feedLink.GetAttribute("href");

            foreach (XmlNode node in root.SelectNodes("atom:entry", ns))
            {
                RssItem item = new RssItem();
                item.Title = ChildText(node, "title", NS_ATOM);
                string description = ChildText(node, "summary", NS_ATOM);
                if (description.Length == 0)
                    description = ChildText(node, "content", NS_ATOM);
                item.Description = description;
                XmlElement link = (XmlElement)node.SelectSingleNode("atom:link[not(@rel) or @rel='alternate']", ns);
                if (link != null)
                    item.Link = link.GetAttribute("href");
                XmlElement enclosure = (XmlElement)node.SelectSingleNode("atom:link[@rel='enclosure']", ns);
                if (enclosure != null)
                    item.Enclosure = enclosure.GetAttribute("href");
                string date = ChildText(node, "updated", NS_ATOM);
                if (date.Length == 0)
                    date = ChildText(node, "published", NS_ATOM);
                item.PubDate = ParseDate(date);
                feed.Items.Add(item);
            }
        }

        /// <summary>
        /// The enclosure's url, else the first media:content or media:thumbnail url.
        /// </summary>
        private static string FindEnclosure(XmlNode item, XmlNamespaceManager ns)
        {
            XmlElement e = item.SelectSingleNode("enclosure") as XmlElement;
            if (e == null)
                e = item.SelectSingleNode("rss:enclosure", ns) as XmlElement;
            if (e != null && e.HasAttribute("url"))
                return e.GetAttribute("url");
            if (e != null && e.HasAttribute("resource", NS_RDF))
                return e.GetAttribute("resource", NS_RDF);

            e = item.SelectSingleNode("media:content[@url]", ns) as XmlElement;
            if (e == null)
                e = item.SelectSingleNode("media:thumbnail[@url]", ns) as XmlElement;
            if (e == null)
                e = item.SelectSingleNode("media:group/media:content[@url]", ns) as XmlElement;
            if (e != null)
                return e.GetAttribute("url");
            return null;
        }

        /// <summary>
        /// Text of the first child with the given local name, in no namespace or the RSS 1.0
        /// namespace, or in the namespace given.
        /// </summary>
        private static string ChildText(XmlNode parent, string localName)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.LocalName == localName &&
                    (child.NamespaceURI.Length == 0 || child.NamespaceURI == NS_RSS10))
                    return child.InnerText.Trim();
            }
            return "";
        }

        private static string ChildText(XmlNode parent, string localName, string namespaceUri)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.LocalName == localName && child.NamespaceURI == namespaceUri)
                    return child.InnerText.Trim();
            }
            return "";
        }

        private static DateTime ParseDate(string text)
        {
            if (text.Length == 0)
                return DateTime.MinValue;
            DateTime result;
            if (DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result))
                return result;
            // RFC 822 dates with a zone name ("GMT", "EST") that TryParse does not know: drop it.
            int lastSpace = text.LastIndexOf(' ');
            if (lastSpace > 0 && DateTime.TryParse(text.Substring(0, lastSpace), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result))
                return result;
            return DateTime.MinValue;
        }
    }
}
