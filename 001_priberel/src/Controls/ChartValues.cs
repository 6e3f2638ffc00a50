/*
 * A dictionary that reads and writes itself as XML through IXmlSerializable. Each entry becomes an
 * "item" element inside a "values" element, with "key" and "value" children. A separate
 * XmlSerializer is built for each of the key and value types. ReadXml expects exactly the layout
 * WriteXml produces, and it adds entries with base.Add, so a duplicate key in the input throws.
 */
namespace priberel.Controls
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("ChartValues")]
    public class ChartValues<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TKey));
            XmlSerializer serializer2 = new XmlSerializer(typeof(TValue));
            // The empty flag must be read before Read, because Read moves past the wrapper
            // element.
            bool isEmptyElement = reader.IsEmptyElement;
            reader.Read();
            if (!isEmptyElement)
            {
                reader.MoveToContent();
                bool valuesEmpty = reader.IsEmptyElement;
                reader.ReadStartElement("values");
                while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    reader.ReadStartElement("item");
                    reader.ReadStartElement("key");
                    var key = (TKey)serializer.Deserialize(reader);
                    reader.ReadEndElement();
                    reader.ReadStartElement("value");
                    var value = (TValue)serializer2.Deserialize(reader);
                    reader.ReadEndElement();
                    base.Add(key, value);
                    reader.ReadEndElement();
                    // Skipping whitespace here lets the loop test see either the next item or the
                    // closing tag.
                    reader.MoveToContent();
                }
                reader.ReadEndElement();
                if (!valuesEmpty)
                {
                    reader.ReadEndElement();
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TKey));
            XmlSerializer serializer2 = new XmlSerializer(typeof(TValue));
            writer.WriteStartElement("values");
            foreach (TKey current in base.Keys)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                serializer.Serialize(writer, current);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                TValue value = base[current];
                serializer2.Serialize(writer, value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
