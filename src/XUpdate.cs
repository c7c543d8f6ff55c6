/*
 * Static facade over one lazily obtained XUpdate component. It runs registered callbacks on every
 * physics step and sets Time.timeScale from a pause flag and a game speed. Reg, Pause, Resume,
 * GameSpeed and IsPause go through the creating accessor. UnReg and Clear use the raw field, so
 * they never create the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XUpdate : MonoBehaviour
{
	public static void Reg( Action cb )
	{
		instance.ToReg( cb );
	}

	public static void UnReg( Action cb )
	{
		instance_?.ToUnReg( cb );
	}

	public static void Clear()
	{
		instance_?.ToClear();
	}

	public static void Pause()
	{
		instance.ToPause();
	}

	public static void Resume()
	{
		instance.ToResume();
	}

	public static void GameSpeed( float speed = 1f )
	{
		instance.ToGameSpeed( speed );
	}

	public static bool IsPause()
	{
		return instance.ToIsPause();
	}

	private static XUpdate instance_;
	private static XUpdate instance
	{
		get
		{
			if ( instance_ == null )
				instance_ = XInstance.getInstance<XUpdate>( true );
			return instance_;
		}
	}

	private List<Action> cb_s = new List<Action>();
	private bool is_pause = false;
	private float game_speed = 1f;
	private void FixedUpdate()
	{
		if ( is_pause )
			return;
		// Callbacks run from a snapshot, so one that registers or unregisters during the loop does
		// not change this step's list, and newly added ones start next step.
		List<Action> cur_s = new List<Action>();
		cb_s.ForEach( j => cur_s.Add( j ) );
		for ( int i = 0; i < cur_s.Count; i++ )
		{
			var cb = cur_s[i];
			cb?.Invoke();
		}
	}

	private void ToReg( Action cb )
	{
		// Duplicates are kept and run once per registration. Remove takes out only the first
		// match.
		if ( cb != null )
			cb_s.Add( cb );
	}

	private void ToUnReg( Action cb )
	{
		if ( cb != null )
			cb_s.Remove( cb );
	}

	private void ToClear()
	{
		cb_s.Clear();
	}

	private void ToPause()
	{
		if ( is_pause )
			return;
		is_pause = true;
		this.UpdateTimeScale();
	}

	private void ToResume()
	{
		if ( !is_pause )
			return;
		is_pause = false;
		this.UpdateTimeScale();
	}

	private bool ToIsPause()
	{
		return this.is_pause;
	}

	private void ToGameSpeed( float speed = 1f )
	{
		// Negative speeds are clamped to 0.
		this.game_speed = Mathf.Max( speed, 0 );
		this.UpdateTimeScale();
	}

	private void UpdateTimeScale()
	{
		// Pause overrides the speed without losing it, e.g. speed 2, then pause gives 0, then
		// resume gives 2 again.
		Time.timeScale = this.is_pause ? 0 : this.game_speed;
	}
}
