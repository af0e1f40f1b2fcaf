/*
 * Short damage reaction with no motion. Init sets flags and stops movement. Exec leaves START at
 * once, holds in LOOP until AnimTime passes 0.25 seconds, and requests KAMAE from END.
 */
using UnityEngine;

public class AnimDAMAGE_W : AnimBase {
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
        return AnimBase.eANIMNO.DAMAGE_W;
    }

    //-------------------------------------------------------------------------
    // 初期化
    public override void Init()
    {
        base.Init();
        this.Owner.HandL(1);
        Utility.setFLAG(ref this.Owner.mAnmF, 0x00020001u);
        this.Owner.MoveStop();
    }

    //-------------------------------------------------------------------------
    // メイン更新
    public override void Exec()
    {
        base.Exec();
        switch (this.AnimStep)
        {
            case (int)STEP.START:
                //ダメージアニメはつけないので、一旦すぐNEXT
                NextStep(this.AnimStep + 1);
                break;
            case (int)STEP.LOOP:
                // AnimTime counts from entering the state, not from the LOOP step, so the START
                // frame counts toward 0.25 s; at 60 fps LOOP ends around the 15th or 16th frame.
                if (this.AnimTime > 0.25f) {
                    NextStep(this.AnimStep + 1);
                }
                break;
            case (int)STEP.END:
                // The request is repeated on every frame spent in END.
                Owner.animReq(AnimBase.eANIMNO.KAMAE);
                break;
        }

        
    }

}
