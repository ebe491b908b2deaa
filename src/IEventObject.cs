// What an event listener receives: the event's name and the object that dispatched it.
public interface IEventObject
{
	string EventName { get; }
	object Dispatcher { get; }
}
