/*
 * Plays the attack motion once, asks for an attack voice for the owner's character type, then
 * waits until the clip length has passed before handing off to the state named in AnimReqName.
 */
using UnityEngine;

public class AnimATK_W : AnimBase {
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
        return AnimBase.eANIMNO.ATK_W;
    }

    //-------------------------------------------------------------------------
    // 初期化
    public override void Init()
    {
        base.Init();
    }

    //-------------------------------------------------------------------------
    // メイン更新
    public override void Exec()
    {
        base.Exec();
        switch (this.AnimStep)
        {
            case (int)AnimATK_W.STEP.START:
                if (this.animation != null)
                {
                    MotionPlay("Attack", 0f, 1f);
                    // The clip length becomes the end time; if there is no animation component,
                    // AnimEndTime keeps its earlier value (-1 after Awake), and AnimEndCheck never
                    // fires.
                    this.AnimEndTime = this.animation["Attack"].length;
                }

                SystemBase<AudioManager2>.Instance.ReqVoice(LoadJsons_VoiceSetting.Get(this.Owner.ChrType), "hitpve_voice");

                // START lasts a single frame, so the motion and the voice are requested only once.
                this.NextStep(this.AnimStep + 1);
                break;
            case (int)AnimATK_W.STEP.LOOP:
                this.AnimEndCheck();
                break;
        }//switch


    }


}
