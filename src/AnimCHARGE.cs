/*
 * Charge pose state. Init sets hand and animation flags and stops the owner's movement unless the
 * battle is in all-reflect mode. Exec plays the pose once with a voice. For player-tagged owners
 * it replaces the charge effect and stores it as the battle's player marker, then waits for the
 * pose length before requesting AnimReqName. getAnimNo reports SUPPORT.
 */
using UnityEngine;

public class AnimCHARGE : AnimBase {
    //--------------------------
    // 変数
    enum STEP
    {
        START = 0,
        LOOP,
    }
    //-------------------------------------------------------------------------
    public override AnimBase.eANIMNO getAnimNo()
    {
        return eANIMNO.SUPPORT;
    }

    //-------------------------------------------------------------------------
    // 初期化
    public override void Init()
    {
        base.Init();
        this.Owner.HandL(1);
        Utility.setFLAG(ref this.Owner.mAnmF, 0x00000001u);

        //reflectmodeの時は移動停止しない
        if (SystemBase<BattleSystem>.Instance.AllReflectMode==false)
        {
            Owner.MoveStop();
        }
    }

    //-------------------------------------------------------------------------
    // メイン更新
    public override void Exec()
    {
        base.Exec();
        switch (this.AnimStep)
        {
            case (int)STEP.START:
                if (this.animation != null)
                {
                    MotionPlay("SpiritPose");
                    this.AnimEndTime = this.animation["SpiritPose"].length;
                }
                SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(Owner.ChrType), "charge_voice");

                // An exact tag-string comparison; only objects tagged Players get the effect and
                // the marker.
                if (this.Owner.tag == "Players")
                {
                    //チャージエフェクト
                    SystemBase<EffectControlSystem>.Instance.RemoveEft(this.Owner.gameObject, "eff_cm_2302_00");
                    SystemBase<BattleSystem>.Instance.PlMarker = SystemBase<EffectControlSystem>.Instance.CreateEft(this.Owner.gameObject, "eff_cm_2302_00", "Infinite");
                }

                this.NextStep(this.AnimStep + 1);
                break;
            case (int)STEP.LOOP:
                // The return value is ignored; the request inside AnimEndCheck is the only effect
                // used.
                this.AnimEndCheck();
                break;
        }//switch


    }


}
