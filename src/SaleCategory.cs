// Families of sale the sales handler rolls between.
public enum SaleCategory
{
	TimedSale = 0,
	Reminder,
	Subscription,
}
