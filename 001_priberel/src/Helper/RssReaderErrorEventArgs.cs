/*
 * Event data holding one error message string, which handlers can both read and replace through
 * Message.
 */
namespace priberel.Helper
{
    using System;

    public class RssReaderErrorEventArgs : EventArgs
    {
        private string message;

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }
    }
}
