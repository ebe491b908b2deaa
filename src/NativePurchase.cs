// A purchase as the device's store reported it: the product (sku), the transaction token, the app's
// package name and whether the store took the payment.
public class NativePurchase
{
	public string Sku { get; private set; }
	public string Token { get; private set; }
	public string PackageName { get; private set; }
	public bool Paid { get; private set; }

	public NativePurchase(string sku, string token, string packageName, bool paid)
	{
		Sku = sku;
		Token = token;
		PackageName = packageName;
		Paid = paid;
	}

	public override string ToString()
	{
		return "[NativePurchase " + Sku + " " + (Paid ? "paid " + Token : "not paid") + "]";
	}
}
