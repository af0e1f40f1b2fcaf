/// <summary>
/// Battle stage parameters (the base of IBattleStageParams).
/// </summary>
public interface InterfaceBSP
{
}
