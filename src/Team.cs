/// <summary>
/// The side a player plays for; the spawner sends it with the player's instantiation data (as an
/// int) and the survival mode scores by it. Red and Blue match the room's RedScore and BlueScore.
/// </summary>
public enum Team
{
    Red,
    Blue
}
