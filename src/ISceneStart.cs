/// <summary>
/// Declares one parameterless callback, OnSceneStart, which implementers provide for callers to
/// invoke.
/// </summary>
public interface ISceneStart
{
    void OnSceneStart();
}
