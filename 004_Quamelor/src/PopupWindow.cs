/*
 * A MonoBehaviour component that declares no fields or methods of its own.
 */
using Quamelor.MilaLin;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using UnityEngine.UI;

public class PopupWindow : MonoBehaviour 
{
}
