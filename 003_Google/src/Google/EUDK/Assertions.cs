using System.Diagnostics;
using UnityEngine;

namespace Google.EUDK {
  /// <summary>
  /// Contains assertions for extensive dev testing.
  /// To stub these out, just add em into the defines of the .csproj
  /// file
  /// </summary>
  public static class Assertions {
    /// <summary>
    /// Calls to this method are removed at compile time unless DEVELOPMENT_BUILD is defined. The
    /// body is empty either way.
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD")]
    public static void DAssert(bool condition, string message = null) {
    }

    /// <summary>
    /// Assertions that should be kept in the release build are prepended with
    /// an "R".  Like Assert.RAssert.
    /// </summary>
    public static void RAssert(bool condition, string message = null) {
      if (!condition) {
        Logging.Log("Assertion failed" +
                    (message == null ? "." : ": " + message),
                    Logging.LogType.ERROR);
        // In the Windows editor, a failed assertion pauses play mode. On every other platform it
        // quits the application.
        if (Application.platform == RuntimePlatform.WindowsEditor) {
          Logging.Log(
              "Playmode will be paused because a critical " +
              "assertion failed. In a release build, the " +
              "application would quit now.",
              Logging.LogType.INFO);
          UnityEngine.Debug.Break();
        } else {
          Application.Quit();
        }
      }
    }
  }
}
