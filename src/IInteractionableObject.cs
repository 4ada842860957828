/// <summary>
/// Contract for objects that respond to an interaction through one parameterless call.
/// </summary>
public interface IInteractionableObject
{
    void InteractionEvent();
}
