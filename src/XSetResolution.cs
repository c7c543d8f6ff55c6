/*
 * Lowers the render resolution at runtime when the frame rate stays low, choosing among the widths
 * in widthlv. InitSet1080 applies the level saved in PlayerPrefs. StartCheck opens a timed
 * measuring window that Update polls each frame; when the averaged frame rate falls short, the
 * level drops and the window restarts. StopCheck ends polling, and SetReso applies a level while
 * keeping the aspect ratio.
 */
using UnityEngine;
public class XSetResolution : MonoBehaviour
{
    public static int default_lv = -1;
    public static bool use_set = true;

    private static int savelv = 0;
    public static void InitSet1080()
    {
        savelv = PlayerPrefs.GetInt("XSetResolution", -1);
        instance._InitSet1080();
    }


    public static void StartCheck()
    {
		if (!use_set)
		{
			return;
		}
        instance._StartCheck();
    }

    public static void StopCheck()
    {
		if (!use_set)
		{
			return;
		}
        instance._StopCheck();
    }

	public static float GetCurRateBy1080()
	{
		int lv = instance.curLv;

		// Scale from the current level's width back to 1080, for example 1080/720 = 1.5 at level
		// 1.
		return 1080.0f/instance.widthlv[lv];
	}


    int curMainLv = 0;
	int curLv = 0;
    bool onCheck = false;
    float startCheckTime = 0.0f;
    float skipCheckTime = 0.0f;
    float lastCheckTime = 0.0f;

	/// <summary>
	/// Average FPS thresholds: at or above 45 the check level is 0, at or above 20 it is 1, below
	/// that 2.
	/// </summary>
	readonly int[] FPS_lv = { 45, 20 };

    int[] widthlv = { 1080, 720, 540 };

    //检测时间
    float[] checkTimeLv = { 3.0f, 4.0f, 6.0f };

    //FPS统计用于自动降档
    float f_UpdateInterval = 0.5F;		            //FPS值更新间隔时间
    float f_LastInterval = 0;				        //Interval ended at this time
    int i_Frames = 0;				                //Frames over current Interval
    float f_Fps = 0;			  	                //current FPS

    const int fpsArrayLen = 8;                      //计算平均值
    float[] fpsArray = new float[fpsArrayLen];      //记录数组
    private int fpsIndex = 0;	                    //循环指针

    static XSetResolution instance_ = null;

    public static XSetResolution instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = XInstance.getInstance<XSetResolution>("XSetResolution");
            }
            return instance_;
        }
    }

    private void Start()
    {
        ShowInfo();
    }

    private void Update()
    {
        UpdateCheck();
    }

    void UpdateCheck()
    {
        if (onCheck == false) return;
        float t = Time.realtimeSinceStartup;
        lastCheckTime = t;
        FPSUpdate();
        int cur_check_lv = IsStandFPS();
        // Elapsed time of the window less skipCheckTime, compared with the wait for the current
        // check level, so a worse frame rate waits longer: 3, 4 or 6 seconds.
        float gap = t - startCheckTime - skipCheckTime;
        int max_lv = widthlv.Length - 1;
        if (gap > checkTimeLv[cur_check_lv])
        {
            if (cur_check_lv > 0 && curLv < max_lv)
            {
                Debug.Log("checklv:" + cur_check_lv);
                Debug.Log("curlv:" + curLv);
                // The drop equals the check level, clamped to the coarsest: from level 0, 15 FPS
                // moves straight to 540 after 6 seconds, while 30 FPS moves to 720 after 4.
                int new_lv_tmp = curLv + cur_check_lv;
                int new_lv = ((new_lv_tmp > max_lv) ? max_lv : new_lv_tmp);
                SetReso(new_lv);
            }
            // The window restarts whether or not the level changed; fpsArray is not cleared, so
            // earlier samples still weigh into the next average.
            _StartCheck();
        }
    }

    private void _InitSet1080()
    {
        Debug.Log("setreso savelv: " + savelv);
        // The stored value is reduced by one and clamped at 0, so a stored 2 gives level 1; with
        // nothing stored (-1) default_lv is kept.
        default_lv = savelv >= 0 ? savelv - 1 : default_lv;
        default_lv = default_lv < 0 ? 0 : default_lv;
        Debug.Log("setreso default_lv: " + default_lv);
        if (default_lv < 0 || default_lv > 2)
            return;

        // A level is applied only when the screen's shorter side exceeds its width; curMainLv
        // records it either way.
        if (Mathf.Min(Screen.currentResolution.width, Screen.currentResolution.height) > widthlv[default_lv])
        {
            SetReso(default_lv);
        }
        curMainLv = default_lv;
    }

    void _StartCheck()
    {
        if (curLv != curMainLv)
        {
            SetReso(curMainLv);
        }
        lastCheckTime = startCheckTime = Time.realtimeSinceStartup;
        skipCheckTime = 0.0f;
        onCheck = true;
    }

    void _StopCheck()
    {
        onCheck = false;
    }

    void SetReso(int lv)
    {
        if (lv < 0 || lv > 2)
            return;
        Debug.Log("Screen.width   " + Screen.width);
        Debug.Log("Screen.height   " + Screen.height);
        // Height keeps the current aspect ratio: a 1080x2340 screen at level 1 becomes 720 by
        // floor(720*2.1667) = 1560, full screen.
        float Scale = (float)Screen.height / (float)Screen.width;

        int width = widthlv[lv];

        int height = (int)System.Math.Floor(width * Scale);
        Screen.SetResolution(width, height, true);
        Debug.Log("SetResolution lv:" + lv);
        Debug.Log(width);
        Debug.Log(height);
        curLv = lv;
        curMainLv = lv;
        PlayerPrefs.SetInt("XSetResolution", curMainLv);
    }

    void FPSUpdate()
    {

        //FPS统计
        ++i_Frames;
        // Every half second the frame count over elapsed real time becomes one sample in an
        // eight-slot ring, so the average spans about four seconds.
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;

            fpsArray[fpsIndex] = f_Fps;
            fpsIndex = (++fpsIndex) % fpsArrayLen;
        }
    }

    //根据FPS平均值判断降低档次
    int IsStandFPS()
    {
        float sum = 0.0f;
        for (int i = 0; i < fpsArray.Length; ++i)
        {
            sum += fpsArray[i];
        }
        // Slots not yet written still hold 0, so until eight samples exist the average is pulled
        // down.
        float fpsAvg = sum / fpsArray.Length;
        if (fpsAvg >= FPS_lv[0])
        {
            return 0;
        }
        else if (fpsAvg >= FPS_lv[1])
        {
            return 1;
        }
        return 2;
    }

    void ShowInfo()
    {
        Debug.Log("SystemInfo");
        Debug.Log(SystemInfo.deviceModel);
        //型号:MacBookPro 13,3
        Debug.Log(SystemInfo.processorCount);
        //8
        Debug.Log(SystemInfo.processorFrequency);
        //2500
        Debug.Log(SystemInfo.processorType);
        //Intel(R) Core(TM) i7-7820HQ CPU @ 2.90GHz
        Debug.Log(SystemInfo.graphicsDeviceName);
        //显卡名称Intel(R) Iris(TM) Plus Graphics 650
        Resolution curReso = Screen.currentResolution;
        Debug.Log("currentResolution width:" + curReso.width + "  height:" + curReso.height + "  refreshRate:" + curReso.refreshRate);
        //实际资源宽度2560  高度1600  刷新率60

        Debug.Log("Show All Resolutions");
        Resolution[] resolutions = Screen.resolutions;
        for (int i = 0; i < resolutions.Length; ++i)
        {
            Resolution reso = resolutions[i];
            Debug.Log("Reso:" + i + "  width:" + reso.width + "  height:" + reso.height + "  refreshRate:" + reso.refreshRate);
        }
    }
}
