// Stand-in for the UPnP service class of the Windows UPnP COM library (UPNPLib): a service keeps
// its type and id and hands each action to the handler it was given (not the vendor's code).

using System;

namespace UPNPLib
{
    /// <summary>
    /// Runs one action: gets the action name and the in-arguments, may fill the out-arguments and
    /// returns the action's return value.
    /// </summary>
    public delegate object UPnPActionHandler(string actionName, object inArgs, ref object outArgs);

    public class UPnPService
    {
        private string serviceTypeIdentifier;
        private UPnPActionHandler actionHandler;

        public UPnPService(string serviceTypeIdentifier, UPnPActionHandler actionHandler)
        {
            this.serviceTypeIdentifier = serviceTypeIdentifier;
            this.actionHandler = actionHandler;
        }

        public string ServiceTypeIdentifier
        {
            get { return serviceTypeIdentifier; }
        }

        /// <summary>
        /// Without a handler there is no device behind the service, so the call fails as a COM
        /// call to an unreachable device does.
        /// </summary>
        public object InvokeAction(string bstrActionName, object vInActionArgs, ref object pvOutActionArgs)
        {
            if (actionHandler == null)
                throw new InvalidOperationException("The UPnP device of service " + serviceTypeIdentifier + " does not answer action " + bstrActionName + ".");
            return actionHandler(bstrActionName, vInActionArgs, ref pvOutActionArgs);
        }
    }
}
