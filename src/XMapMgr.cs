/*
 * Creates map objects for XGame. TestInit places five "b1" buildings (each with zuobi_soldier_id
 * cleared), the car, the base building and the player at fixed positions and angles. RelivePlayer
 * creates a new player at a given point and plays a revive sound there. XGame copies the results
 * and then drops this manager.
 */
using BaseFramework;
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XMapMgr
{
    public List<XBuildObject> buildS = new List<XBuildObject>();
    public List<Collider> colliderS = new List<Collider>();
    public List<XEventObject> eventObjS = new List<XEventObject>();

    public XPlayerObject playerObj;
    public XCarObject baseCar;
    public XBaseBuildObject baseBuild;

    public void TestInit()
    {
        XBuildObject x = null;

        //build//
        x = XBuildObject.Create("b1", -2.9f, 4.1f, 140); x.zuobi_soldier_id = ""; buildS.Add(x);
        x = XBuildObject.Create("b1", 1.1f, 4.7f, 316); x.zuobi_soldier_id = ""; buildS.Add(x);
        x = XBuildObject.Create("b1", 5.8f, 0.4f, 136); x.zuobi_soldier_id = ""; buildS.Add(x);
        x = XBuildObject.Create("b1", -2.1f, -2.8f, 127); x.zuobi_soldier_id = ""; buildS.Add(x);
        x = XBuildObject.Create("b1", 0.7f, -5.4f, 317); x.zuobi_soldier_id = ""; buildS.Add(x);

        //obj//
        baseCar = XCarObject.Create("bc1", -1.1f, -11.6f, 0);
        //xbuild//
        baseBuild = XBaseBuildObject.Create("bb1", -11.5f, 2.2f, 90);

        playerObj = XPlayerObject.Create("p1", -1.1f, -8.9f, 180);
    }

    // 复活玩家用的
    public void RelivePlayer(Vector3 v3)
    {
        // Only x and z from v3 are used; the player always faces 180.
        playerObj = XPlayerObject.Create("p1", v3.x, v3.z, 180);

        XSound.PlaySpatial("XSounds/game/ji_resurrection", playerObj.transform.position, 1f, null, 1f, 3f);
    }
}
