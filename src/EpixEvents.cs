// The event types of EventExtension's dispatch: the event object listeners receive and the execution order a listener may ask for.
public static class EpixEvents
{
	public enum ExecutionOrder
	{
		Normal = 0
	}

	public class EventObject : IEventObject
	{
		public string EventName { get; private set; }
		public object Dispatcher { get; private set; }

		public EventObject(string eventName, object dispatcher)
		{
			EventName = eventName;
			Dispatcher = dispatcher;
		}
	}
}
