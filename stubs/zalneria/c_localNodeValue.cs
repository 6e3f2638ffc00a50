// Stand-in for the zalneria node/port/value publishing library: base of every value a port
// publishes; the owner of the value decides how it is read and written (not the vendor's code).

namespace zalneria
{
    public abstract class c_localNodeValue
    {
        protected string mName;
        protected string mUnit;
        protected int mAddress;

        protected c_localNodeValue(string name, string unit, int address)
        {
            mName = name;
            mUnit = unit;
            mAddress = address;
        }

        public abstract int Value { get; }

        public abstract string ValueString { get; }

        /// <summary>
        /// Called when a peer writes the value through the port.
        /// </summary>
        public abstract void setValue(object value);
    }
}
