/// <summary>
/// Empty MonoBehaviour with no fields or methods, so it adds no behavior.
/// </summary>
public class BetTip : UnityEngine.MonoBehaviour
{
}
