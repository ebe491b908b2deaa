// The game's grid: NGUI's UIGrid, used where the layout also centres its lines (UIGrid.center).
public class UIGridPlus : UIGrid
{
}
