/*
 * Button handler that opens the OptionMenu, creating one if none exists.
 */
using UnityEngine;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class OptionMenuButton : MonoBehaviour
    {
        public void OnClickOpenOptionMenu()
        {
            OptionMenu.Instance.Open();
		}
    }
}
