/*
 * Reader states numbered exactly as in PCControlReadMode, but kept as a distinct type.
 */
namespace priberel.DeviceProtocols
{
    internal enum WingsReadMode
    {
        MsgOpenExpectBody = 3,
        MsgOpenExpectFlag = 2,
        MsgOpenExpectLength = 1,
        Normal = 0
    }
}
