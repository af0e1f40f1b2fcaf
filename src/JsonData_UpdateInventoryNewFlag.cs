using LitJson;

/// <summary>
/// サーバーのカードの新規獲得表示を消します
/// </summary>
public class JsonData_UpdateInventoryNewFlag : JsonData { }
