using System;
using System.Collections.Generic;

/// <summary>
/// エネルギー回復取得監視.
/// </summary>
public class LoadJsons_RecoveryEnergy : ILoadJsonUserNlib<JsonData_RecoveryEnergy, RecoveryEnergy>
{
    /// <summary>
    /// 取得待ち終了時デリゲート.
    /// </summary>
    public Action <RecoveryEnergy> onFinish;
    // 戻り値保存先.
    private RecoveryEnergy result;

    /// <summary>
    /// 取得データステータス
    /// </summary>
    private enum DataStatus
    {
        not_enough_pay_stone = 272001,  // 有償石不足
        stamina_max = 272002,           // スタミナ満タン
    }

    /// <summary>
    /// API名を返却.
    /// </summary>
    /// <returns>
    /// API名.
    /// </returns>
    public override string getMyApiName() {
        return ApiTarget.Name.RecoveryEnergy.ToString();
    }
    
    /// <summary>
    /// 読み込み完了時処理.
    /// </summary>
    public override void OnLoad()
    {
        base.OnLoad();
        // callAPI<T> sets no onFinish, so it is optional; result may be null if the returned value
        // was not a RecoveryEnergy.
        if (onFinish != null) onFinish(result);
    }
    
    /// <summary>
    /// jsonステータス監視.
    /// </summary>
    /// <param name="status">
    /// ステータス.
    /// </param>
    public override void OnDataStatus(int status)
    {
        string message = null;
        
        switch(status)
        {
            case (int)DataStatus.not_enough_pay_stone:
                message = Messages.get(BackGroundFrame.getInstance().transform,"LoadJsons_RecoveryEnergy.not_enough_pay_stone");
                break;
            case (int)DataStatus.stamina_max:
                message = Messages.get(BackGroundFrame.getInstance().transform, "LoadJsons_RecoveryEnergy.stamina_max");
                break;
            // Any other status, including unknown codes, shows the general error message.
            default:
                message = Messages.get(BackGroundFrame.getInstance().transform, "LoadJsons_RecoveryEnergy.default");
                break;
        }
        
        if(message!=null){
            // The localized text is split on commas into title, body and button label, so it must
            // hold at least three parts or indexing throws; a comma inside the title or body would
            // shift the parts.
            string[] texts = message.Split(',');
            DialogController.setActive(new[] { texts[0], texts[1] }, new Dictionary<DialogController.selector, DialogController.Customize>{
                { DialogController.selector.submit, new DialogController.Customize { text = texts[2], action = () => DialogController.setActive(false, false) } }
            });
        }
    }

    /// <summary>
    /// nlib用文字列パラメータを返却.
    /// </summary>
    /// <returns>
    /// nlib文字列パラメータ.
    /// </returns>
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        return new Dictionary<string, object>();
    }

    /// <summary>
    /// 拡張処理
    /// </summary>
    /// <param name="val"> 戻り値 </param>
    protected override void setParamExtension(ref ISetting val)
    {
        base.setParamExtension(ref val);
        // 戻り値を代入
        result = val as RecoveryEnergy;
    }
}
