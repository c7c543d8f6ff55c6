/*
 * Static queries over the lists held by XGame.instance, which must be set before any call. They
 * map a collider back to its game object, find the first living, reachable target in range, count
 * fighters lying along a line, and collect fighters, buildings or the nearest enemy around a
 * point. Passing true searches goodManS and the player; passing false searches badManS and the
 * event objects whose mn.isCollider is set. Line of sight uses a thin sphere cast that is blocked
 * only by colliders in XGame.colliderS.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XMapFinder
{
    static XGame game
    {
        get
        {
            return XGame.instance;
        }
    }

    /// <summary>
    /// 从队列里获取对象
    /// </summary>
    /// <param name="isGood"></param>
    /// <param name="aCollider"></param>
    /// <returns></returns>
    public static XBaseObject GetBaseObjectByCollider(bool isGood, Collider aCollider)
    {
        // Fighters are checked first, then the player (true side) or event objects with the
        // collider flag set (false side); null is returned if nothing matches.
        List<XFightObject> ary_1 = isGood ? game.goodManS : game.badManS;

        XFightObject man = XMapFinder.GetBaseObjectByColliderInAry(aCollider, ary_1);
        if (man != null)
        {
            return man;
        }

        if (isGood)
        {
            XPlayerObject player = game.playerObj;
            if (player != null && player.myCollider == aCollider)
            {
                return player;
            }
        }

        if (!isGood)
        {
            List<XEventObject> ary = game.eventObjS;
            XEventObject b = XMapFinder.GetBaseObjectByColliderInAry(aCollider, ary);
            if (b != null && b.mn.isCollider)
            {
                return b;
            }
        }

        return null;
    }
    private static T GetBaseObjectByColliderInAry<T>(Collider aCollider, List<T> ary) where T : XBaseObject
    {
        // A linear scan that returns the first non-null item owning the collider.
        foreach (T item in ary)
        {
            if (item != null && item.myCollider == aCollider)
            {
                return item;
            }
        }
        return null;
    }

    #region 替代寻找--add//

    public static bool IsMnColliderByCollider(Collider aCollider)
    {
        XGameMono mn = game.mn;
        // True if the collider is one of the scene's own colliders or the floor.
        bool a = mn.colliderS.Contains(aCollider);
        if (!a)
        {
            if (mn.floor == aCollider)
            {
                a = true;
            }
        }
        return a;
    }

    public static XBaseObject findBaseObject(bool isGood, Collider myCollider, Vector3 from, float distance, List<XBaseObject> expectS = null)
    {

        // On the true side with no exclusion list, objects in lanLuHuS are excluded.
        if (isGood && expectS == null)
        {
            expectS = game.lanLuHuS;
        }
        List<XFightObject> manS = isGood ? game.goodManS : game.badManS;

        var att_1 = findBaseObjectInAry(myCollider, from, distance, manS, expectS);
        if (att_1 != null)
        {
            return att_1;
        }
        if (isGood)
        {
            // The player is wrapped in a one-item list so the generic search can be reused; a null
            // player is skipped there.
            List<XPlayerObject> playerS = new List<XPlayerObject>();
            playerS.Add(game.playerObj);
            var att_2 = findBaseObjectInAry(myCollider, from, distance, playerS, expectS);
            if (att_2 != null)
            {
                return att_2;
            }
        }


        if (!isGood)
        {
            List<XEventObject> ary = game.eventObjS;
            var att_3 = findBaseObjectInAry(myCollider, from, distance, ary, expectS);
            if (att_3 != null && att_3.mn.isCollider)
            {
                return att_3;
            }
        }
        return null;
    }

    public static XBaseObject findBaseObjectInAry(Collider myCollider, Vector3 from, float distance, List<XBaseObject> ary, List<XBaseObject> expectS = null)
    {
        return findBaseObjectInAry<XBaseObject>(myCollider, from, distance, ary, expectS);
    }

    private static T findBaseObjectInAry<T>(Collider myCollider, Vector3 from, float distance, List<T> ary, List<XBaseObject> expectS) where T : XBaseObject
    {
        // Returns the first acceptable item in list order, not the nearest one. Items are skipped
        // if they are null, dead, excluded, out of range or blocked. A distance of 0 or less means
        // there is no range limit.
        if (expectS == null)
        {
            expectS = new List<XBaseObject>();
        }

        foreach (T item in ary)
        {
            if (item == null || item.IsDead())
            {
                continue;
            }

            // Items with sdata.type 5 are treated as event objects and skipped while their
            // collider flag is off.
            if (item.sdata.type == 5)
            {
                XEventObject e = item as XEventObject;
                if (!e.mn.isCollider)
                {
                    continue;
                }
            }

            if (expectS.Contains(item))
            {
                continue;
            }

            Vector3 pos = item.transform.position;

            //算出距离--让设置0.6
            from.y = 0.6f;
            pos.y = 0.6f;


            float nowDistance = Vector3.Distance(from, pos);

            if (distance > 0)
            {
                if (nowDistance > distance)
                {
                    continue;
                }
            }


            if (isRayCollider(from, pos, nowDistance, myCollider, item.myCollider))
            {
                continue;
            }


            return item;
        }

        return null;
    }

    /// <summary>
    /// Casts a sphere of radius 0.1 along the segment and ignores hits on the two end colliders. It
    /// returns true as soon as any hit belongs to XGame.colliderS.
    /// </summary>
    private static bool isRayCollider(Vector3 from, Vector3 target, float distance, Collider myCollider, Collider otherCollider)
    {
        Vector3 dir = target - from;
        RaycastHit[] rays = Physics.SphereCastAll(from, 0.1f, dir, distance);
        for (int i = 0; i < rays.Length; i++)
        {
            RaycastHit ray = rays[i];
            if (myCollider == ray.collider || otherCollider == ray.collider)
            {
                continue; ;
            }

            if (game.colliderS.Contains(ray.collider))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 计算直线距离是由多少人阻挡了
    /// </summary>
    /// <param name="isGood"></param>
    /// <param name="myCollider"></param>
    /// <param name="from"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public static int getRayPersonNum(bool isGood, Collider myCollider, Vector3 from, Vector3 target)
    {
        from.y = 0.6f;
        target.y = 0.6f;


        float distance = Vector3.Distance(from, target);
        List<XFightObject> ary = isGood ? game.goodManS : game.badManS;



        int num = 0;


        Vector3 dir = target - from;
        RaycastHit[] rays = Physics.SphereCastAll(from, 0.1f, dir, distance);
        for (int i = 0; i < rays.Length; i++)
        {
            RaycastHit ray = rays[i];
            if (myCollider == ray.collider)
            {
                continue; ;
            }
            var att = GetBaseObjectByColliderInAry(ray.collider, ary);
            if (att != null)
            {
                num++;
            }
        }
        return num;
    }

    public static List<XFightObject> GetNearPersonS(bool isGood, Vector3 from, float radius)
    {
        // Works on a copy of the list and keeps fighters strictly closer than radius.
        List<XFightObject> listSource = new List<XFightObject>(isGood ? XGame.instance.goodManS : XGame.instance.badManS);

        List<XFightObject> result = new List<XFightObject>();
        foreach (XFightObject item in listSource)
        {
            if (Vector3.Distance(item.transform.position, from) < radius)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// 一些技能，需要找到指定的 build
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static List<XBuildObject> GetAllBuildS(string id)
    {

        List<XBuildObject> yuanShi = game.buildS ;

        List<XBuildObject> result = new List<XBuildObject>();

        foreach (var item in yuanShi)
        {
            if ( item == null || item.IsDead() )
            {
                continue;
            }

            if(!item.sdata.id.Equals( id))
            {
                continue;
            }

            result.Add(item);
        }


        return result;
    }

    /// <summary>
    /// Searches only badManS and keeps targets strictly inside radius. Because the comparison is
    /// strict, the earlier item wins a tie.
    /// </summary>
    public static XBaseObject GetNearestEnemy(Vector3 from, float radius) // 找到最近的敌人
    {
        XBaseObject target = null;
        List<XBaseObject> listSource = new List<XBaseObject>( XGame.instance.badManS);
        float nearestDistance = float.MaxValue;
        foreach (XBaseObject item in listSource)
        {
             if ( item == null
                 || item.IsDead()
                 )
            {
                continue;
            }

            

            float distan = Vector3.Distance( item.transform.position, from);

            // 过远
            if (distan >= radius)
            {
                continue;
            }

            // 检查最近
            if( nearestDistance > distan)
            {
                nearestDistance = distan;
                target = item;
            }

        }
        return target;
    }



    #endregion
}
