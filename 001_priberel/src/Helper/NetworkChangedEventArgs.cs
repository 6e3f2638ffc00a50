/*
 * Event data carrying an ArrayList of networks; the list passed to the constructor is stored and
 * returned by Networks without copying.
 */
namespace priberel.Helper
{
    using System;
    using System.Collections;

    public class NetworkChangedEventArgs : EventArgs
    {
        private ArrayList networkList;

        public NetworkChangedEventArgs(ArrayList networks)
        {
            this.networkList = networks;
        }

        public ArrayList Networks
        {
            get
            {
                return this.networkList;
            }
        }
    }
}
