// Marks the bonus wheel's tally panel, which the wheel window keeps a reference to for its closing animation.
using UnityEngine;

public class BonusWheelTallyCloseAnimation : MonoBehaviour
{
}
