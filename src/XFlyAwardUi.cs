/*
 * Runs one burst of flying reward icons between two UI points. Open clones the prefab and stores
 * every setting; Start then reads the FlyAwardUi references and schedules one icon per objnum.
 * Each icon bursts outward from startpos, waits, and then follows a curved path to endpos. cbOne
 * fires as each icon except the last arrives, and the last arrival leads to Close, which fires
 * cbOver and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

internal class XFlyAwardUi : MonoBehaviour {

    public string type = "";
    FlyAwardUi ui;
    public Vector3 startpos;
    public Vector3 endpos;
    public int objnum;
    public float exclosetime;

    public float spread;
    public bool canthrough;

    public System.Action cbOne;
    public System.Action cbOver;

    public float interval;
    public float spreadTIme;
    public float flyTime;
    public float flyInterval;

    public static void Open(string type, Vector3 startpos, Vector3 endpos, int objnum = 6, float exclosetime = 0, System.Action cbOne = null, System.Action cbOver = null,
        float spread = 50, float interval = 0.025f, float spreadTIme = 0.3f, float flyTime = 0.5f, float flyInterval = 0, bool canthrough = true) {
        XFlyAwardUi ui = XTools.Clone("XUIs/fly_award_ui").AddComponent<XFlyAwardUi>();
        ui.startpos = startpos;
        ui.endpos = endpos;
        ui.type = type;
        ui.objnum = objnum;
        ui.exclosetime = exclosetime;
        ui.cbOne = cbOne;
        ui.cbOver = cbOver;

        ui.spread = spread;
        ui.interval = interval;
        ui.spreadTIme = spreadTIme;
        ui.flyTime = flyTime;
        ui.flyInterval = flyInterval;
        ui.canthrough = canthrough;
    }

    void Start() {
        InitUi();
        PlayEff();
    }

    void InitUi() {
        ui = gameObject.GetComponent<FlyAwardUi>();
    }

    void PlayEff() {
        // Floor of Random.Range(0f, 1f) is 0 unless the draw is exactly 1, so this random term and
        // the ones below almost always add nothing.
        float r = Mathf.Floor(Random.Range(0f, 1f)) * 50f;
        float length = 0;
        float timeout = 0;
        float flyinterval = 0;
        // Icon i spawns after i * interval and waits i * flyInterval before flying. Because every
        // icon has the same durations, the last index also arrives last, which is why only it
        // closes the panel. With objnum 0 no icon runs and Close is never reached.
        for (int i = 0; i < objnum; i++) {
            // 360 / objnum is integer division, so objnum 4 steps r by 90 (giving 90, 180, 270,
            // 360) and objnum 7 steps it by 51.
            r += (int)Mathf.Round(360 / objnum) + ((int)Mathf.Floor(Random.Range(0f, 1f)) * 50);
            length = spread + (int)Mathf.Floor(Random.Range(0f, 1f)) * 50;
            PlayBoomFlyEffectOne(r, length, timeout, flyinterval, i == objnum - 1);
            timeout += interval;
            flyinterval += flyInterval;
        }
    }

    void PlayBoomFlyEffectOne(float r, float length, float timeout, float flyInterval, bool isLast) {
        MonoBehaviourExtensions.Later(this, () => {
                var go = XTools.Clone(ui.money);
                var rtf = go.transform;
                rtf.position = startpos;
                go.SetActive(true);
                // Screen.width / 12 divides integers, so the vertical scatter is a whole number of
                // up to a twelfth of the screen width either way. The cosine term below adds at
                // most 1, so offsetY sets most of the spread point's height.
                float maxOffsetY = Screen.width / 12;
                var width3 = Screen.width / 6f;
                float offsetY = Random.Range(-maxOffsetY, maxOffsetY);
                Vector3 pos = new Vector3(startpos.x + Mathf.Sin(r * Mathf.PI / width3) * length, startpos.y + Mathf.Cos(r * Mathf.PI / 180) + offsetY, 0);
                Vector3[] path1 = new Vector3[3];
                path1[0] = pos;
                endpos.z = 0;
                path1[2] = endpos;
                Vector3 lerp = Vector3.Lerp(path1[0], path1[2], 0.2f);
                float maxPush = 80f;
                float push = Random.Range(maxPush / 4, maxPush);
                #region 计算中间点
                Vector2 start = startpos;
                Vector2 end = endpos;
                var dd = (end - start).normalized;
                var xdr = (pos - startpos).normalized;
                // The sign of the cross product's z tells which side of the start-to-end line the
                // spread point lies on, so icons on opposite sides bow their paths opposite ways
                // by 20 to 80 units.
                Vector3 dir = Vector3.Cross(xdr, dd);
                if (dir.z >= 0) {
                    lerp.x -= push;
                } else {
                    lerp.x += push;
                }
                #endregion
                path1[1] = lerp;
                rtf.DOMove(pos, spreadTIme).SetUpdate(true).SetEase(Ease.OutQuart).OnComplete(() => {
                    MonoBehaviourExtensions.Later(this, () => {
                        var tween = rtf.DOPath(path1, flyTime, PathType.CatmullRom, PathMode.Full3D).SetUpdate(true).SetEase(Ease.InQuart);
                        tween.onComplete = () => {
                            Destroy(go);
                            if (isLast) {
                                MonoBehaviourExtensions.Later(this, () => {
                                    Close();
                                }, exclosetime, true);
                            } else {
                                if (cbOne != null) {
                                    cbOne.Invoke();
                                }
                            }
                        };
                    }, flyInterval, true);
                });
        }, timeout, true);
    }

    public void Close() {
        if (cbOver != null) {
            cbOver.Invoke();
        }
        Destroy(gameObject);
    }
}
