// Whether a sound lowers the music while it plays.
public enum SoundDuckingSetting
{
	Duck = 0,
	DoNotDuck,
}
