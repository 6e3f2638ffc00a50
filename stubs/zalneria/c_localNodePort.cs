// Stand-in for the zalneria node/port/value publishing library: a port of a node holds an
// ordered list of values in memory (not the vendor's code).

using System.Collections.Generic;

namespace zalneria
{
    public class c_localNodePort
    {
        public string mName;
        public string mType;
        public string mDescription;
        public c_rw mReadWrite;
        public c_datatype mDatatype;
        public bool[] mFlags;
        public c_addressRange mAddressRange = new c_addressRange();
        /// <summary>
        /// Address of the port this one belongs to (e.g. the page port of a control port).
        /// </summary>
        public ushort parent;

        private List<c_localNodeValue> mValues = new List<c_localNodeValue>();

        public c_localNodePort(string name, string type, string description, c_rw readWrite, c_datatype datatype, bool flag1, bool flag2, bool flag3)
        {
            mName = name;
            mType = type;
            mDescription = description;
            mReadWrite = readWrite;
            mDatatype = datatype;
            mFlags = new bool[] { flag1, flag2, flag3 };
        }

        /// <summary>
        /// The address the node published this port under.
        /// </summary>
        public ushort address
        {
            get { return mAddressRange.port; }
        }

        public void addValue(c_localNodeValue value)
        {
            lock (mValues)
            {
                mValues.Add(value);
            }
        }

        /// <summary>
        /// The number of the value at the index; 0 for an index the port does not have.
        /// </summary>
        public int getValue(int index)
        {
            lock (mValues)
            {
                if (index < 0 || index >= mValues.Count)
                    return 0;
                return mValues[index].Value;
            }
        }

        /// <summary>
        /// Writes values[0..] into the port's values start..stop; indexes the port does not have
        /// are skipped.
        /// </summary>
        public void setValuesRange(int start, int stop, object[] values)
        {
            if (values == null)
                return;
            lock (mValues)
            {
                for (int i = start; i <= stop; i++)
                {
                    int j = i - start;
                    if (i >= 0 && i < mValues.Count && j < values.Length)
                        mValues[i].setValue(values[j]);
                }
            }
        }
    }
}
