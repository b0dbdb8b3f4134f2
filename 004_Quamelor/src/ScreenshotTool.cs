/*
 * Runs a screenshot mode. StartStopTool hides the sidebars, the interface, and every active
 * PopupIcon and SectionIcon, and restores them when the mode ends. While running, a press or touch
 * outside UI shows the exit controls, plus capture controls on desktop players and the Windows
 * editor; releasing hides them. TakeScreen waits for the frame to finish, saves the screen as the
 * next numbered JPG under persistentDataPath/Screens, and opens that folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotTool : MonoBehaviour
    {
    public GameObject Controller;
    public Image CaptureImg;
    public Text CaptureText;

    public Image ExitImg;
    public Text ExitText;

    public ToolMode ToolMode;

    private bool EnabledOnThisPlatform;
    private bool IsRunning;
    private bool ControllerVisible;
    private string OpenedDirPath = string.Empty; 

    /// <summary>
    /// Icons hidden by this tool, re-enabled and emptied when the tool stops.
    /// </summary>
    private List<GameObject> DisabledObjects = new List<GameObject>();

        private void Awake()
        {
        // Capture controls appear only on these platforms; elsewhere only the exit controls show.
        EnabledOnThisPlatform = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsEditor;
        }

        private void Update()
        {
        // The early return keeps the controls shown while held. Falling through hides them once
        // the press ends, the pointer is over UI, or the tool stops.
        if(IsRunning && !Quamelor.BaseDALMERA.UI.BasePointerCheck.Instance.GetPointerIsOverUI())
        {
            if((Input.GetMouseButton(0) || Input.touchCount>0))
            {
                if (!ControllerVisible)
                {
                    ControllerVisible = true;

                    if (EnabledOnThisPlatform)
                    {
                        CaptureImg.enabled = true;
                        CaptureText.enabled = true;
                    }
                    ExitImg.enabled = true;
                    ExitText.enabled = true;
                }
                return;
            }
        }
        if(ControllerVisible)
        {
            ControllerVisible = false;

            if (EnabledOnThisPlatform)
            {
                CaptureImg.enabled = false;
                CaptureText.enabled = false;
            }
            ExitImg.enabled = false;
            ExitText.enabled = false;
        }
    }

    private IEnumerator Capture()
    {
        // Waiting for the end of the frame lets ReadPixels copy a fully rendered screen.
        yield return new WaitForEndOfFrame();

        Debug.Log("Start Capturing");

        Texture2D CurrentScreenshot = new Texture2D(Screen.width, Screen.height);
        CurrentScreenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        CurrentScreenshot.Apply();

        string DirPath = Application.persistentDataPath + "/Screens";
        if (!Directory.Exists(DirPath))
        {
            Directory.CreateDirectory(DirPath);
        }

        string[] ExistingFiles = Directory.GetFiles(DirPath);
        int HighestScreenID = 0;
        foreach (string EF in ExistingFiles)
        {
            int ScreenID = -1;
            // Reads the four characters before a four-character extension, so "Screen0007.jpg"
            // gives 7. A name that does not parse leaves 0, because TryParse writes 0 on failure.
            int.TryParse(EF.Substring(EF.Length - 8, 4), out ScreenID);

            if (ScreenID > HighestScreenID)
                HighestScreenID = ScreenID;
        }
        // The next number is one above the highest. With 0003 and 0007 present this gives
        // Screen0008.jpg; an empty folder gives Screen0001.jpg.
        HighestScreenID++;

        string FilePath = DirPath + "/Screen" + HighestScreenID.ToString("0000") + ".jpg";

        FileStream Stream = File.Create(FilePath);
        Stream.Close();

        // The full-screen capture is encoded at JPG quality 100.
        File.WriteAllBytes(FilePath, CurrentScreenshot.EncodeToJPG(100));
        // An absolute path is handed to the file browser.
        OpenedDirPath = (new DirectoryInfo(DirPath)).FullName;
        OpenInFileBrowser.Open(OpenedDirPath);
}

    public void StartStopTool(bool doStart)
        {
        // Repeated calls with the same state do nothing, so icons are not collected twice.
        if(doStart != IsRunning)
            {
            IsRunning = doStart;
            if(IsRunning)
                {
                Controller.SetActive(true);
                ControllerVisible = false;
                ToolMode.HideSidebars(true);
                BrandManager.WorldReference.ShowHideInterface(false);

                // FindObjectsOfType returns only active objects, so icons already hidden are not
                // recorded and stay hidden after the tool stops.
                PopupIcon[] PopupIcons = FindObjectsOfType<PopupIcon>();
                foreach (PopupIcon PI in PopupIcons)
                    {
                    PI.gameObject.SetActive(false);
                    DisabledObjects.Add(PI.gameObject);
                    }
                SectionIcon[] SectionIcons = FindObjectsOfType<SectionIcon>();
                foreach(SectionIcon SI in SectionIcons)
                    {
                    SI.gameObject.SetActive(false);
                    DisabledObjects.Add(SI.gameObject);
                    }
                }
            else
                {
                Controller.SetActive(false);
                ToolMode.HideSidebars(false);
                BrandManager.WorldReference.ShowHideInterface(true);

                foreach (GameObject g in DisabledObjects)
                    {
                    // Skips icons destroyed while the tool was running.
                    if (g != null)
                        g.SetActive(true);
                    }

                DisabledObjects.Clear();
                DisabledObjects = new List<GameObject>();
                }
            }
        }

        public void TakeScreen()
        {
            Debug.Log("Taking Screen");
       StartCoroutine(Capture());
    }
}
