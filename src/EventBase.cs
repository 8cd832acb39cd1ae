/// <summary>
/// Named event with an untyped payload. The parameterless constructor names the event after the
/// runtime type's full name, so each subclass gets a distinct name without passing one.
/// </summary>
public class EventBase
{
    public object eventValue;
    public string sEventName;

    public EventBase()
    {
        sEventName = GetType().FullName;
    }

    /// <summary>
    /// This overload sets both fields, so the name need not match any type.
    /// </summary>
    public EventBase(string eventName, object ev)
    {
        this.eventValue = ev;
        this.sEventName = eventName;
    }
}
