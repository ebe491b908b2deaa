// The grid of the legacy in-game menu; lays its items out as NGUI's UIGrid does.
public class MenuGrid : UIGrid
{
}
