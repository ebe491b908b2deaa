// What a popup does when there is no internet.
public enum PuPNoInternetState
{
	None = 0,
	Show,
}
