using UnityEngine;

/// <summary>
/// Reward dropped by a killed enemy: icons burst from where it died and fly to the fight HUD's
/// money; onArrive (which adds the money) runs once the last icon lands. Without the HUD or a
/// camera to fly through, onArrive runs at once, so the reward is never lost.
/// </summary>
public class XDropAward : MonoBehaviour {

    System.Action onArrive;

    /// <summary>
    /// amount is the money onArrive adds; the icons are the same for any amount.
    /// </summary>
    public static void Create(Transform from, int amount, System.Action onArrive) {
        GameObject go = new GameObject("XDropAward");
        // Taken now: the enemy is destroyed soon after its reward drops.
        go.transform.position = from.position;
        go.AddComponent<XDropAward>().onArrive = onArrive;
    }

    void Start() {
        if (XMainFightUi.instance == null || Camera.main == null) {
            Arrive();
            return;
        }
        // The HUD's money text, where fight money is shown.
        GameObject target = XMainFightUi.instance.GetComponent<MainFightUi>().moneyText.gameObject;
        FlyAward.Fly3DToUI(FlyAward.fly_money, transform.position, target, null, Arrive);
    }

    void Arrive() {
        onArrive.Invoke();
        Destroy(gameObject);
    }
}
