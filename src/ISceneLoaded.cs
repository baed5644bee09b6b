/// <summary>
/// Declares one parameterless callback, OnSceneLoaded, which implementers provide for callers to
/// invoke.
/// </summary>
public interface ISceneLoaded
{
    void OnSceneLoaded();
}
