/*
 * Reader states: Normal is 0, and the open-message states expect length (1), flag (2) and body
 * (3).
 */
namespace priberel.DeviceProtocols
{
    internal enum PCControlReadMode
    {
        MsgOpenExpectBody = 3,
        MsgOpenExpectFlag = 2,
        MsgOpenExpectLength = 1,
        Normal = 0
    }
}
