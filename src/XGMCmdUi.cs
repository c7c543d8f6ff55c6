/*
 * Command console window. Open clones the prefab and attaches this component, Awake loads the
 * saved history, and Start wires the buttons and prints the intro. SendCmd echoes the input on the
 * current prompt line and moves it to the end of the history in memory and in GMCmdSave. It then
 * hands the space-split words to the caller's CmdDel, prints the returned text and opens a new
 * prompt. The history box lists entries newest first, with per-entry delete and click-to-reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class XGMCmdUi : MonoBehaviour
{
    private GMCmdUi ui;
    private Action back_cb;
    private string intro;
    private CmdDel cmd_cb;

    public static void Open(CmdDel cmd_cb, Action back_cb = null, string intro = "")
    {
        var go = XTools.Clone("XUIs/gmd_cmd_ui");
        var cmd = go.AddComponent<XGMCmdUi>();
        // On an active object, AddComponent runs Awake at once but Start only later, so these
        // fields are set in time for Start to read them.
        cmd.back_cb = back_cb;
        cmd.cmd_cb = cmd_cb;
        cmd.intro = intro;
    }

    void Awake()
    {
        ui = GetComponent<GMCmdUi>();
        GMCmdSave.instance.Load();
        histroy_list = GMCmdSave.instance.histroy_list;
    }

    void Start()
    {
        scroll = ui.cmd_content.GetComponent<RectTransform>();
        
        uievent = ui.history_close_btn.GetComponent<GmCmdUiEvent>();
        uisliderevent = ui.history_slider_close_btn.GetComponent<GmCmdUiEvent>();

        uievent.InputDown(CloseHistoryBox);
        uisliderevent.InputDown(CloseHistoryBox);

        ui.drop_down_btn.onClick.AddListener(ShowHistoryBox);
        ui.send_btn.onClick.AddListener(SendCmd);
        ui.clear_btn.onClick.AddListener(ClearHistory);
        ui.back_btn.onClick.AddListener(ClickBack);

        if (intro.Length > 0)
        {
            intro += "\r\n";
        }
        ui.info_text.text = intro;

        // The info text's height is read inside this callback, and after that its fitter stops
        // resizing. That height plus 10 grows the content, and the first prompt line is created.
        XLater.Do(()=> 
        {
            var rect = ui.info_text.gameObject.GetComponent<RectTransform>();
            ui.info_text.gameObject.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.Unconstrained;
            ShowCmd_Content(rect.rect.height + 10);
            cur_cmd_text = CreateCmdPre(symbol_str);
        });
        ui.inputfield.ActivateInputField();
    }

    void ShowCmd_Content(float posy)
    {
        var sdel = scroll.sizeDelta;
        scroll.sizeDelta = new Vector2(sdel.x, sdel.y + posy + 30);
    }

    void Update()
    {
        InputKeyEvent();
    }

    void InputKeyEvent()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SendCmd();
        }

        // Holding Shift and Tab closes the history box, while Return sends the current input.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Tab))
        {
            CloseHistoryBox();
        }
    }

    void CloseHistoryBox()
    {
        if (ui.history_box.activeInHierarchy)
        {
            // ShowHistoryBox toggles the box, so calling it only while the box is open always
            // closes it.
            ShowHistoryBox();
        }
    }

    public void SendCmd()
    {
        string str = ui.inputfield.text;
        if (str == string.Empty || str.Length <= 0)
        {
            return;
        }
        cur_cmd_text.text += str;
        // Removing before adding moves a repeated command to the end, so each command appears once
        // with the newest last.
        if (histroy_list.Contains(str))
        {
            histroy_list.Remove(str);
        }
        histroy_list.Add(str);
        SaveHistroy(str);

        // For example, "add 5" arrives as ["add", "5"]. With no cmd_cb the result is null and the
        // printed line is empty.
        var result = cmd_cb?.Invoke(str.Split(' '));

        // The result line is added after 0.1 and the next prompt just after it, which keeps them
        // in that order below the echoed command.
        XLater.Do(() => 
        {
            CreateCmdPre(result);
            XLater.Do(()=> 
            {
                cur_cmd_text = CreateCmdPre(symbol_str);
            }, 0.0015f);
        }, 0.1f);

        CloseHistoryBox();
        ui.inputfield.ActivateInputField();
    }

    public Text CreateCmdPre(string str)
    {
        // This requires at least one existing child. The new line goes height + 30 below the last
        // one, so a 40-high line at y -100 puts the next line at y -170.
        var last = ui.cmd_content.GetChild(ui.cmd_content.childCount - 1);
        var height = last.GetComponent<RectTransform>().rect.height;
        Vector2 pos = last.localPosition;
        pos.y -= (height + 30);

        var go = XTools.Clone(ui.cmd_pre);
        var text = go.GetComponent<Text>();
        text.text = str;
        go.transform.SetParent(ui.cmd_content);
        go.transform.localPosition = pos;
        ui.inputfield.text = "";

        XLater.Do(() =>
        {
            ui.infoscrollrect.verticalNormalizedPosition = 0f;
        });
        ShowCmd_Content(height);
        return text;
    }

    bool isshow_histroy;
    public void ShowHistoryBox()
    {
        isshow_histroy = !isshow_histroy;
        
        Vector3 scale = new Vector3(1, -1, 1);
        if (isshow_histroy)
        {
            scale = new Vector3(1, 1, 1);
        }
        ui.history_text.transform.localScale = scale;
        ui.history_box.SetActive(isshow_histroy);
        RefrshHistroy(isshow_histroy);
    }

    public void RefrshHistroy(bool isshow)
    {
        var count = ui.histroy_content.childCount;
        
        if (isshow == true)
        {
            for (int i = 0; i < ui.histroy_content.childCount; i++)
            {
                // Destroy is deferred until the end of the frame, so childCount stays stable while
                // this loop runs.
                Destroy(ui.histroy_content.GetChild(i).gameObject);
            }

            if (ShowHistoryClear() == true)
            {
                return;
            }

            // Walking from the end of the list puts the newest command at the top.
            for (int k = histroy_list.Count - 1; k >= 0; k--)
            {
                var histroy_str = histroy_list[k];
                GameObject go = XTools.Clone(ui.histroy_pre);
                go.transform.SetParent(ui.histroy_content);
                go.AddComponent<XHistoryPreUi>().SetInfo(histroy_str, ()=> 
                {
                    // Deleting removes the row and the saved copy, and hides the clear button once
                    // nothing is left.
                    if (histroy_list.Contains(histroy_str))
                    {
                        histroy_list.Remove(histroy_str);
                        Destroy(go);
                    }
                    ShowHistoryClear();
                    SaveHistroy(histroy_str, true);
                }, ()=> 
                {
                    ui.inputfield.text = histroy_str;
                    ui.inputfield.ActivateInputField();
                });
            }

        }

        XLater.Do(() =>
        {
            ui.historyscrollrect.verticalNormalizedPosition = 1f;
        });
    }

    List<string> histroy_list = new List<string>();

    public bool ShowHistoryClear()
    {
        bool is_active = histroy_list.Count <= 0;
        ui.histroy_clear.SetActive(!is_active);
        if (is_active) return true;
        return false;
    }

    public void ClearHistory()
    {
        histroy_list.Clear();
        histroy_list = new List<string>();
        GMCmdSave.instance.histroy_list.Clear();
        GMCmdSave.instance.Save();
        ShowHistoryClear();
        RefrshHistroy(true);
    }


    public void SaveHistroy(string str, bool isdel = false)
    {
        // The saved list keeps one copy of each command, and isdel set to true removes a command
        // without adding it back.
        if (GMCmdSave.instance.histroy_list.Contains(str))
        {
            GMCmdSave.instance.histroy_list.Remove(str);
        }
        if (!isdel)
        {
            GMCmdSave.instance.histroy_list.Add(str);
        }
        GMCmdSave.instance.Save();
    }

    void ClickBack()
    {
        back_cb?.Invoke();
        Destroy(gameObject);
    }

    /// <summary>
    /// Receives the command split on spaces and returns the text to print as the reply.
    /// </summary>
    public delegate string  CmdDel(string[] arg);
    GmCmdUiEvent uievent;//历史文件的事件按键检测
    GmCmdUiEvent uisliderevent;//历史滑竿的事件按鍵检测
    RectTransform scroll;
    Text cur_cmd_text;
    string symbol_str = ">";
}
