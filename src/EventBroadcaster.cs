/// <summary>
/// Game-wide events. An enemy soldier calls EnemySoldierDestroyed when it dies.
/// </summary>
public static class EventBroadcaster {

	public delegate void EnemySoldierDestroyedEvent();
	public static event EnemySoldierDestroyedEvent EnemySoldierDestroyedEventMsg;

	public static void EnemySoldierDestroyed()
	{
		if(EnemySoldierDestroyedEventMsg != null)
			EnemySoldierDestroyedEventMsg();
	}
}
