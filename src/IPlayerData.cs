/// <summary>
/// Lets a component write its state into a PlayerData and read it back from one.
/// </summary>
public interface IPlayerData {
    PlayerData Save(PlayerData playerData);
    void Load(PlayerData playerData);
}
