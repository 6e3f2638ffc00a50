using System;
using System.Globalization;
using System.Threading;
using priberel.EIB;
using Xunit;

namespace Tests.Devices
{
    /// <summary>KNX data points: what each xlator puts on the bus for a written value, and reads back.</summary>
    public class KnxDataPointTests : IDisposable
    {
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public KnxDataPointTests() { Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; }

        public void Dispose() { Thread.CurrentThread.CurrentCulture = culture; }

        static PointPDUXlator X(string kind)
        {
            switch (kind)
            {
                case "switch": return new PointPDUXlator_Boolean { pointType_Minor = PointPDUXlator_Boolean.DPT_SWITCH };
                case "bit": return new PointPDUXlator_Boolean { pointType_Minor = PointPDUXlator_Boolean.DPT_NONE };
                case "scaling": return new PointPDUXlator_8BitUnsigned { pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_SCALING };
                case "angle": return new PointPDUXlator_8BitUnsigned { pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_ANGLE };
                case "byte": return new PointPDUXlator_8BitUnsigned { pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE };
                case "float": return new PointPDUXlator_2ByteFloat { pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE };
                case "dimming": return new PointPDUXlator_3BitControlled { pointType_Minor = PointPDUXlator_3BitControlled.DPT_Control_Dimming };
                case "counter": return new PointPDUXlator_4ByteUnsigned { pointType_Minor = PointPDUXlator_4ByteUnsigned.DPT_VALUE_4_UCOUNT };
                default: return new PointPDUXlator_String { pointType_Minor = PointPDUXlator_String.DPT_String_ASCII };
            }
        }

        [Fact]
        public void EveryXlatorEncodesWrittenValues()
        {
            string[,] cases =
            {
                { "switch", "On", "00-81" }, { "switch", "Off", "00-80" }, { "bit", "1", "00-81" },
                { "scaling", "100", "00-80-FF" }, { "scaling", "50", "00-80-7F" }, { "angle", "360", "00-80-FF" }, { "byte", "42", "00-80-2A" },
                { "float", "21.5", "00-80-0C-33" }, { "float", "-30", "00-80-8A-24" }, { "float", "0", "00-80-00-00" },
                { "dimming", "Increase 3", "00-8B" }, { "dimming", "-2", "00-82" }, { "dimming", "9", "00-89" },
                { "counter", "305419896", "00-80-12-34-56-78" },
                { "text", "Hi", "00-80-48-69-00-00-00-00-00-00-00-00-00-00-00-00" },
            };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                PointPDUXlator x = X(cases[i, 0]);
                x.setServiceType(2);
                x.setASDUfromString(cases[i, 1]);
                Assert.True(cases[i, 2] == Kit.Hex(x.getAPDUByteArray()), cases[i, 0] + " " + cases[i, 1] + " gave " + Kit.Hex(x.getAPDUByteArray()));
            }
            // A read request carries no value.
            PointPDUXlator read = X("float");
            read.setServiceType(0);
            Assert.Equal("00-00", Kit.Hex(read.getAPDUByteArray()));
        }

        [Fact]
        public void EveryXlatorDecodesReceivedTelegrams()
        {
            string[,] cases =
            {
                { "switch", "00-81", "On", "128" }, { "bit", "00-40", "0", "64" },
                { "scaling", "00-80-80", "50 %", "128" }, { "byte", "00-40-2A", "42 ", "64" },
                { "float", "00-80-0C-33", "21.5 ", "128" }, { "float", "00-80-8A-24", "-30 ", "128" },
                { "dimming", "00-83", "Decrease 3", "128" },
                { "counter", "00-80-12-34-56-78", "305419896 counter pulses", "128" },
                { "text", "00-80-4F-4B-00-00-00-00-00-00-00-00-00-00-00-00", "OK", "128" },
            };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                PointPDUXlator x = X(cases[i, 0]);
                x.setAPDUByteArray(Kit.Bytes(cases[i, 1]));
                Assert.True(cases[i, 2] == x.getASDUasString(), cases[i, 0] + " " + cases[i, 1] + " gave '" + x.getASDUasString() + "'");
                Assert.Equal(cases[i, 3], x.getServiceType().ToString());
            }
        }

        [Fact]
        public void XlatorsRefuseValuesTheirTypeCannotCarry()
        {
            Assert.ThrowsAny<Exception>(() => X("switch").setASDUfromString("1"));
            Assert.ThrowsAny<Exception>(() => X("dimming").setASDUfromString("+9"));
            Assert.ThrowsAny<Exception>(() => X("dimming").setASDUfromString("Up 2"));
            Assert.ThrowsAny<Exception>(() => X("float").setASDUfromString("warm"));
            Assert.ThrowsAny<Exception>(() => X("counter").setASDUfromString("-1"));
            Assert.ThrowsAny<Exception>(() => X("text").setASDUfromString("fifteen chars!!"));
            Assert.ThrowsAny<Exception>(() => X("byte").setAPDUByteArray(new byte[] { 0x00 }));
        }
    }
}
