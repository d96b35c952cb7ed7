/// <summary>
/// Round outcome given to GameOver: Win at the ground, Fail on a black piece.
/// </summary>
public enum EndGameType
{
    Win,
    Fail
}
