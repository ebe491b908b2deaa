// Which window shows a sale; sent by the server as an int.
public enum SaleWindowType
{
	SLC_default_salewindow = 0,
}
