// Which package the store puts first.
public enum PackagePreference
{
	Undefined = 0,
	LAST_PURCHASE,
}
