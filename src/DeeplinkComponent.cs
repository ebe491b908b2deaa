/// <summary>
/// What the app was opened with: a notification's type, a promotion (sale and price), a scene to
/// show, a currency reward or a referral. The launch is reported by the tracking component, which
/// then flushes the one-shot values; the promotion and the scene wait for the sale and scene
/// managers, which reset them once shown.
/// </summary>
public class DeeplinkComponent : AppComponent
{
	/// <summary>
	/// The "no promotion" value of Promo.
	/// </summary>
	public static class PromoName
	{
		public const SaleType UNDEFINED = SaleType.SLC_default_saletype;
	}

	public const float DefaultPromoPrice = 1.99f;

	public static SaleType Promo = PromoName.UNDEFINED;
	public static float PromoPrice = DefaultPromoPrice;
	public static string Scene;
	public static string NotificationType;
	public static object CurrentReward;
	public static string Referal;

	public DeeplinkComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "DeeplinkComponent";
	}

	/// <summary>
	/// Clears the values that only describe how this launch happened.
	/// </summary>
	public static void Flush()
	{
		NotificationType = null;
		CurrentReward = null;
		Referal = null;
	}
}
