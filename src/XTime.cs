/*
 * Time helpers built on DateTime.Now, counted from 1970-01-01. Timestamps therefore follow local
 * clock time, and the day-boundary helpers (GetTime0, NextDayTime0, NextMondayTime0, IsPassOneDay)
 * work on those local-based second counts. Two string formatters turn a second count into h:m:s
 * text.
 */
using System;
using LitJson;
using UnityEngine;

public class XTime
{
	public const int one_minute = 60;
	public const int one_hour = 3600;
	public const int one_day = 86400;


	public static int TimeStamp => Convert.ToInt32( ( DateTime - new DateTime( 1970, 1, 1, 0, 0, 0, 0 ) ).TotalSeconds );
	public static long TimeStampMs => Convert.ToInt64( ( DateTime - new DateTime( 1970, 1, 1, 0, 0, 0, 0 ) ).TotalMilliseconds );
	public static DateTime DateTime => DateTime.Now;

	//2021-08-04
	public static string DateYYYYMMDD => DateTime.ToString( "yyyy-MM-dd" );

	/// <summary>
	/// Splits sec into parts and adds the hour field only when h &gt; 0, e.g. 3725 gives h=1, s=5,
	/// m=(3725-5-3600)/60=2.
	/// </summary>
	public static string SecFormat( int sec )
	{
		int h = sec / one_hour;
		int s = sec % one_minute;
		int m = ( sec - s - ( h * one_hour ) ) / one_minute;
		var str = "";
		if ( h > 0 )
		{
			str += XTools.str00( h ) + ":";
		}

		str += XTools.str00( m ) + ":";
		str += XTools.str00( s );
		return str;
	}

	/// <summary>
	/// 获取今日0点的秒数
	/// </summary>
	/// <param name="timezone">过零、相差8小时</param>
	public static int GetTime0( int daytime, int timezone = 8 )
	{
		// Drops the remainder within a day, e.g. 90000 gives 90000 - 3600 = 86400.
		return daytime - ( daytime % one_day );
	}

	/// <summary>
	/// 获取下周一0点
	/// </summary>
	public static int NextMondayTime0()
	{
		var t = GetTime0( TimeStamp );
		var cur_day_week = (int)DateTime.Now.DayOfWeek;
		// (dow+6)%7 maps Monday to 0 and Sunday to 6, so the result is 7 minus that many days. On
		// Wednesday (3) that is 7-2=5 days ahead; on Monday it is a full 7 days, the following
		// Monday.
		return t + ( 7 - ( ( cur_day_week + 6 ) % 7 ) ) * one_day;
	}

	public static int NextDayTime0()
	{
		return GetTime0( TimeStamp ) + one_day;
	}

	/// <summary>
	/// 将秒转换为更为直观的时分秒 如：233秒 转换为 03:53
	/// </summary>
	public static string secondToHMSAndToString( decimal second, bool onlyMin = false )
	{
		decimal h = Math.Floor( second / ( one_hour ) );
		decimal m = Math.Floor( ( second % ( one_hour ) ) / one_minute );
		decimal s = Math.Floor( ( second % ( one_minute ) ) );
		string sStr;
		if ( onlyMin )
		{
			// For example, 233 gives m=3 and s=53, so this produces "03:53" and the full form
			// produces "00:03:53". Hours of 100 or more print with all their digits.
			sStr = ( m >= 10 ? 
						$"{m}" : 
						"0" + m ) +
					":" +
					( s >= 10 ? 
						$"{s}" : "0" + s );
		}
		else
		{
			sStr = ( h >= 10 ? 
						$"{h}" : 
						"0" + h ) +
					":" +
					( m >= 10 ? 
						$"{m}" : 
						"0" + m ) +
					":" +
					( s >= 10 ? 
						$"{s}" : "0" + s );
		}

		return sStr;
	}

	public static string secondToYYYYMMDD( int second )
	{
		var dtStart = DateTime.Parse( "1970-01-01 00:00:00" ).AddSeconds( second );
		return dtStart.ToString( "yyyy.MM.dd" );
	}

	public static bool IsPassOneDay( int lasttime )
	{
		// A zero or negative last time counts as already a day old.
		if ( lasttime <= 0 )
			return true;
		var t0 = GetTime0( lasttime );
		// 超过了一天
		if ( TimeStamp - t0 >= one_day )
			return true;
		return false;
	}
}
