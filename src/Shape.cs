/// <summary>
/// Shape kinds used to key unlocked skins and shop skin pickers.
/// </summary>
public enum Shape {
	CUBE,
	SPHERE,
	PYRAMID,
	STAR,
}
