/*
 * Draws a fill-image health bar, with a number text, on one shared canvas. The bar is shown only
 * while current HP is below max. ShowHp converts the world position, sets the fill and toggles
 * visibility, then swaps the sprite to good or bad. Scale is captured in Awake before SetParent,
 * because reparenting keeps world scale and can change localScale. SetScale restores the captured
 * value.
 */
using Cyrero.Common;
using UnityEngine;
using UnityEngine.UI;

public class HP : MonoBehaviour
{
    public Image hp;
    public Text hpnum;
    Vector3 initScale;
    public Sprite good;
    public Sprite bad;


    public static Transform hp_canvas;

    void Awake()
    {
        initScale = transform.localScale;
        if (hp_canvas == null)
            hp_canvas = GameObject.Find("hp_canvas").transform;
        transform.SetParent(hp_canvas);
    }
    void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// 显示血条
    /// </summary>
    /// <param name="cur">当前血量</param>
    /// <param name="max">最大血量</param>
    /// <param name="pos">世界坐标位置</param>
    /// <param name="isGood">敌方或我方</param>
    public void ShowHp(int cur, int max, Vector3 pos, bool isGood)
    {
        if (transform == null) return;
        // This is a float division, so cur 30 and max 100 give a fill of 0.3. If max is 0, the
        // result is Infinity, or NaN when cur is also 0.
        float num = (float)cur / max;
        hp.fillAmount = num;
        bool isAct = !(cur >= max);
        if (isAct)
        {
            transform.position = XTools.Get3DToUIPos(gameObject, pos, null);
            SetScale();
        }
        // At full HP (cur 100, max 100), isAct is false and the bar is hidden without being moved.
        // ShowImg still runs, so the sprite is already right when the bar reappears.
        if (gameObject.activeSelf != isAct)
            gameObject.SetActive(isAct);
        ShowImg(isGood);
    }

    void ShowImg(bool isGood)
    {
        Sprite img = isGood ? good : bad;
        if(img != null && hp.sprite != img)
            hp.sprite = img;
    }

    void SetScale()
    {
        if (transform.localScale != initScale)
            transform.localScale = initScale;
    }

}
