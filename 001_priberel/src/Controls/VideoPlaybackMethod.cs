/*
 * Serializable choice between two video playback backends, WMP and VLC.
 */
namespace priberel.Controls
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public enum VideoPlaybackMethod
    {
        WMP,
        VLC
    }
}
