/// <summary>
/// Adds no members, so it behaves exactly like its base popup class.
/// </summary>
public class JulyJackpotSalePopup : EasterSalePopup
{
}
