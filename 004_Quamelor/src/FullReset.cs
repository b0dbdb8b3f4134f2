/*
 * Press-and-hold reset: after OnDown, Update adds frame time and, past five seconds held, resets
 * the MilaLin AppManager; OnUp stops and zeroes the timer.
 */
using UnityEngine;

public class FullReset : MonoBehaviour {

  private bool      IsRunning = false;
  private float     Timer     = 0;
  private float     TimeTilReset = 5;

  void Update () {
    if (IsRunning) {
      Timer += Time.deltaTime;

      if (Timer > TimeTilReset) {
        Quamelor.MilaLin.AppManager.WorldReference.Reset();
      }
    }
  }

  public void OnDown() {
    IsRunning = true;
  }

  public void OnUp() {
    IsRunning = false;
    Timer     = 0;
  }
}
