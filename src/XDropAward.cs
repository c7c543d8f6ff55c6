using UnityEngine;

/// <summary>
/// Reward dropped by a killed enemy: icons burst from where it died and fly to the fight HUD's
/// money; onArrive (which adds the money) runs once the last icon lands. Without the HUD or a
/// camera to fly through, onArrive runs at once, so the reward is never lost.
/// </summary>
public class XDropAward : MonoBehaviour {

    int amount;
    System.Action onArrive;
    bool isarrive;

    public int Amount { get { return amount; } }

    public static XDropAward Create(Transform from, int amount, System.Action onArrive) {
        GameObject go = new GameObject("XDropAward");
        // Taken now: the enemy is destroyed soon after its reward drops.
        if (from != null) {
            go.transform.position = from.position;
        }
        XDropAward drop = go.AddComponent<XDropAward>();
        drop.amount = amount;
        drop.onArrive = onArrive;
        return drop;
    }

    void Start() {
        GameObject target = MoneyTarget();
        if (target == null || Camera.main == null) {
            Arrive();
            return;
        }
        FlyAward.Fly3DToUI(FlyAward.fly_money, transform.position, target, null, Arrive);
    }

    /// <summary>
    /// The HUD's money text, where fight money is shown.
    /// </summary>
    static GameObject MoneyTarget() {
        if (XMainFightUi.instance == null) {
            return null;
        }
        MainFightUi hud = XMainFightUi.instance.GetComponent<MainFightUi>();
        if (hud == null || hud.moneyText == null) {
            return null;
        }
        return hud.moneyText.gameObject;
    }

    void Arrive() {
        if (isarrive) {
            return;
        }
        isarrive = true;
        if (onArrive != null) {
            onArrive.Invoke();
        }
        Destroy(gameObject);
    }
}
