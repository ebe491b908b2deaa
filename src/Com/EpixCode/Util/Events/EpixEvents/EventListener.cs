// One subscription kept by EventExtension: who listens, what it calls and in which order.
using System;

namespace Com.EpixCode.Util.Events.EpixEvents
{
	public class EventListener
	{
		public object listener;
		public Action<IEventObject> callback;
		/// <summary>Higher runs first.</summary>
		public int priority;
	}
}
