/*
 * Internal contract for a component with a readable, settable integer volume.
 */
namespace priberel.Helper
{
    internal interface IAudioControl
    {
        int Volume { get; set; }
    }
}
