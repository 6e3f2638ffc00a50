// Stand-in for the zalneria node/port/value publishing library: the local node of this program,
// holding its ports in memory (not the vendor's code).

using System.Collections.Generic;

namespace zalneria
{
    public class c_localNode
    {
        private static c_localNode instance = null;

        public int mNodeType;
        public string mName;
        public string mType;
        public string mDescription;
        public bool mInitialized;

        private List<c_localNodePort> mPorts = new List<c_localNodePort>();

        private c_localNode()
        {
        }

        /// <summary>
        /// There is one local node per program; each call renames it and hands it to the given
        /// zalneria instance, which publishes it.
        /// </summary>
        public static c_localNode getInstance(int nodeType, string name, string type, string description, ref c_zalneria zalneria)
        {
            if (instance == null)
                instance = new c_localNode();
            instance.mNodeType = nodeType;
            instance.mName = name;
            instance.mType = type;
            instance.mDescription = description;
            if (zalneria != null)
                zalneria.mLocalNode = instance;
            return instance;
        }

        public int Count
        {
            get { return mPorts.Count; }
        }

        public c_localNodePort this[int index]
        {
            get { return mPorts[index]; }
        }

        public void clear()
        {
            lock (mPorts)
            {
                mPorts.Clear();
                mInitialized = false;
            }
        }

        /// <summary>
        /// Publishes the port under the address; a port added again only gets the new address.
        /// </summary>
        public void addPort(c_localNodePort port, ushort address)
        {
            lock (mPorts)
            {
                port.mAddressRange.port = address;
                if (!mPorts.Contains(port))
                    mPorts.Add(port);
            }
        }

        /// <summary>
        /// Ends the set-up of the node: from now on its ports are served in address order.
        /// </summary>
        public void initNode()
        {
            lock (mPorts)
            {
                mPorts.Sort(delegate(c_localNodePort a, c_localNodePort b) { return a.address.CompareTo(b.address); });
                mInitialized = true;
            }
        }
    }
}
