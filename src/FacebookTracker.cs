/// <summary>
/// The Facebook app-events destination.
/// </summary>
public class FacebookTracker : Tracker
{
}
