using System.Collections;

/// <summary>
/// The data of a star base room. Nothing beyond the BaseRoom members is read from it.
/// </summary>
public class StarBaseRoomInfo : BaseRoom
{
	public StarBaseRoomInfo(Hashtable roomData) : base(roomData)
	{
	}
}
