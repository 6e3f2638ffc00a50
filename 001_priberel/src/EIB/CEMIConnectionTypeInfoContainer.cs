namespace priberel.EIB
{
	/// <summary>
	/// Describes a KNXnet/IP connection type: its code and options for the connection request
	/// information, and the service types of its requests and acknowledges.
	/// </summary>
	public abstract class CEMIConnectionTypeInfoContainer
	{
		public abstract short getConnectionTypeCode();
		public abstract short[] getConnectionOptions();
		public abstract short getRequest();
		public abstract short getAck();
	}
}
