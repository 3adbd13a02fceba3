/*
 * One destination of the list register on the handy node screens: ID, IP address and port number.
 */
namespace BradeVel.Drivers.KEY_KETH
{
	public struct ListItem
	{
		public uint uiID;
		public string sIPAddress;
		public uint uiPortNo;
	}
}
