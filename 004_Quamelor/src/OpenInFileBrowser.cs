/*
 * Opens the system file browser at a path. An existing folder opens to show its contents; any
 * other path has its containing folder opened with the item selected. The platform is chosen by
 * substring checks on SystemInfo.operatingSystem. On an unrecognised system both the Windows and
 * the macOS commands are tried, and a Win32Exception from the one that cannot start is caught and
 * ignored.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public static class OpenInFileBrowser
{
    public static bool IsInMacOS
    {
        get { return SystemInfo.operatingSystem.IndexOf("Mac OS") != -1; }
    }
    public static bool IsInWinOS
    {
        get { return SystemInfo.operatingSystem.IndexOf("Windows") != -1; }
    }

    public static void Test()
    {
        Open(Application.dataPath);
    }
    public static void OpenInMac(string path)
    {
        bool openInsidesOfFolder = false;

        //try mac
        string macPath = path.Replace("\\", "/");

        // Only an existing directory opens plainly; anything else gets -R, which reveals the item
        // in Finder.
        if (System.IO.Directory.Exists(macPath))
        {
            openInsidesOfFolder = true;
        }

        // Quotes keep a path with spaces as one argument when the argument string is split.
        if (!macPath.StartsWith("\""))
        {
            macPath = "\"" + macPath;
        }

        if (!macPath.EndsWith("\""))
        {
            macPath = macPath + "\"";
        }

        string arguments = (openInsidesOfFolder ? "" : "-R ") + macPath;

        try
        {
            System.Diagnostics.Process.Start("open", arguments);
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            // tried to open mac finder in windows
            e.HelpLink = ""; // do nothing
        }
    }

    public static void OpenInWin(string path)
    {
        bool openInsidesOfFolder = false;

        //try windows
        string winPath = path.Replace("/", "\\");

        if (System.IO.Directory.Exists(winPath))
        {
            openInsidesOfFolder = true;
        }

        try
        {
            // /root, shows the folder itself; /select, opens the parent with the item highlighted.
            System.Diagnostics.Process.Start("explorer.exe", (openInsidesOfFolder ? "/root," : "/select,") + winPath);
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            // tried to open win explorer in mac
            e.HelpLink = ""; // do nothing
        }
    }
    public static void Open(string path)
    {
        if (IsInWinOS)
        {
            OpenInWin(path);
        }
        else if (IsInMacOS)
        {
            OpenInMac(path);
        }
        else
        {
            // Unrecognised system: both are tried, and the failing one is caught inside.
            OpenInWin(path);
            OpenInMac(path);
        }
    }

    public static void OpenRelative(string fPath)
    {
        // A relative path is resolved against the process working directory.
        Open(System.IO.Path.GetFullPath(fPath));
    }

}
