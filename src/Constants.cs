/// <summary>
/// Shared values; Mode matches MovementController's MODE_NEUTRAL, MODE_RUNNING and MODE_PAUSE.
/// </summary>
public static class Constants
{
    public enum Mode
    {
        Neutral = 0,
        Play = 1,
        Pause = 2
    }
}
