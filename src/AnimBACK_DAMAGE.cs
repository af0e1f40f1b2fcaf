/*
 * Drives the backward damage reaction. Init sets hand and animation flags on the owner and spawns
 * a trail effect. Exec then starts a looping damage motion with a voice, passes through LOOP in
 * one frame, and stays in END until the owner's movement stops, when it requests KAMAE.
 */
using UnityEngine;

public class AnimBACK_DAMAGE : AnimBase {
    //--------------------------
    // 変数
    enum STEP
    {
        START = 0,
        LOOP,
        END,
    }
    //-------------------------------------------------------------------------
    public override AnimBase.eANIMNO getAnimNo()
    {
        return AnimBase.eANIMNO.BACK_DAMAGE;
    }

    //-------------------------------------------------------------------------
    // 初期化
    public override void Init()
    {
        base.Init();
        Owner.HandL(1);
        Utility.setFLAG(ref Owner.mAnmF, 0x00020001u);

        Owner.CreateTrailEft(getAnimNo());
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
                    // No clip length is read here, so AnimEndTime is left alone and the owner's
                    // movement decides when the state ends, not time.
                    MotionPlay("DamageBack_Loop");
                }
                SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(Owner.ChrType), "damage_voice");

                this.NextStep(this.AnimStep + 1);
                break;
            case (int)STEP.LOOP:
                this.NextStep(this.AnimStep + 1);
                break;
            case (int)STEP.END:
                // This is tested every frame, so the reaction lasts for as long as the owner keeps
                // moving.
                if (Owner.IsMoveStop())
                {
                    Owner.animReq(AnimBase.eANIMNO.KAMAE);
                }
                break;
        }//switch

    }

}
