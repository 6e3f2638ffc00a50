/*
 * Contract for a text control that holds text, can carry an RSS feed, and can stop its own
 * playback.
 */
namespace priberel.Controls
{
    using priberel.AppCode;
    using System.Runtime.CompilerServices;

    public interface ITextfield
    {
        void StopPlaybackIndividual(bool alsoStopPlaylist, bool setImageToNull, bool force);
        void UpdateText(string text);

        string Text { get; set; }

        IxvaraRSSFeed RSSFeed { get; set; }
    }
}
