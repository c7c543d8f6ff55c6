/*
 * Backup backend that stores each key as its own text file under persistentDataPath/save_bak with
 * the .sb extension; for example, key "coins" becomes save_bak/coins.sb. Init must run before any
 * file access because it builds the folder path. BeginIntervalSave schedules a full save every 300
 * seconds, and each run schedules the next. File errors are logged and reported as -1.
 */
using System;
using System.IO;
using UnityEngine;

public class XSaveBak : XSaveBase
{
    private const string k_bak_path = "/save_bak";
    private const string k_bak_extension = ".sb";
    private const float k_bak_save_invoke_time = 300f;

    private String path = "";
    /// <summary>
    /// Keeps BeginIntervalSave from scheduling a second timer; it is cleared when the timer fires,
    /// before rescheduling.
    /// </summary>
    private bool isBeginIntervalSaveBak = false;

    public override void Init()
    {
        this.path = Application.persistentDataPath + k_bak_path;
        if (!Directory.Exists(this.path))
        {
            Directory.CreateDirectory(this.path);
        }
    }

    public void BeginIntervalSave()
    {
        if (this.isBeginIntervalSaveBak)
        {
            return;
        }
        this.isBeginIntervalSaveBak = true;
        //退出不保存
        XInstance.StartInvokeAfter(this.OnBeginIntervalSaveBak, k_bak_save_invoke_time, true);
    }

    private void OnBeginIntervalSaveBak()
    {
        this.isBeginIntervalSaveBak = false;

        this.Save();
        this.BeginIntervalSave();
    }

    //使用文件保存
    protected override int SysGetOne(string k, out string txt)
    {
        string path = this.path + "/" + k + k_bak_extension;
        // A missing file yields null with 0, so the caller sees the key as absent rather than
        // failed.
        txt = null;
        if (File.Exists(path))
        {
            try
            {
                txt = File.ReadAllText(path);
            }
            catch (Exception e)
            {
                Debug.LogError("BakSave read error : " + e.Message);
                txt = null;
                return -1;
            }
        }
        return 0;
    }

    protected override int SysSetOne(string k, string txt)
    {
        string path = this.path + "/" + k + k_bak_extension;
        // An existing file is deleted before writing; if that delete fails, the write is not
        // attempted.
        if (File.Exists(path))
        {
            if (this.SysDelOne(k) != 0)
            {
                return -1;
            }
        }
        try
        {
            File.WriteAllText(path, txt);
        }
        catch (Exception e)
        {
            Debug.LogError("BakSave write error : " + e.Message);
            return -1;
        }

        return 0;
    }

    protected override int SysDelOne(string k)
    {
        string path = this.path + "/" + k + k_bak_extension;
        //没有就是删除成功
        if (!File.Exists(path))
        {
            return 0;
        }
        try
        {
            File.Delete(path);
        }
        catch (Exception e)
        {
            Debug.LogError("BakSave delete error : " + e.Message);
            return -1;
        }

        return 0;
    }

    protected override int SysDelAll()
    {
        // Every entry in the folder is deleted, including the save-time file; per-file failures
        // are logged but the method still returns 0.
        foreach (FileSystemInfo item in (new DirectoryInfo(this.path)).GetFileSystemInfos())
        {
            // Filenames are turned back into keys by removing the trailing ".sb".
            string k = Path.GetFileNameWithoutExtension(item.Name);
            this.SysDelOne(k);
        }
        return 0;
    }
}
