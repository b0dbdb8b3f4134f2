/*
 * Scans QR codes from the device camera and forwards each hit. SetUp must run first: it disables
 * the component when no camera is reported, and otherwise creates a WebCamTexture sized to the
 * preview image and shows it there. While running, Update tries to decode the current frame. The
 * first decoded text is stored, sent as an OnQR message to every target, and stops the scanner, so
 * each start yields at most one result.
 */
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public class QRScanner : MonoBehaviour {

  // Unity-Inspector Feed Connect
  // -> Exposed Objects and Values
  //    -> Visuals
  public static QRScanner WorldReference;
  [Header("Connections")]
  public GameObject       Panel;
  public RawImage         Img;
  /// <summary>
  /// Each target and its children receive OnQR with the decoded text; objects without that method
  /// are skipped without error.
  /// </summary>
  public GameObject[]     MessageTargets;

  RectTransform           Scanner;
  WebCamTexture           CamTex;

  private string          ScanResult = string.Empty;
  
  // Private/Protected
  protected bool          IsSetUp;
  protected bool          IsAwoken;
  private bool            IsRunning;

  public string GetScanResult() {
      return ScanResult;
  }

  protected void Awake () {
    if (!IsAwoken) {
      IsAwoken = true;
      WorldReference = this;
    }
  }

  public void SetUp() {
    Awake();
    IsSetUp = true;

    if( !Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetCam() ) {
      Quamelor.BaseDALMERA.Development.DBug.Log("Disabled", "QRScanner");
      enabled = false;
      return;
    }

    Scanner       = Img.GetComponent<RectTransform>();
    CamTex        = new WebCamTexture();
    
    // The size asked of the camera is taken from the preview rect; the device may deliver a
    // different one.
    CamTex.requestedHeight  = (int)Scanner.rect.height;
    CamTex.requestedWidth   = (int)Scanner.rect.width;

    Img.texture = CamTex;

    if( Application.platform == RuntimePlatform.WindowsPlayer ||
        Application.platform == RuntimePlatform.WindowsEditor ||
        Application.platform == RuntimePlatform.Android ) {
      Img.rectTransform.localScale = new Vector3(1f, -1f, 1f);
    }
  }

  private void Update () {
    if (IsSetUp) {
      if (IsRunning) {
        // A new reader decodes the raw frame pixels on each frame while scanning; a null result
        // means no code was found in that frame.
        IBarcodeReader barcodeReader = new BarcodeReader();

        Result result = barcodeReader.Decode (
          CamTex.GetPixels32(),
          CamTex.width,
          CamTex.height
          );

        if (result != null) {
          ScanResult = result.Text;
          Debug.Log("Recognized QR: " + ScanResult);
          foreach( GameObject trgt in MessageTargets ) {
            trgt.BroadcastMessage("OnQR", ScanResult, SendMessageOptions.DontRequireReceiver);
          }
          StopScanner();
        }
      }
    }
  }

  public void StartScanner () {
    if (!IsRunning) {
      IsRunning = true;
      Panel.gameObject.SetActive(true);
      Scanner.gameObject.SetActive(true);
      CamTex.Play();
    }
  }

  public void StopScanner () {
    if (IsRunning) {
      IsRunning = false;
      Panel.gameObject.SetActive(false);
      Scanner.gameObject.SetActive(false);
      CamTex.Stop();
    }
  }

  private void OnDestroy () {
    IsRunning = false;
    if (CamTex != null) {
      CamTex.Stop();
    }
  }

  public void ToggleScanner () {
    if (IsRunning) {
      StopScanner();
    } else {
      StartScanner();
    }
  }
}
