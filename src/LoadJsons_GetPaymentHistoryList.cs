/*
 * Loads the payment history list. The POST body is empty. As the response is parsed,
 * setParamExtension gathers each PaymentHistoryData into historyList, and OnLoad passes that list
 * to onFinish. A not_found status shows a one-button dialog built from a localized message
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 課金履歴一覧を取得
/// </summary>
public class LoadJsons_GetPaymentHistoryList : ILoadJsonUserNlib<JsonData_PaymentHistoryData, PaymentHistoryData>
{
    /// <summary>
    /// The number must equal the status code the server sends, because OnDataStatus compares the
    /// raw int against the cast value.
    /// </summary>
    private enum DataStatus
    {
        not_found = 233001,
    }

    public Action<List<PaymentHistoryData>> onFinish;

    /// <summary>
    /// setParamExtension fills this before OnLoad hands it to the listener.
    /// </summary>
    List<PaymentHistoryData> historyList = new List<PaymentHistoryData>();

    public LoadJsons_GetPaymentHistoryList()
    {
    }

    /// <summary>
    /// 読み込み完了時に呼ばれる
    /// </summary>
    public override void OnLoad()
    {
        base.OnLoad();

        // リスナー引数を設定して返す
        if (onFinish != null && response_container.result_code == 0)
        {
            onFinish.Invoke(historyList);
        }
    }

    /// <summary>
    /// 失敗時に呼ばれる
    /// </summary>
    public override void OnDataStatus(int status)
    {
        string message = null;
        // Any other status leaves message null, so no dialog appears.
        switch (status)
        {
            case (int)DataStatus.not_found:
                message = Messages.get(Purchase.getInstance().transform, 
                    "LoadJsons_GetPaymentHistoryList.not_found");
                break;
        }

        // ダイアログ表示
        if (message != null)
        {
            // The message needs at least three comma-separated parts (title, body and button
            // label), or the index access throws.
            string[] title_caption = message.Split(',');
            Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
            customize.Add(DialogController.selector.submit, new DialogController.Customize
            {
                text = title_caption[2],
                action = () =>
                {
                    // The submit button only closes the dialog.
                    DialogController.setActive(false,false);
                },
            });
            DialogController.setActive(new string[] { title_caption[0], title_caption[1] }, customize);
        }
    }

    /// <summary>
    /// Api名称を返す
    /// </summary>
    public override string getMyApiName()
    {
        return ApiTarget.Name.GetPaymentHistoryList.ToString();
    }

    /// <summary>
    /// Nlib用POSTパラメタを取得
    /// </summary>
    protected override Dictionary<string, object> getNlibPostParameter()
    {
        return new Dictionary<string, object>();
    }

    /// <summary>
    /// 設定時の拡張処理
    /// </summary>
    /// <param name="val"></param>
    protected override void setParamExtension(ref ISetting val)
    {
        // バリューの内容毎に処理内容を分岐させる
        if (val as PaymentHistoryData != null)
        {
            historyList.Add(val as PaymentHistoryData);
        }
        // This runs for every value, matched or not, so base processing is never skipped.
        base.setParamExtension(ref val);
    }

}
