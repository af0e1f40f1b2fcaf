/*
 * Builds the settings for a battle stage: StageGetter reads a Stagesetting row by its string
 * index, and BattleStageParamsDefault copies the stage name and turn limit into the StageInfo held
 * by the abstract base.
 */
using UnityEngine;

public class StageGetter : ISettingGetter<Stagesetting>
{
    private Stagesetting _data;
    public StageGetter(string index) { _data = table(index); }

    public string index {  get { return _data.index;     } }
    public string name  {  get { return _data.name;      } }
    public int max_turn {  get { return _data.max_turn;  } }
}

public class BattleStageParamsDefault : IBattleStageParams
{
    public BattleStageParamsDefault(int num) : base(num)
    {
        // Getter must exist before SetStage runs, because SetStage reads name and max_turn from
        // it; the base constructor does nothing with num.
        Getter = new StageGetter(num.ToString());
        SetStage(num);
    }

    StageGetter Getter { get; set; }

    protected override void SetStage(int num)
    {
        // Each call replaces info with a new StageInfo instead of editing the old one, and a
        // max_turn of 0 or below becomes 1.
        info = new StageInfo
        {
            stage_name = Getter.name,
            max_turn =(Getter.max_turn > 0) ? Getter.max_turn : 1/*max_turnは0のデータが存在するので1固定*/
        };

        Refresh();
    }

    public override void Refresh()
    {
    }
}


public class StageInfo
{
    public string stage_name;
    public int max_turn;
}

public abstract class IBattleStageParams : InterfaceBSP
{
    public StageInfo info;

    protected abstract void SetStage(int num);

    public abstract void Refresh();

    public IBattleStageParams(int num) { }
}
