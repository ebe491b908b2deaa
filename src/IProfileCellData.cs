// One item of a profile list grid (a player, a gift, a wall post...); its cell type picks the plate look.
public interface IProfileCellData
{
	ProfileCellType cellType { get; }
}
