/// <summary>
/// The card detail panel the monster screens open on a card (CardDetailBase: art, name, number,
/// lock, enlarged view and the "new" flag).
/// </summary>
public class NormalCardDetail : CardDetailBase
{
}
