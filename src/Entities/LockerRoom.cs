/// <summary>
/// Reply of locker_room.php (init).
/// </summary>
public class LockerRoom
{
	public Avater avatar;
}
