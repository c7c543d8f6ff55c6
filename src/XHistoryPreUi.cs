/*
 * One row of the history list. Awake hooks its delete and row buttons to del_cb and click_cb,
 * which SetInfo fills in along with the row text; presses before SetInfo do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XHistoryPreUi : MonoBehaviour
{
    public Action del_cb;
    public Action click_cb;
    private HistoryPreUi ui;
    private void Awake()
    {
        ui = GetComponent<HistoryPreUi>();
        ui.del_button.onClick.AddListener(DelEvent);
        ui.this_btn.onClick.AddListener(ClickEvent);
    }

    void Update()
    {

    }

    public void SetInfo(string info_text, Action del_cb, Action click_cb)
    {
        ui.info_text.text = info_text;
        this.del_cb = del_cb;
        this.click_cb = click_cb;
    }

    void DelEvent()
    {
        del_cb?.Invoke();
    }

    void ClickEvent()
    {
        click_cb?.Invoke();
    }
}
