using System;
using System.Collections.Generic;
using System.Text;

namespace SharedLibrary.Network
{
    /// <summary>
    /// A message between panel and management server or multicast peers, sent as UTF-8 text:
    /// "[MSG(" type ")" items "MSG]", with the type as the number of its NetworkMessageFlag and
    /// the items separated by "|", e.g. "[MSG(11)Demo|ProjectMSG]".
    /// </summary>
    [Serializable]
    public class NetworkMessage
    {
        public const string Start = "[MSG(";
        public const string TypeEnd = ")";
        public const string End = "MSG]";
        public const char Separator = '|';

        private NetworkMessageFlag type;
        private List<string> body;

        public NetworkMessage(List<string> body, NetworkMessageFlag type)
        {
            this.body = body != null ? body : new List<string>();
            this.type = type;
        }

        /// <summary>
        /// Reads a message from its text form; text before "[MSG(" and after "MSG]" is ignored.
        /// </summary>
        /// <exception cref="FormatException">the text holds no complete message</exception>
        public NetworkMessage(string message)
        {
            if (message == null)
                throw new FormatException("No network message.");
            int start = message.IndexOf(Start);
            int typeEnd = start < 0 ? -1 : message.IndexOf(TypeEnd, start + Start.Length);
            int end = typeEnd < 0 ? -1 : message.IndexOf(End, typeEnd + TypeEnd.Length);
            if (start < 0 || typeEnd < 0 || end < 0)
                throw new FormatException("No network message: " + message);

            string typeText = message.Substring(start + Start.Length, typeEnd - start - Start.Length).Trim();
            this.type = (NetworkMessageFlag)Enum.Parse(typeof(NetworkMessageFlag), typeText, true);

            string bodyText = message.Substring(typeEnd + TypeEnd.Length, end - typeEnd - TypeEnd.Length);
            this.body = new List<string>();
            if (bodyText.Length > 0)
                this.body.AddRange(bodyText.Split(Separator));
        }

        public NetworkMessageFlag Type
        {
            get { return type; }
        }

        public List<string> Body
        {
            get { return body; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Start);
            sb.Append((int)type);
            sb.Append(TypeEnd);
            for (int i = 0; i < body.Count; i++)
            {
                if (i > 0)
                    sb.Append(Separator);
                sb.Append(body[i]);
            }
            sb.Append(End);
            return sb.ToString();
        }

        public byte[] GetBytes()
        {
            return Encoding.UTF8.GetBytes(ToString());
        }
    }
}
