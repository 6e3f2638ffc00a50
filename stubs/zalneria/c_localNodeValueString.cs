// Stand-in for the zalneria node/port/value publishing library: a value kept in memory as a
// number within [min, max] together with its text (not the vendor's code).

using System;
using System.Globalization;

namespace zalneria
{
    public class c_localNodeValueString : c_localNodeValue
    {
        protected int mMin;
        protected int mMax;
        protected int mValue;
        protected string mValueStr;

        public c_localNodeValueString(string name, string unit, int min, int max, int address)
            : base(name, unit, address)
        {
            mMin = min;
            mMax = max;
            mValue = min;
            mValueStr = "";
        }

        public override int Value
        {
            get { return mValue; }
        }

        public override string ValueString
        {
            get { return mValueStr; }
        }

        /// <summary>
        /// Numbers are clamped to [min, max] and their text is kept too; a text that is no number
        /// is kept as text and leaves the number unchanged.
        /// </summary>
        public override void setValue(object value)
        {
            if (value == null)
                return;
            string text = value as string;
            if (text != null)
            {
                mValueStr = text;
                int number;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    mValue = Clamp(number);
                return;
            }
            mValue = Clamp(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            mValueStr = mValue.ToString(CultureInfo.InvariantCulture);
        }

        private int Clamp(long number)
        {
            if (mMax >= mMin)
            {
                if (number < mMin)
                    return mMin;
                if (number > mMax)
                    return mMax;
            }
            return (int)number;
        }
    }
}
