// Stand-in for the zalneria node/port/value publishing library: the library instance. There is
// no network here; it keeps its configuration folder and the announced node in memory
// (not the vendor's code).

namespace zalneria
{
    public class c_zalneria
    {
        private static c_zalneria instance = null;

        public string mConfigPath;
        public bool mInitialized;
        public c_localNode mLocalNode;
        public bool mNodeAnnounced;

        private c_zalneria()
        {
        }

        public static c_zalneria getInstance()
        {
            if (instance == null)
                instance = new c_zalneria();
            return instance;
        }

        public void zalneriaInit(string configPath)
        {
            mConfigPath = configPath;
            mInitialized = true;
        }

        /// <summary>
        /// Publishes the local node; only an initialised library with a set-up node can do so.
        /// </summary>
        public void announceNewNode()
        {
            mNodeAnnounced = mInitialized && mLocalNode != null && mLocalNode.mInitialized;
        }

        public void exit()
        {
            mNodeAnnounced = false;
            mInitialized = false;
        }
    }
}
