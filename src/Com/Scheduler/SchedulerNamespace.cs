// Holds nothing the game calls: the game imports namespace Com.Scheduler without using a type from it.
namespace Com.Scheduler
{
	internal static class SchedulerNamespace
	{
	}
}
