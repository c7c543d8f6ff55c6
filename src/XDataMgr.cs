/*
 * Holds the current player and player chapter in a lazily created shared instance. Set stores a
 * reference, Get returns it or null, and Clear resets both to null.
 */
using UnityEngine;

public class XDataMgr {

	static XDataMgr instance_;
	public static XDataMgr instance {
		get { 
			if(instance_ == null){
				instance_ = new XDataMgr();
			}
			return instance_;
		}
	}

	public void Init(){

	}

	public void Clear(){
		player = null;
		playerChapter = null;
	}

	XPlayer player;
	public void SetPlayer( XPlayer player ){
		this.player = player;
	}

	public XPlayer GetPlayer(){
		return player;
	}

	XPlayerChapter playerChapter;
	public void SetPlayerChapter( XPlayerChapter playerChapter ){
		this.playerChapter = playerChapter;
	}

	public XPlayerChapter GetPlayerChapter(){
		return playerChapter;
	}
}
