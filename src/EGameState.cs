/// <summary>
/// State of the round, in order: ball.cs compares with &lt; Win for "still playing".
/// </summary>
public enum EGameState
{
    None,
    Start,
    Playing,
    Win,
    Lose,
    End
}
