/*
 * Plays a one-shot damage motion with a damage voice. Once the clip length has passed, it requests
 * AnimReqName, unless a particular bit is set in the owner's mChrF; with that bit set it stays in
 * LOOP and requests nothing.
 */
using UnityEngine;

public class AnimDAMAGE_BUTT : AnimBase {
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
        return AnimBase.eANIMNO.DAMAGE_BUTT;
    }

    //-------------------------------------------------------------------------
    // 初期化
    public override void Init()
    {
        base.Init();
        this.Owner.HandL(1);
        Utility.setFLAG(ref this.Owner.mAnmF, 0x00020001u);
    }

    //-------------------------------------------------------------------------
    // メイン更新
    public override void Exec()
    {
        base.Exec();
        switch (this.AnimStep)
        {
            case (int)STEP.START:
                if( this.animation != null) {
                    this.MotionPlay( "Butt001" );

                    this.AnimEndTime = this.animation[ "Butt001" ].length;
                }
                this.NextStep( this.AnimStep + 1 );
                SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(Owner.ChrType), "damage_voice");

                break;
            case (int)STEP.LOOP:
                // The same end test as AnimBase.AnimEndCheck, written out here so the flag check
                // below can gate the request.
                if (this.AnimEndTime >= 0 && this.AnimTime >= this.AnimEndTime && this.AnimReqName.Length > 0)
                {
                    //次の行動指定があった場合はアニメーションを通さない
                    if (!Utility.tstFLAG(this.Owner.mChrF, 0x00080000u))
                    {                    
                        Owner.animReq(this.AnimReqName);
                    }
                }
                break;
        }//switch

        
    }

}
