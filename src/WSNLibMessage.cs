/// <summary>
/// The envelope of every packet on the room connection: type is "SYS" or "USER", id numbers the user
/// messages (0 for system ones) and body is the JSON text of the event's data.
/// </summary>
public class WSNLibMessage {
	public int id { get; set; }
	public string type { get; set; }
	public string eventId { get; set; }
	public string body { get; set; }
}
