/// <summary>
/// The rows of a master table T, keyed by their index (e.g. JsonData_GetMst&lt;MstMonster&gt; by monster id).
/// </summary>
public class JsonData_GetMst<T> : ISettingGetter<T> where T : class, new()
{
}
