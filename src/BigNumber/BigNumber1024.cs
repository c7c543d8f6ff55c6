/*
 * Formats powers of two as short strings with one magnitude suffix per ten bits: K, M, G, T, then
 * repeated letters. BigNumber1024 holds only an exponent. IntMultiplyBigNumber1024 holds an int
 * mantissa times a power of two, so it can be added to and subtracted from. Both cache their text
 * and rebuild it in ToString only after a setter has marked it dirty. Both pick the suffix from
 * the exponent through the shared getHouZhuiByPow.
 */
using UnityEngine;

namespace BigNumber
{
    // 大数公式(1024)
	public class BigNumber1024
	{
		/// <summary>
		/// Suffixes for exponents below 50, one per ten bits; from 50 up, getHouZhuiByPow switches
		/// to letters.
		/// </summary>
		static string[] k_houzhui_base = { "", "K", "M", "G", "T"};

		const int k_1024_pow = 10;
		const int k_8192_pow = 13;

		const int k_houzhui_default_count = 2;
		const string k_a_to_z = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>
		/// The value represented is 2 to the power iPow.
		/// </summary>
		public int iPow = 0;

		/// <summary>
		/// The initial "1" with isDirt false already matches exponent 0, so a parameterless
		/// instance never reformats.
		/// </summary>
		string  str = "1";
		bool isDirt = false;

		public BigNumber1024() { }

		public BigNumber1024( int pow = 0)
		{
			Set(pow);
		}

		public BigNumber1024( BigNumber1024 r)
		{
			Set(r);
		}

		public void Set(int pow)
		{
			iPow = pow;
			isDirt = true;
		}

		public void Set( BigNumber1024 r)
		{
			iPow = r.iPow;
			// Copies the cached text and dirty flag as well, so the copy reuses the formatting
			// state instead of redoing it.
			str = r.str;
			isDirt = r.isDirt;
		}

		public override string ToString ()
		{
			if ( isDirt == false) {
				return this.str;
			}

			isDirt = false;

			int iShang = iPow;

			// Exponents up to 13 print as plain integers, e.g. 13 gives "8192"; a negative
			// exponent gives a fraction that the int cast turns into "0".
			if ( iShang <= k_8192_pow) {
				str = ((int)Mathf.Pow( 2f, iShang)).ToString();
				return this.str;
			}

			// Splits the exponent into a multiple of ten for the suffix and a remainder 0 to 9 for
			// the digits, e.g. 25 gives 2^5 = 32 with the suffix for 20 ("M"), so "32M".
			int iYu = iShang % k_1024_pow;

			iShang -= iYu;

			iYu = (int)Mathf.Pow( 2f, iYu);

			if ( iYu >= 1000) {
				iYu = 1;
				iShang += k_1024_pow;
			}

			this.str = iYu.ToString() + getHouZhuiByPow(iShang);

			return this.str;
		}

		public static string getHouZhuiByPow(int pow)
		{
			// Past the base table, count starts at 2 and grows by one per full alphabet; e.g. pow
			// 50 is step 5, letter A, "AA"; pow 300 gives "ZZ"; pow 310 gives "AAA".
			pow /= k_1024_pow;
			if ( pow < BigNumber1024.k_houzhui_base.Length) {
				return BigNumber1024.k_houzhui_base[pow];
			}

			pow -= BigNumber1024.k_houzhui_base.Length;

			int count = BigNumber1024.k_houzhui_default_count;

			count += pow / BigNumber1024.k_a_to_z.Length;
			pow = pow % BigNumber1024.k_a_to_z.Length;

			return new string( BigNumber1024.k_a_to_z.Substring( pow, 1).ToCharArray()[0], count);
		}
	}

	/// <summary>
	/// The value is iInt × 2^iPow, so additions can line operands up by shifting mantissas rather
	/// than by comparing exponents alone.
	/// </summary>
	public class IntMultiplyBigNumber1024
	{
		public int iInt = 0;
		public int iPow = 0;

		string str = "0";
		/// <summary>
		/// When true, ToString appends up to six decimals (three with K) built from the bits
		/// shifted out of the mantissa.
		/// </summary>
		bool isXiaoShu = false;
		bool isDirt = false;

		const int k_1024_pow = 10;

		const int k_int_1024_num = 3; // (31 / k_1024_pow)
		const int k_int_1024_pow = 30; // (k_int_1024_num * k_1024_pow)

		const int k_1024 = (1 << k_1024_pow);
		const int k_1024_1024 = (1 << (k_1024_pow * 2));
		const int k_1024_1024_1024 = (1 << (k_1024_pow * 3));

		const int k_1023 = (k_1024 - 1);

		const int k_8192 = (1 << (k_1024_pow + 3));

		const int k_xiaoshu_num = 6;
		const float k_xiaoshu_max = 1000000f;

		public IntMultiplyBigNumber1024() { }
		public IntMultiplyBigNumber1024( int pow)
		{
			Set(pow);
		}

		public IntMultiplyBigNumber1024( int a_int, int a_pow)
		{
			Set(a_int, a_pow);
		}

		public IntMultiplyBigNumber1024( IntMultiplyBigNumber1024 r)
		{
			Set(r);
		}

		public IntMultiplyBigNumber1024( BigNumber1024 r)
		{
			Set(r);
		}

		public void Set(int pow)
		{
			// Moves up to twenty bits of the exponent into the mantissa and keeps iPow a multiple
			// of ten; e.g. pow 35 gives iInt 5 and iPow 30, then 20 bits move down, so iInt = 2^25
			// and iPow = 10.
			iInt = pow % k_1024_pow;
			iPow = pow - iInt;

			int iNoInt = Mathf.Min( iPow, k_int_1024_pow - k_1024_pow);

			iInt += iNoInt;
			iPow -= iNoInt;

			iInt = (int)Mathf.Pow( 2f, iInt);

			isDirt = true;
		}

		public void Set( int a_int, int a_pow)
		{
			iInt = a_int;
			iPow = a_pow;

			isDirt = true;
		}

		public void Set( IntMultiplyBigNumber1024 r)
		{
			iInt = r.iInt;
			iPow = r.iPow;
			str = r.str;
			isXiaoShu = r.isXiaoShu;
			isDirt = r.isDirt;
		}

		public void Set( BigNumber1024 r)
		{
			Set(r.iPow);
		}

		public void SetXiaoShu( bool a_isXiaoShu)
		{
			isXiaoShu = a_isXiaoShu;

			isDirt = true;
		}

		public override string ToString ()
		{
			if ( isDirt == false) {
				return this.str;
			}

			isDirt = false;

			int iInt_40 = iInt;
			int iPow_40 = iPow;

			if ( iPow_40 == 0 && iInt_40 <= k_8192) {
				str = iInt_40.ToString();
				return this.str;
			}

			int iXiaoShuInt_40 = 0;
			int iXiaoShu_N = 1;

			// Shifts the mantissa down ten bits at a time until it is below 1024, adding one
			// suffix step each time. Dropped bits are stored at their original position and
			// iXiaoShu_N grows to match, so their ratio is the fraction. E.g. iInt 10752, iPow 0
			// leaves 10 and 512/1024, shown as 10.5K.
			while ( iInt_40 >= k_1024) {
				iXiaoShuInt_40 += ((iInt_40 & k_1023) << ( iPow_40 - iPow));
				iXiaoShu_N = iXiaoShu_N << k_1024_pow;

				iInt_40 = iInt_40 >> k_1024_pow;
				iPow_40 += k_1024_pow;
			}

			// Leading values 1000 to 1023 show as 1 of the next suffix, and their fraction is
			// dropped.
			if ( iInt_40 >= 1000) {
				iXiaoShuInt_40 = 0;
				iXiaoShu_N = 1;

				iInt_40 = 1;
				iPow_40 += k_1024_pow;
			}

			// xiaoshu
			this.str = iInt_40.ToString();

			string houzhui = BigNumber1024.getHouZhuiByPow( iPow_40);

			if ( isXiaoShu == true) {
				// Scales the fraction to six digits and pads on the left, e.g. 1234 gives
				// ".001234". K then cuts to three digits and trailing zeros go, so 500000 becomes
				// ".5". The strip loop stops at ".", and a lone "." is not appended.
				int xiaoshu = (int)( k_xiaoshu_max * iXiaoShuInt_40 / iXiaoShu_N);

				if ( xiaoshu > 0) {
					string xiaoshuStr = ".";
					string xiaoshuStr_2 = xiaoshu.ToString();

					int count = k_xiaoshu_num - xiaoshuStr_2.Length;
					if ( count > 0) {
						xiaoshuStr += new string('0', count);
					}

					xiaoshuStr += xiaoshuStr_2;

					if ( houzhui.Equals("K") == true && xiaoshuStr.Length > 4) {
						xiaoshuStr = xiaoshuStr.Substring(0, 4);
					}

					while ( xiaoshuStr.Substring( xiaoshuStr.Length - 1, 1).Equals("0") == true) {
						xiaoshuStr = xiaoshuStr.Substring(0, xiaoshuStr.Length - 1);
					}

					if ( xiaoshuStr.Length > 1) {
						this.str += xiaoshuStr;
					}
				}
			}

			this.str += houzhui;

			return this.str;
		}

		/// <summary>
		/// Clears the mantissa bits below the shown digits by shifting down and back up, keeping
		/// iPow; e.g. 10752 becomes 10240. Only the decimals can change, so the cache is dirtied
		/// only when isXiaoShu is set.
		/// </summary>
		public void DelXiaoShu()
		{
			int iInt_40 = iInt;
			int iPow_40 = iPow;

			if ( iPow_40 == 0 && iInt_40 <= k_8192) {
				return;
			}

			while ( iInt_40 >= k_1024) {
				iInt_40 = iInt_40 >> k_1024_pow;
				iPow_40 += k_1024_pow;
			}

			if ( iInt_40 >= 1000) {
				return;
			}

			iInt_40 = iInt_40 << ( iPow_40 - iPow);
			iInt = iInt_40;

			if ( isXiaoShu == true) {
				isDirt = true;
			}
		}

		public static IntMultiplyBigNumber1024 operator -( IntMultiplyBigNumber1024 left, int right_iPow)
		{
			int iInt_40 = left.iInt;
			int iPow_40 = left.iPow;

			// Subtracts 2^right_iPow. A power below left.iPow returns a copy of left; a gap of 30
			// or more, or a result at or below zero, gives zero. A positive result is shifted up
			// while below 2^20 to regain precision.
			int iPow_miss = right_iPow - iPow_40;

			if ( iPow_miss < 0) {
				// left is big ?
			} else {
				if ( iPow_miss >= k_int_1024_pow) {
					iInt_40 = 0;
					iPow_40 = 0;
				} else {
					iInt_40 -= (int)Mathf.Pow( 2f, iPow_miss);

					if ( iInt_40 <= 0) {
						iInt_40 = 0;
						iPow_40 = 0;
					} else {
						while ( iInt_40 < k_1024_1024 && iPow_40 >= k_1024_pow) {
							iInt_40 = iInt_40 << k_1024_pow;
							iPow_40 -= k_1024_pow;
						}
					}
				}
			}

			IntMultiplyBigNumber1024 rBigNum = new IntMultiplyBigNumber1024( iInt_40, iPow_40);
			rBigNum.SetXiaoShu(left.isXiaoShu);

			return rBigNum;
		}

		public static IntMultiplyBigNumber1024 operator +( IntMultiplyBigNumber1024 left, int right_iPow)
		{
			IntMultiplyBigNumber1024 rBigNum = new IntMultiplyBigNumber1024( right_iPow);

			return left + rBigNum;
		}

		/// <summary>
		/// Shifts the smaller-exponent mantissa right to align, and ignores it when the gap is 30
		/// or more. Renormalising below 2^30 keeps the sum of two results inside int range. The
		/// result takes left's isXiaoShu.
		/// </summary>
		public static IntMultiplyBigNumber1024 operator +( IntMultiplyBigNumber1024 left, IntMultiplyBigNumber1024 right)
		{
			int iInt_40 = left.iInt;
			int iPow_40 = left.iPow;

			int iInt_40_right = right.iInt;
			int iPow_40_right = right.iPow;

			if ( iPow_40 == iPow_40_right) {
				iInt_40 += iInt_40_right;
			} else {
				if ( iPow_40 < iPow_40_right) {
					int iTemp = iInt_40_right;
					iInt_40_right = iInt_40;
					iInt_40 = iTemp;

					iTemp = iPow_40_right;
					iPow_40_right = iPow_40;
					iPow_40 = iTemp;
				}

				int iPow_miss = iPow_40 - iPow_40_right;

				if ( iPow_miss < k_int_1024_pow) {
					iInt_40_right = iInt_40_right >> iPow_miss;

					iInt_40 += iInt_40_right;
				} else {
					// right is small
				}
			}

			while ( iInt_40 >= k_1024_1024_1024) {
				iInt_40 = iInt_40 >> k_1024_pow;
				iPow_40 += k_1024_pow;
			}

			IntMultiplyBigNumber1024 rBigNum = new IntMultiplyBigNumber1024( iInt_40, iPow_40);
			rBigNum.SetXiaoShu( left.isXiaoShu);

			return rBigNum;
		}

		// left > right : > 0
		// left = right : 0 
		// left < right : < 0 

		public int CompareTo( IntMultiplyBigNumber1024 right)
		{
			IntMultiplyBigNumber1024 left = this;

			// When exponents differ, only their difference decides the result; mantissas are
			// compared only at equal exponents.
			if (left.iPow == right.iPow)
				return left.iInt - right.iInt;

			return left.iPow - right.iPow;
		}
	}
}
