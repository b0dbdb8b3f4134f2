/*
 * A list entry in the group filter that only holds the Text element showing its name.
 */
using Quamelor.MilaLin.Lifecycle;
using Quamelor.MilaLin.UI;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.ProjectUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.MilaLin.Administration {

  public class FilterByGroupEntry : MonoBehaviour {

    #region Variables

    public Text EntryNameText;

    #endregion Variables

  }
}
