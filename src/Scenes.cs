/// <summary>
/// Holds the Main scene's name, which Host compares against to choose what to build.
/// </summary>
public static class Scenes
{
    public const string MainScene = "Main";
}
