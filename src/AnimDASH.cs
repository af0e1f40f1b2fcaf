/*
 * Dash state. Init sets the dash flag and spawns a trail effect. Exec leaves START in one frame,
 * plays no motion of its own, and requests KAMAE as soon as the owner reports that its movement
 * has stopped.
 */
using UnityEngine;

public class AnimDASH : AnimBase {
    //--------------------------
    // 変数
    private enum STEP
    {
        START = 0,
        LOOP,
    }

    //-------------------------------------------------------------------------
    public override AnimBase.eANIMNO getAnimNo()
    {
        return AnimBase.eANIMNO.DASH;
    }

    //-------------------------------------------------------------------------
    // 初期化
    public override void Init()
    {
        base.Init();
        this.Owner.HandL(1);
        Utility.setFLAG(ref this.Owner.mAnmF, 0x00000200u);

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
                this.NextStep(this.AnimStep + 1);
                break;
            case (int)STEP.LOOP:
                // Tested every frame, so the dash lasts exactly as long as the owner keeps moving.
                if (Owner.IsMoveStop())
                {
                    Owner.animReq(AnimBase.eANIMNO.KAMAE);
                }
                break;
        }//switch


    }


}
