/// <summary>
/// Declares one parameterless callback, OnUpdate, which implementers provide for callers to invoke.
/// </summary>
public interface IUpdate
{
    void OnUpdate();
}
