/*
 * Event delegate signature for RSS reader errors, passing RssReaderErrorEventArgs.
 */
namespace priberel.Helper
{
    using System.Runtime.CompilerServices;

    public delegate void RssReaderErrorEventHandler(object sender, RssReaderErrorEventArgs e);
}
