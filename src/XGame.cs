/*
 * Runs one battle scene and keeps it as a single static instance, holding the lists of friendly
 * and enemy fighters, buildings, obstacle colliders and event objects, plus the player, car and
 * base building. Start builds the map through a short-lived XMapMgr, copies its objects in and
 * leaves isOver true, so Update stays idle until RealStart clears it. NextSection moves the
 * chapter forward: while stage_attacking is 0 it starts the attack and spawns waves from the
 * section's wave string; later it passes or resets sections and opens the settlement UI once play
 * ends. Each frame, Update checks the hidden easter egg, player revival and end conditions. Over
 * plays the end camera, then calls NextSection.
 */
using BaseFramework;
using DG.Tweening;
using LitJson;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class XGame : MonoBehaviour
{
    [HideInInspector]
    public XGameMono mn;
    public List<XFightObject> goodManS = new List<XFightObject>();
    public List<XFightObject> badManS = new List<XFightObject>();
    public List<XBuildObject> buildS = new List<XBuildObject>();
    public List<Collider> colliderS = new List<Collider>();
    public List<XEventObject> eventObjS = new List<XEventObject>();
    public List<XBaseObject> lanLuHuS = new List<XBaseObject>();

    /// <summary>
    /// True once the battle has ended or while the end camera is still running; Update and Over
    /// both return early on it.
    /// </summary>
    public bool isOverOrIng { get { return isOver || isOverIng; } }

    public XCarObject baseCar;
    public XBaseBuildObject baseBuild;
    public XPlayerObject playerObj;

    [HideInInspector]
    public bool isOver = false;
    [HideInInspector]
    public bool isOverIng = false;

    private XSound bgm_1;

    private const string k_pool_key_eff = "pool_eff_";

    /// <summary>
    /// The car and base positions are recorded in Start, so the end camera can still move there
    /// after RemoveCarObject or RemoveBaseBuildObject has cleared the references.
    /// </summary>
    private Vector3 baseCarV3;
    private Vector3 baseBuildV3;
    /// <summary>
    /// Set in RemovePlayerObject and read by RelivePlayer and DoCaiDan; it stays at Vector3.zero
    /// until a player has been removed.
    /// </summary>
    private Vector3 playerObjV3;

    /// <summary>
    /// 彩蛋--
    /// </summary>
    private Vector3 lastPos = Vector3.negativeInfinity;
    /// <summary>
    /// 事件开始以后--花了多少时间
    /// </summary>
    private float spentTime = 0;
    /// <summary>
    /// 彩蛋--
    /// </summary>
    private GameObject caidanGo = null;


    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy only if it still points to this object, so
    /// destroying an older XGame never clears a newer one.
    /// </summary>
    private static XGame instance_;

    public static XGame instance
    {
        get
        {
            return instance_;
        }
    }

    void Awake()
    {
        instance_ = this;

        // This must come before XiLiangCamera, which reads mn.
        this.mn = GetComponent<XGameMono>();

        this.XiLiangCamera();
    }

    private XMapMgr map = null;

    [HideInInspector]
    public Transform cur_container;

    [HideInInspector]
    public XBaseObject jiHuoObj;

    void Start()
    {

        this.cur_container = new GameObject("cur_container").transform;

        mn.astar.SetActive(true);

        XPlayerChapter pChapter = XDataMgr.instance.GetPlayerChapter();

        GameObject go = XTools.Clone(XStaticMgr.instance.GetStageTable(pChapter.chapter, pChapter.stage).road_res);


        // The map manager only creates objects; once they are copied into the lists above, the
        // reference is dropped.
        map = new XMapMgr();
        map.TestInit();
        this.buildS.AddRange(map.buildS);
        this.colliderS.AddRange(map.colliderS);
        this.colliderS.AddRange(mn.colliderS);
        this.eventObjS.AddRange(map.eventObjS);

        this.baseCar = map.baseCar;
        this.baseBuild = map.baseBuild;
        this.playerObj = map.playerObj;
        // The player position is not captured here, only the car and base positions used by
        // CamToTarget.
        this.baseCarV3 = this.baseCar.transform.position;
        this.baseBuildV3 = this.baseBuild.transform.position;

        map = null;
        // Keeps Update idle until RealStart reaches OnRealStart and sets this back to false.
        this.isOver = true;

        this.CamFollow(true);
    }

    private void CamFollow(bool isliji)
    {
        mn.cameraFollow.SetFollowTarget(this.playerObj.transform, isliji);
    }

    public void RealStart()
    {
        // The music loads through a callback, so RealStart2 runs straight away without waiting for
        // the clip.
        XAudioLoader.LoadRes("XSounds/bgm/fight_bgm_0", clip =>
        {
            XMusic.Play(clip, 0.95f, true, null);
            XMusic.SetRealtime(true);
        });
        RealStart2();
    }

    private void RealStart2()
    {
        OnRealStart();
    }
    /// <summary>
    /// Counts the wave entries scheduled but not yet finished. Each valid entry adds one, and the
    /// completion callback given to LaterSpawnFightObj takes one away.
    /// </summary>
    [HideInInspector]
    public int un_soldier_num = 0;
    private void RealStartPrivate()
    {
        XPlayerChapter pChapter = XDataMgr.instance.GetPlayerChapter();
        SStageTable sStage = XStaticMgr.instance.GetStageTable(pChapter.chapter, pChapter.stage);
        SSectionTable sSection = XStaticMgr.instance.GetSectionTable(pChapter.chapter, pChapter.stage, pChapter.section);

        List<string> bornS = XStrAry.Read(sStage.paths_res, ",");

        // Each entry must have exactly four fields: type, count, delay in seconds and an index
        // into bornS. Entries with any other number of fields are skipped. For example, an entry
        // with fields t, 3, 1.5, 0 schedules 3 units of type t after 1.5 seconds on the path
        // bornS[0].
        foreach (List<string> ary in XStrAryAry.Read(sSection.wave, ",", "|"))
        {
            if (ary.Count == 4)
            {
                string t = ary[0];
                int n = int.Parse(ary[1]);
                float second = float.Parse(ary[2]);
                int pathInt = int.Parse(ary[3]);
                un_soldier_num++;

                baseBuild.LaterSpawnFightObj(t, n, second, bornS[pathInt], () =>
                {
                    un_soldier_num--;
                });
            }
        }
    }

    private void OnRealStart()
    {
        this.isOver = false;
    }

    /// <summary>
    /// Returns true before the attack has started, false on the final section, and otherwise true
    /// only once every scheduled wave has finished.
    /// </summary>
    public bool IsShowNextSection()
    {
        XPlayerChapter pChapter = XDataMgr.instance.GetPlayerChapter();
        if(pChapter.stage_attacking == 0)
        {
            return true;
        }
        if (this.isEnd)
        {
            return false;
        }
        return this.un_soldier_num <= 0;
    }

    public void NextSection(bool isAtkWin = true)
    {
        // Read once here, before actionPassSection or actionResetSection runs, so the branches
        // below all use the final-section state from before the change.
        bool isEnd = this.isEnd;

        XPlayerChapter pChapter = XDataMgr.instance.GetPlayerChapter();

        #region 攻方胜利-启动第一波怪物

        if (pChapter.stage_attacking == 0)
        {
            //第一波-进攻-开始
            XChapterController.actionAttackStage();

            // This starts the first waves and does not count as a pass, so no section result is
            // recorded on this path.
            RealStartPrivate();

            return;
        }

        #endregion

        #region 跳过章节

        int cc = pChapter.chapter;
        int cs = pChapter.stage;
        int ss = pChapter.section;

        if (isAtkWin)
        {
            // While the base stands, a win is ignored while waves are still pending, and on the
            // final section also while enemies remain; a destroyed base has already won.
            if (this.un_soldier_num > 0 && baseBuild != null)
            {
                return;
            }
            if (isEnd && badManS.Count > 0 && baseBuild != null)
            {
                return;
            }
            XChapterController.actionPassSection();
        }
        else
        {
            XChapterController.actionResetSection();

            // On a loss, the section number passed to actionStageReward and XJieSuanUi is one
            // lower; losing on section 3, for example, passes 2.
            ss = ss - 1;
        }

        //下一关
        if (isAtkWin && !isEnd)
        {
            RealStartPrivate();
            return;
        }

        string reward_cfgStr = XChapterController.actionStageReward(cc, cs, ss);

        XMusic.Stop();

        // When the settlement UI finishes, control returns to the main game.
        XJieSuanUi.Open(isAtkWin, reward_cfgStr, cc, cs, ss, () =>
         {

             XMainGame.instance.ToMain(() =>
             {
                 XMainGame.instance.OnEnter();
             }, true);
         });

        #endregion
    }

    void Update()
    {
        if (this.isOverOrIng)
        {
            return;
        }

        if (this.CheckCaiDan())
        {
            this.DoCaiDan();
        }

        // Runs every frame while the player is missing; the is_relive_player flag makes sure the
        // revive UI opens only once.
        if (playerObj == null)
        {
            this.LaterRelivePlayer();
        }

        // actionCheckOver
        do
        {
            if (!this.isEnd || un_soldier_num > 0 || badManS.Count > 0 || baseCar == null)
            {
                break;
            }

            baseBuild?.SimDead();
        } while (false);

        //actionCheckOver
        do
        {
            if (baseCar == null)
            {
                this.Over(false);
                break;
            }

            if (baseBuild == null)
            {
                this.Over(true);
                break;
            }
        } while (false);



        this.Test();
    }

    private void Test()
    {
    }


    private void OnDestroy()
    {
        if (instance_ == this)
        {
            instance_ = null;
        }
    }

    public void AddFightObject(XFightObject man)
    {
        if (man == null)
        {
            return;
        }
        // The list is chosen by man.isGood, and a fighter already in it is not added again.
        List<XFightObject> ary = man.isGood ? this.goodManS : this.badManS;
        if (!ary.Contains(man))
        {
            ary.Add(man);
        }
    }
    public void RemoveFightObject(XFightObject man)
    {
        List<XFightObject> ary = man.isGood ? this.goodManS : this.badManS;
        if (ary.Contains(man))
        {
            ary.Remove(man);
        }
    }
    public void RemoveBuildObject(XBuildObject build)
    {
        if (this.buildS.Contains(build))
        {
            this.buildS.Remove(build);
        }
    }

    public void RemoveBaseBuildObject(XBaseBuildObject bb)
    {
        if (this.baseBuild == bb)
        {
            this.baseBuild = null;
        }
    }

    public void RemoveCarObject(XCarObject car)
    {
        if (this.baseCar == car)
        {
            this.baseCar = null;
        }
    }

    public void RemoveEventObject(XEventObject eo)
    {
        if (this.eventObjS.Contains(eo))
        {
            this.eventObjS.Remove(eo);
        }
    }

    public void RemovePlayerObject(XPlayerObject po)
    {
        if (this.playerObj == po)
        {
            this.playerObj = null;
            // The position is saved so that a revived player, or the easter-egg player, appears
            // where this one was removed.
            playerObjV3 = po.transform.position;
        }
    }

    public void AddLanLuHu(XBaseObject bo)
    {
        if (bo == null)
        {
            return;
        }
        if (!this.lanLuHuS.Contains(bo))
        {
            this.lanLuHuS.Add(bo);
        }
    }
    public void RemoveLanLuHu(XBaseObject bo)
    {
        if (bo == null)
        {
            return;
        }
        if (this.lanLuHuS.Contains(bo))
        {
            this.lanLuHuS.Remove(bo);
        }
    }

    public void Over(bool isAtkWin)
    {
        // Repeated calls are no-ops. isOverIng holds while the camera shows the destroyed base or
        // car; OverFunc runs when that ends.
        if (this.isOverOrIng)
        {
            return;
        }
        isOverIng = true;

        Debug.LogWarning((isAtkWin ? "攻方" : "防方") + "胜利");

        this.OverCamera(isAtkWin, OverFunc);

        // This local function keeps isAtkWin and runs after the end camera delay, moving the game
        // from the ending state to the ended state before the section result is handled.
        void OverFunc()
        {
            isOverIng = false;
            isOver = true;
            this.NextSection(isAtkWin);
        }
    }

    /// <summary>
    /// Opens an overlay with alpha 0 and slows the game to 0.9 speed. After the default_dead_time
    /// of the destroyed side's attribute row ("bb1" on an attacker win, "bc1" otherwise), it
    /// restores speed 1, closes the overlay and calls cb.
    /// </summary>
    private void OverCamera(bool isAtkWin, System.Action cb)
    {
        XLoadingUiBase uiAlpha = XLoadingUiAlpha.Open(0f, false);

        XUpdate.GameSpeed(0.9f);

        string key = isAtkWin ? "bb1" : "bc1";
        SattributeTable table = XStaticMgr.instance.GetSattributeTable(key);
        XLater.Do(() =>
        {
            XUpdate.GameSpeed(1f);
            uiAlpha.Close();
            if(cb != null)
            {
                cb();
            }
        }, table.default_dead_time);

        this.CamToTarget(isAtkWin);
    }

    private void CamToTarget(bool isAtkWin)
    {
        Vector3 v3 = this.baseCarV3;
        if (isAtkWin)
        {
            v3 = this.baseBuildV3;
        }
        // Following is turned off so the follow component does not pull the camera back to the
        // player during the move.
        mn.cameraFollow.enabled = false;
        mn.cameraControl.MoveToPos(1f, v3);
    }

    /// <summary>
    /// True only when the controller returns ret 0 and isFinal; any other ret counts as not final.
    /// </summary>
    private bool isEnd
    {
        get
        {
            XChapterController.dataFinal x = XChapterController.actionIsFinalSection();
            return x.ret == 0 && x.isFinal;
        }
    }

    #region 复活机制
    private bool is_relive_player = false;
    private void LaterRelivePlayer()
    {
        if (!this.is_relive_player)
        {
            this.is_relive_player = true;
            XPlayerReviveUi.Open(() =>
            {
                this.is_relive_player = false;
                this.RelivePlayer();
            });
        }
    }

    /// <summary>
    /// A new XMapMgr is used only to create the player at the saved position; the camera then
    /// follows it without snapping at once.
    /// </summary>
    private void RelivePlayer()
    {
        this.map = new XMapMgr();
        map.RelivePlayer(playerObjV3);
        this.playerObj = map.playerObj;

        map = null;

        this.CamFollow(false);
    }

    /// <summary>
    /// 斜拉摄像机
    /// </summary>
    public static bool is_xiliang_camera = false;
    /// <summary>
    /// Applies only when the static flag is set before Awake. The same X and Z bounds go on both
    /// the follow and control components so they agree, and the rig is tilted to 30 degrees at
    /// height 6.5.
    /// </summary>
    private void XiLiangCamera()
    {
        if (is_xiliang_camera)
        {
            mn.cameraFollow.min_posX = -6.5f;
            mn.cameraFollow.max_posX = 8.74f;
            mn.cameraFollow.min_posZ = -17f;
            mn.cameraFollow.max_posZ = 3f;

            mn.cameraControl.min_posX = -6.5f;
            mn.cameraControl.max_posX = 8.74f;
            mn.cameraControl.min_posZ = -17f;
            mn.cameraControl.max_posZ = 3f;

            Transform cameraAll = mn.cameraFollow.transform;
            Vector3 v3 = cameraAll.eulerAngles;
            v3.x = 30f;
            cameraAll.eulerAngles = v3;

            v3 = cameraAll.position;
            v3.y = 6.5f;
            cameraAll.position = v3;
        }
    }

    #endregion

    #region 找彩蛋


    private bool CheckCaiDan()
    {
        if (this.playerObj == null)
        {
            return false;
        }
        if(this.playerObj.IsDead())
        {
            return false;
        }
        // The effect spawned by DoCaiDan is moved to the player here each frame, before the timer
        // check, so it keeps following after the egg has fired.
        if (this.caidanGo != null)
        {
            this.caidanGo.transform.position = this.playerObj.transform.position;
        }


        // 时间
        if (this.spentTime >= 2.5f)
        {
            return false;
        }

        Vector3 vv = this.playerObj.transform.position;

        // Height is ignored, so only horizontal distance to the two trigger points counts.
        vv.y = 0;


        bool isCaidan = false;

        Vector3 vv_caidan1 = new Vector3(-2.119f, 0f, 6.685f);
        Vector3 vv_caidan2 = new Vector3(6.08f, 0, -4.151f);

        float d1 = Vector3.Distance(vv_caidan1, vv);
        float d2 = Vector3.Distance(vv_caidan2, vv);

        // Time builds up only while the player is within 2 units of either point. Leaving pauses
        // the timer, but standing still for a frame resets it to 0 below. At 60 frames per second,
        // about 150 frames of moving near a point are needed.
        if (d1 <= 2f)
        {
            this.spentTime = this.spentTime + Time.deltaTime;
        }
        else if (d2 <= 2f)
        {
            this.spentTime = this.spentTime + Time.deltaTime;
        }

        if (lastPos != vv)
        {
            lastPos = vv;
        }
        else
        {
            this.spentTime = 0;
        }

        if (this.spentTime >= 2.5f)
        {
            isCaidan = true;
        }

        return isCaidan;

    }

    private void DoCaiDan()
    {
        playerObj.SimDestroy();
        // The replacement player uses playerObjV3, the last position saved by RemovePlayerObject,
        // not the current position.
        playerObj = XPlayerObject.Create("p1_caidan", playerObjV3.x, playerObjV3.z, 180);
        // 彩蛋
        this.CamFollow(false);

        this.caidanGo = XTools.ClonePoolEff("Test/prefabs/effects/jiwo_lvup");
        this.caidanGo.transform.position = this.playerObj.transform.position;
    }
    #endregion
}
