/// <summary>
/// Plain data holder for one killed enemy: its name (empty by default), money, treasure kind (NONE
/// by default) and the wave it died in, each exposed through an unchecked get/set property.
/// </summary>
public class KillEnemyData
{
    private string mName = string.Empty;
    private int mMoney;
    private ChrDefine.eTreasure mTreasureKind = ChrDefine.eTreasure.NONE;
    private int mDeadWave;

    public string Name
    {
        get { return mName; }
        set { this.mName = value; }
    }

    public int Money
    {
        get { return mMoney; }
        set { this.mMoney = value; }
    }

    public ChrDefine.eTreasure TreasureKind
    {
        get { return mTreasureKind; }
        set { this.mTreasureKind = value; }
    }

    public int DeadWave
    {
        get { return mDeadWave; }
        set { this.mDeadWave = value; }
    }
}
