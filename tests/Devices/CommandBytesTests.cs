using System.Text;
using priberel.Helper;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    public class CommandBytesTests
    {
        [Fact]
        public void CatalogueParametersFillTheCommandBytes()
        {
            ValueProcessor processor = new ValueProcessor();

            // a number sent as text into its placeholder
            IxvaraCommand bass = new DeviceMaster4("M4", null, 0).CreateCommand("MasterBass");
            bass.Parameters[0].Value = 9;
            Assert.Equal("aB:9#", Encoding.ASCII.GetString(processor.ProcessValue(bass.Values, bass.Parameters, 0)));

            // a byte taking the control's value
            IxvaraCommand connect = new DeviceOwnDevice("Own", null, 0).CreateCommand("Connect");
            connect.Parameters[0].Value = "%Value%";
            Assert.Equal(new byte[] { 218, 3 }, processor.ProcessValue(connect.Values, connect.Parameters, 3));
            // a value beyond the byte's range is not sent, and the parameter still takes the next value
            processor.ProcessValue(connect.Values, connect.Parameters, 300);
            Assert.Equal(new byte[] { 218, 4 }, processor.ProcessValue(connect.Values, connect.Parameters, 4));
        }
    }
}
