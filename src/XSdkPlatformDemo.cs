/*
 * Answers XSdk with in-game UI ad views. Init reports success at once, the reward view's is_over
 * flag picks success or failure, the banner view is opened once and kept until closed, and the
 * full-screen view reports closed.
 */
using UnityEngine;
using UnityEngine.UI;


public class XSdkPlatformDemo : XSdkPlatformBase
{
    private XAdUiBottomDemo mainSceneAdUI;


    public override void Init()
    {
        UnityEngine.Debug.Log("sdkdemo 初始化 回调成功");
        XSdk.instance.OnInit();
    }

    public override void GuangGaoReward()
    {
        XAdUiRewardDemo.Open((is_over)=>{
            if (is_over)
            {
                XSdk.instance.OnGuangGao();
            }
            else
            {
                XSdk.instance.OnGuangGaoFail();
            }
        });
    }

    /// <summary>
    /// Opening is skipped while a banner view is held, so repeated calls don't stack views.
    /// </summary>
    public override void GuangGaoBannerShow()
    {
        if (mainSceneAdUI != null)
        {
            return;
        }
        mainSceneAdUI = XAdUiBottomDemo.Open();

    }

    public override void GuangGaoBannerClose()
    {
        if (mainSceneAdUI == null)
        {
            return;
        }
        mainSceneAdUI.Close();
        mainSceneAdUI = null;
    }



    public override void GuangGaoFullScreen()
    {
        XAdUiScreenDemo.Open(()=> {
            XSdk.instance.OnGuangGaoFullScreenClosed();
        });
    }




}
