/// <summary>
/// Three effect kinds, with nothing first, so it is the default value.
/// </summary>
public enum EffectType
{
	nothing,
	lightning,
	fireball
}
