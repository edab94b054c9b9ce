/// <summary>
/// Lists the kinds of obstacle that the game tells apart.
/// </summary>
public enum ObstacleType {
	WALL,
	METAMORPHER,
	INVERTER,
	WALL_LIGHT_SPEED,
}
