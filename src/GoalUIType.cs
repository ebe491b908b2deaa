// How a daily goal shows in its panel: plain text or with a button that takes the player somewhere.
public enum GoalUIType
{
	Text,
	DefaultButton,
	MachineButton,
	StoreButton,
	FacebookButton,
	TwitterButton
}
