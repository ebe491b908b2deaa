// The player's level bar in the game scene: level and progress labels, the slider and its effect,
// and the frictionless level-up that plays from it.
using UnityEngine;

public class PlayerExperienceBar : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel percentLabel;
	public UILabel expUntilNextLevelLabel;
	public UISlider slider;
	public SliderParticleEffect sliderEffect;
	public LevelupFrictionless levelupFrictionless;
}
