/*
 * Models a count that regains one unit per resume_sec of XTime.TimeStamp time, up to max, storing
 * only a base value and the time it was last settled. GetCur computes the live value without
 * changing state. Update, Add and Dec first fold the elapsed time into cur. GetCurSave and
 * GetTimestampSave return those raw fields for saving.
 */
using UnityEngine;

public class XResumeNumber
{
    int cur;
    int timestamp;
    int resume_sec;
    int max;
	int i_default;
	public XResumeNumber(int cur, int timestamp, int resume_sec, int max, int a_default = 0)
	{
		this.cur = cur;
		this.timestamp = timestamp;
		this.resume_sec = resume_sec;
		this.max = max;
		this.i_default = a_default;
	}


	//外部直接调用GetCur获取值，不再需要Update
	public int GetCur()
	{
		if (timestamp <= 0)
		{
			return i_default;
		}
		if(resume_sec <= 0 || cur >= max)
		{
			return cur;
		}
		return Mathf.Min(cur + (XTime.TimeStamp - timestamp) / resume_sec, Mathf.Max(cur,max));
	}

	public int GetMax()
	{
		return max;
	}

	//此两函数加上GetMax保证了存储方便

	//存储值可能跟get出来的值有较大出入。注意
	public int GetCurSave()
	{
		return cur;
	}

	public int GetTimestampSave()
	{
		return timestamp;
	}

	public void Update()
	{
		if(timestamp <= 0)
		{
			cur = i_default;
            timestamp = XTime.TimeStamp;
            return;
		}
		if(resume_sec <= 0 || cur >= max)
		{
			timestamp = XTime.TimeStamp;
			return;
		}

		int old = cur;
		cur = Mathf.Min(cur + (XTime.TimeStamp - timestamp) / resume_sec, Mathf.Max(cur,max));
        if (cur >= max)
        {
            timestamp = XTime.TimeStamp;
            return;
        }
        // Only whole consumed intervals move timestamp, so partial progress carries over: cur 3,
        // resume_sec 60 and 130 elapsed give cur 5, with timestamp advanced 120 and 10 kept toward
        // the next unit.
        timestamp += (cur - old)*resume_sec;
	}

	//force函数用于过场景，容量等原因，通知省体力之类的临时加体力
	public void Add(int add_v,bool is_force = false)
	{
		if(add_v<0)
		{
			return;
		}
		Update();
		cur += add_v;
		if(cur >= max)
		{
			if(!is_force)
			{
				cur = max;
			}

			timestamp = XTime.TimeStamp;
		}
	}

	public void Dec(int dec_v)
	{
		if(dec_v<0)
		{
			return;
		}
		Update();
		cur -= dec_v;
		if(cur < 0)
		{
			cur = 0;
        }
	}

	public int GetNextSec()
	{
		if(resume_sec <= 0)
		{
			return 0;
		}
		int t = (XTime.TimeStamp - timestamp)%resume_sec;
		if(t > 0)
		{
			t = resume_sec - t;
		}
		return t;
	}
}
