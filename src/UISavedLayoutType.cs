// Screen layouts the saved UI layouts switch between; 0 is landscape (callers compare the layout with 0).
public enum UISavedLayoutType
{
	Landscape = 0,
	Portrait = 1,
}
