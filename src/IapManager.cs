/*
 * Starts in-app purchases through a native function linked into the app ("__Internal"); the
 * constants name the result codes a purchase can report.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class IapManager
{
    [DllImport("__Internal")]
    private static extern void _purchase(string itemId);

    private const int SIAPPurchSuccess = 0; //购买成功
    private const int SIAPPurchFailed = 1; //购买失败
    private const int SIAPPurchCancle = 2; //取消购买
    private const int SIAPPurchVerFailed = 3; //订单校验失败
    private const int SIAPPurchVerSuccess = 4; //订单校验成功
    private const int SIAPPurchNotArrow = 5; //不允许内购

    private void iapCallBack(string result)
    {
        Debug.Log("iap result:" + result);
        // The result string is split on '#', and its second field is parsed as the state code.
        int buyState = int.Parse(result.Split('#')[1]);
    }

    private void iapRetoreCallBack(string result)
    {
    }

    public static void purchase(string itemId)
    {
        _purchase(itemId);
    }
}
