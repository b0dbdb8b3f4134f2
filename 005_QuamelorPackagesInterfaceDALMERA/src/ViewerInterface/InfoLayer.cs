/*
 * Viewer-interface info panel that inherits all of InfoPanel's behavior unchanged.
 */
using Quamelor.BaseDALMERA.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
    public class InfoLayer : InfoPanel
    {
    }
}
