/// <summary>
/// Dispatcher for UI events, keyed by string name with an object array as payload.
/// </summary>
public class UIDispatcher : DispatcherBase<UIDispatcher, object[], string>
{
    public UIDispatcher() : base(){}
}
