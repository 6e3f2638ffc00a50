/*
 * Supplies fixed tunnelling codes: connection type 4, options {2, 0}, request 1056 and acknowledge
 * 1057.
 */
namespace priberel.EIB
{
	public class TunnellingConnectionType : CEMIConnectionTypeInfoContainer
	{
		public override short getConnectionTypeCode()
		{
			return 4;
		}
		public override short[] getConnectionOptions()
		{
			return new short[]
			{
				2,
				0
			};
		}
		public override short getRequest()
		{
			return 1056;
		}
		public override short getAck()
		{
			return 1057;
		}
	}
}
