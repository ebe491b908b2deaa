/// <summary>
/// The Amplitude analytics destination, set up with the app's key and the device id.
/// </summary>
public class AmplitudePlugin : Tracker
{
	private readonly string apiKey;

	public AmplitudePlugin(string apiKey, string deviceId)
	{
		this.apiKey = apiKey;
		identify(deviceId);
	}
}
