/*
 * A MonoBehaviour base whose public calls run a fixed sequence of protected virtual hooks that
 * subclasses override. SetUp runs the Awake guard, OnClear, OnBuild and then OnSetUp.
 * RefreshAllowLoading defers to OnRefreshStateRequirements. The two coroutines compare
 * StatesAllowLoading with IsLoaded and act only when the two differ. Loading clears, gathers and
 * starts OnApplyData, while unloading optionally saves and then clears. Nothing in this class sets
 * StatesAllowLoading, so the load and unload paths only run once a subclass sets it.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using System.Collections;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class BaseComponent : MonoBehaviour
    {
        protected bool IsAwoken = false;
        protected bool StatesAllowLoading = false;
        protected bool IsLoaded = false;
        protected virtual ProjectStates[] PossibleRequirements { get; set; }

        /// <summary>
        /// Unity calls Awake, and SetUp calls it again, so the flag makes every call after the
        /// first do nothing.
        /// </summary>
        protected void Awake()
        {
            if (!IsAwoken)
            {
                IsAwoken = true;
            }
        }

        public void SetUp(BaseController controller)
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.BaseComponent.SetUp", VerbosityLevel.SuperVerboseLog, false);
            // Awake runs here so the flag is set even when SetUp runs before Unity has awoken the
            // component.
            Awake();
            Clear();
            OnBuild(controller);
            OnSetUp(controller);
        }
        public void Remove()
        {
            OnRemove();
            // Destroy(this) removes only this component; the GameObject it sits on stays in the
            // scene.
            Destroy(this);
        }
        private void Refresh()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.BaseComponent::Refresh", VerbosityLevel.SuperVerboseLog, false);
            Clear();
            GatherData();
            // OnApplyData runs as a coroutine on this component, so its work can finish after
            // Refresh returns.
            StartCoroutine(OnApplyData());
        }
        private void Clear()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.BaseComponent::Clear", VerbosityLevel.SuperVerboseLog, false);
            OnClear();
        }
        protected void GatherData()
        {
            OnGatherData();
        }

        public void RefreshAllowLoading()
        {
            OnRefreshStateRequirements();
        }
        public IEnumerator ApplyStatesLoad()
        {
            // The condition equals StatesAllowLoading && !IsLoaded. With allowed=true and
            // loaded=false the component loads; a second call with both true does nothing.
            if (StatesAllowLoading != IsLoaded && StatesAllowLoading)
            {
                Refresh();
                // IsLoaded becomes true as soon as the OnApplyData coroutine has started, not when
                // it finishes.
                IsLoaded = true;
            }

            yield break;
        }
        public IEnumerator ApplyStatesUnload(bool saveToData = true)
        {
            // The condition equals !StatesAllowLoading && IsLoaded, so a component is only
            // unloaded once it has been loaded.
            if (StatesAllowLoading != IsLoaded && !StatesAllowLoading)
            {
                DBug.Log("", "Quamelor.ArchDALMERA.Project.BaseComponent::ApplyStatesUnload", VerbosityLevel.SuperVerboseLog, false);
                // Data is saved before Clear so the OnSaveData hook still sees the loaded content.
                if (saveToData) { SaveData(); }
                Clear();
                IsLoaded = false;
            }

            yield break;
        }

        public void SaveData()
        {
            OnSaveData();
        }

        protected virtual void OnRefreshStateRequirements() { }
        protected virtual void OnSetUp(BaseController controller) { }
        protected virtual void OnBuild(BaseController controller) { }
        protected virtual void OnRemove() { }
        protected virtual void OnClear() { }
        protected virtual void OnGatherData() { }
        public virtual IEnumerator OnApplyData() { yield break; }
        protected virtual void OnSaveData() { }
    }
}
