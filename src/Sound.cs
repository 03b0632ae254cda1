/// <summary>
/// Identifiers for game sounds; AudioManager.PlayEffect receives SoundEffect values.
/// </summary>
public enum Sound
{
	JetFLying,
	JetCrash,
	MainMenu,
	Settings,
	PassBy
}

public enum SoundEffect
{
	Button,
	Fire,
	Missile,
	CrashAlert,
	Explosion,
	Swipe
}
