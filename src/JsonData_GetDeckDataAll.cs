using LitJson;

/// <summary>
/// Key type of the loader of every team of the player.
/// </summary>
public class JsonData_GetDeckDataAll : JsonData { }
