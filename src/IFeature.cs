// A feature manager that FD can register, look up and call into; it says whether the feature is available now.
public interface IFeature
{
	bool IsAvailable { get; }
}
