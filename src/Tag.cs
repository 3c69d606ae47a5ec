using UnityEngine;

/// <summary>
/// nameof makes each value its own field name, which must match the project's tag name exactly.
/// </summary>
public static class Tag
{
    public static readonly string Untagged = nameof(Untagged);
    public static readonly string Respawn = nameof(Respawn);
    public static readonly string Finish = nameof(Finish);
    public static readonly string EditorOnly = nameof(EditorOnly);
    public static readonly string MainCamera = nameof(MainCamera);
    public static readonly string Player = nameof(Player);
    public static readonly string GameController = nameof(GameController);
}
