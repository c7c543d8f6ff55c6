/*
 * Provides a GM command console. Open hands OnCmd and the help text to XGMCmdUi. OnCmd dispatches
 * on the first token using exact, case-sensitive matching. It checks the argument count, where the
 * count includes the command itself, and replies with a usage string when that count is wrong.
 * Each handler validates its input, calls the matching game controller, and returns a message. The
 * jump and cam commands then rebuild the main scene through XMainGame.ToMain and call OnEnter
 * inside its callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XImGM
{
    public static void Open()
    {
        XGMCmdUi.Open(OnCmd, null, OnCmdHelp());
    }

    private static string OnCmd(string[] arg)
    {
        // Empty input gets an empty reply, not an error.
        if (arg.Length == 0)
        {
            return "";
        }
        string cmd = arg[0];
        // string.Equals is ordinal, so "Help" or "MONEY" fall through to the unknown-command
        // reply.
        if (cmd.Equals("help"))
        {
            return OnCmdHelp();
        }
        else if (cmd.Equals("money"))
        {
            if (arg.Length == 2)
            {
                return OnCmdAddMoney(arg[1]);
            }
            else
            {
                return "用法 : money [value]";
            }
        }
        else if (cmd.Equals("exp"))
        {
            if (arg.Length == 2)
            {
                return OnCmdAddExp(arg[1]);
            }
            else
            {
                return "用法 : exp [value]";
            }
        }
        else if (cmd.Equals("mai"))
        {
            if (arg.Length == 2)
            {
                return OnCmdAddMai(arg[1]);
            }
            else
            {
                return "用法 : mai [value]";
            }
        }
        else if (cmd.Equals("cam"))
        {
            if (arg.Length == 1)
            {
                return OnCmdNearCam();
            }
            else
            {
                return "用法 : cam";
            }
        }
        else if (cmd.Equals("jump"))
        {
            if (arg.Length == 2)
            {
                return OnCmdJumpToStage(arg[1]);
            }
            else
            {
                return "用法 : jump [chapter]-[stage]";
            }
        }
        else if (cmd.Equals("tower"))
        {
            // Expects exactly two arguments after the command, the tower index and the id.
            if (arg.Length == 3)
            {
                return OnCmdSetTowerSoldier(arg[1], arg[2]);
            }
            else
            {
                return "用法 : tower [index] [id]";
            }
        }

        return "错误 : 未知命令";
    }

    private static string OnCmdHelp()
    {
        return "用法 : command arg1 arg2 ...\r\n" +
                            "其中命令包括 : \r\n" +
                            "    exp [value]\r\n" +
                            "        添加主角经验\r\n" +
                            "    money [value]\r\n" +
                            "        添加金币\r\n" +
                            "    mai [value]\r\n" +
                            "        添加麦子\r\n" +
                            "    cam \r\n" +
                            "        调整为近镜头\r\n" +
                            "     jump [chapter]-[stage]\r\n" +
                            "         跳转到关卡\r\n" +
                            "     tower [index] [id]\r\n" +
                            "         设置塔召唤的鸡\r\n";
    }

    private static string OnCmdAddExp(string value)
    {
        long num;
        // TryParse rejects non-numeric text and values beyond the long range; zero and negative
        // values are rejected too, e.g. "0" fails while "500" adds 500.
        if (!long.TryParse(value, out num) || (num <= 0))
        {
            return "错误 : 您添加的数值不正确";
        }
        XPlayerController.actionExp(num, true);
        return "成功 : 添加经验 " + num + " 点";
    }

    private static string OnCmdAddMoney(string value)
    {
        long num;
        if (!long.TryParse(value, out num) || (num <= 0))
        {
            return "错误 : 您添加的数值不正确";
        }
        XPlayerController.actionMoney(num, true);
        return "成功 : 添加 " + num + " 金币";
    }

    private static string OnCmdAddMai(string value)
    {
        long num;
        if (!long.TryParse(value, out num) || (num <= 0))
        {
            return "错误 : 您添加的数值不正确";
        }
        // When no XMainFightUi instance exists, nothing is added, yet the success text is still
        // returned.
        XMainFightUi.instance?.actionMoney(num);
        return "成功 : 添加 " + num + " 麦子";
    }

    private static string OnCmdNearCam()
    {
        // The flag is set before ToMain reloads the scene; OnEnter runs in the callback that fires
        // after loading finishes.
        XGame.is_xiliang_camera = true;
        XMainGame.instance.ToMain(() =>
        {
            XMainGame.instance.OnEnter();
        });
        return "成功 : 近镜头";
    }

    private static string OnCmdJumpToStage(string value)
    {
        // "2-1" splits into chapter 2 and stage 1; "2" or "2-1-3" give a length other than 2 and
        // fail.
        string[] ss = value.Split('-');
        if (ss.Length != 2)
        {
            return "失败 : 请输入正确的字符串比如:2-1";
        }

        int chapter;
        int stage;

        // int.Parse throws on non-numeric or overflowing text; the catch turns either case into
        // the failure reply.
        try
        {
            chapter = int.Parse(ss[0]);
            stage = int.Parse(ss[1]);
        }
        catch(Exception)
        {
            return "失败 : 请输入正确的字符串比如:2-1";
        }

        XPlayerChapter playerChapter = XDataMgr.instance.GetPlayerChapter();
        if (playerChapter == null)
        {
            return "失败 : 玩家章节数据不存在";
        }

        // Any non-zero result from the controller counts as failure, and then the scene is not
        // reloaded.
        int ret = XChapterController.actionJumpToStage(chapter, stage);
        if (ret != 0)
        {
            return "失败 : 输入的关卡不存在或低于当前关卡";
        }

        XMainGame.instance.ToMain(() =>
        {
            XMainGame.instance.OnEnter();
        });

        return "成功 : 跳转到 " + value + " 关卡";
    }

    private static string OnCmdSetTowerSoldier(string value, string value2)
    {
        int index;
        string id;
        try
        {
            // The typed index is one-based: "tower 1 bs1" selects buildS[0].
            index = int.Parse(value) - 1;
            id = value2;
        }
        catch (Exception)
        {
            return "失败 : 请输入正确的字符串比如:tower 0 bs1";
        }

        XGame g = XGame.instance;
        if (g != null)
        {
            // A missing game, an out-of-range index or a null build is skipped silently, and the
            // success text is still returned.
            if (index >= 0 && index < g.buildS.Count)
            {
                XBuildObject build = g.buildS[index];
                if (build != null)
                {
                    build.zuobi_soldier_id = id;
                }
            }
        }

        return "成功 : 设置塔召唤的鸡";
    }
}
