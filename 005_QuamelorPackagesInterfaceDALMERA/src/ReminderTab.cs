/*
 * Colors a tab's state indicator by state: Default hides the indicator image, while Success,
 * Warning and Critical show it tinted with the matching color type looked up in the app style. The
 * style is fetched from the active one on first need, and ApplyStyle stores a new style and
 * redraws the current state with it.
 */
using Quamelor.BaseDALMERA.Interface.Style;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class ReminderTab : MonoBehaviour, IStylable
    {
        public enum DisplayStates { Default, Success, Warning, Critical }

        // Connections
        [Header("Connections")]
        public Image StatePanel;
        protected AppStyleVariable AppStyle;

        // Attributes
        [Header("Attributes")]
        public ColorType ColorSuccess;
        public ColorType ColorWarning, ColorCritical;
        protected DisplayStates CurrentState = DisplayStates.Default;

        #region Coloring

        protected void EnsureAppStyle()
        {
            if (AppStyle == null) ApplyStyle(AppStyleVariable.GetActiveStyle());
        }

        protected Color GetStateColor()
        {
            EnsureAppStyle();

            ColorType iColor;
            switch (CurrentState)
            {
                case DisplayStates.Success:
                    iColor = ColorSuccess;
                    break;
                case DisplayStates.Warning:
                    iColor = ColorWarning;
                    break;
                case DisplayStates.Critical:
                    iColor = ColorCritical;
                    break;
                // Default never gets here through SetTabState, which returns early for it; magenta
                // marks an unhandled state.
                default:
                    DBug.NOT_YET_IMPLEMENTED();
                    return Color.magenta;
            }
            
            var colorVariable = AppStyleVariable.SearchAssignment(AppStyle.ColorAssignments, iColor); 

            // Falls back to magenta when a color type is unassigned in the inspector or the style
            // has no assignment for it.
            if (iColor == null || colorVariable == null)
            {
                DBug.Log("The AppStyle needs to contain all types of this component!", DBug.PACKAGE_WARNING);
                return Color.magenta;
            }

            return colorVariable.Value;
        }

        #endregion

        #region Methods

        public void SetTabState(DisplayStates newState)
        {
            CurrentState = newState;

            // Display "Default"
            if (newState == DisplayStates.Default)
            {
                // Hiding the image rather than recoloring it is how Default shows.
                StatePanel.enabled = false;
                return;
            }

            // Display other state
            StatePanel.enabled = true;
            StatePanel.color = GetStateColor();
        }

        // IStylable function:

        public void ApplyStyle(AppStyleVariable style = null)
        {
            // Stored before the redraw so GetStateColor reads colors from the new style.
            AppStyle = style;

            SetTabState(CurrentState);
        }

        #endregion
    }
}
