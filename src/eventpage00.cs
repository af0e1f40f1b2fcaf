/// <summary>
/// Location with no behavior beyond LocationDefault and an empty constructor.
/// </summary>
public class EventPage00 : LocationDefault<EventPage00> {
    public EventPage00()
    {
    }

}
