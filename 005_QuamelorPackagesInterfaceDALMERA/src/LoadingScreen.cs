/*
 * A loading screen that fills a progress bar and cycles background images while loading screens
 * are active. A coroutine shows the texture at BackgroundCounter, counts BackgroundSwitchDelayLeft
 * down each frame and then advances the counter. Custom backgrounds, when set, replace the
 * defaults and are shown in order, while defaults are picked by random index. StartLoading starts
 * the cycle when the screen count is 1, and StopLoading stops it when the count drops to zero or
 * below.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BaseDALMERALoadingScreen = Quamelor.BaseDALMERA.UI.BaseLoadingScreen;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class LoadingScreen : BaseDALMERALoadingScreen
    {
        #region Content & Connections

        public RawImage BackgroundImage;
        public AspectRatioFitter AspectRatioBackground;
        public GameObject DebugPanel;
        public RectTransform ProgressFill;

        protected bool DebugIsVisible;

        #endregion
        #region Background Images

        /// <summary> Use only when <see cref="CustomBackgrounds"/> is empty. </summary>
        public Texture2D[] DefaultBackgrounds = new Texture2D[] { };
        protected Texture[] CustomBackgrounds;

        protected int BackgroundCounter;
        protected Coroutine BackgroundCoroutine;
        /// <summary>
        /// Seconds each background stays before the next switch.
        /// </summary>
        protected float BackgroundSwitchInterval = 10; // default 10
        /// <summary>
        /// A restart within this many seconds of a switch keeps the current image.
        /// </summary>
        protected float MinBackgroundDisplayTime = 1;
        protected float BackgroundSwitchDelayLeft = 0;

        #endregion
        #region Methods  - Access & Asking

        public bool GetUsesCustomImages()
        {
            return CustomBackgrounds != null && CustomBackgrounds.Length != 0;
        }

        protected bool GetUseSameBackgroundAgain()
        {
            // True while less than MinBackgroundDisplayTime has passed since the last switch. With
            // 10 and 1, a delay left above 9 means the image has been shown for under one second.
            return BackgroundSwitchDelayLeft > (BackgroundSwitchInterval - MinBackgroundDisplayTime);
        }
        #endregion
        #region Methods  - Buttons & Interface Communication

        public void OnClickToggleDebug()
        {
            DebugIsVisible = !DebugIsVisible;
            DebugPanel.SetActive(DebugIsVisible);
        }
        #endregion
        #region Methods  - Misc

        protected override void ApplyProgress()
        {
            // Stretches the fill's right anchor to Progress, so 0.5 fills half the parent width.
            ProgressFill.anchorMax = new Vector2(Progress, 1);
        }

        /// <summary>
        /// Picks the next image first, then replaces any running cycle so that only one coroutine
        /// counts the delay down.
        /// </summary>
        protected void RestartBackgroundImage()
        {
            SelectNextBackground();
            StopBackgroundCoroutine();
            BackgroundCoroutine = StartCoroutine(RunBackground());
        }

        protected void SelectNextBackground()
        {
            if (GetUseSameBackgroundAgain())
            {
                return;
            }

            BackgroundSwitchDelayLeft = BackgroundSwitchInterval;
            if (GetUsesCustomImages())
            {
                BackgroundCounter++;
            }
            else
            {
                // Range(0, 100) on ints yields 0 to 99, and SelectTexture then wraps it by the
                // number of defaults.
                BackgroundCounter = UnityEngine.Random.Range(0, 100);
            }
        }

        protected IEnumerator RunBackground()
        {
            while (true)
            {
                Texture currentBackground;
                if (GetUsesCustomImages())
                {
                    currentBackground = SelectTexture(CustomBackgrounds, BackgroundCounter);
                }
                else
                {
                    currentBackground = SelectTexture(DefaultBackgrounds, BackgroundCounter);
                }
                ApplyBackground(currentBackground);

                // Counting down with Time.deltaTime makes the interval follow scaled game time.
                while (BackgroundSwitchDelayLeft > 0)
                {
                    yield return null;
                    BackgroundSwitchDelayLeft -= Time.deltaTime;
                }
                // The delay is now at or below zero, so the minimum display rule never blocks this
                // switch.
                SelectNextBackground();
                yield return null;
            }
        }

        protected void StopBackgroundCoroutine()
        {
            if (BackgroundCoroutine != null)
            {
                StopCoroutine(BackgroundCoroutine);
            }
        }

        protected Texture SelectTexture(Texture[] textures, int iterator)
        {
            // Wraps the counter; with 3 textures, counter 4 picks index 1.
            return textures[iterator % textures.Length];
        }

        protected void ApplyBackground(Texture texture)
        {
            BackgroundImage.texture = texture;
            // For example, 1920 by 1080 gives about 1.78, keeping the image unstretched.
            AspectRatioBackground.aspectRatio = (float)texture.width / (float)texture.height;
            BackgroundImage.gameObject.SetActive(true);
        }
        #endregion
        #region Methods  - Overriden

        /// <summary>
        /// Any null element makes the call return without changes, while a null array clears the
        /// custom backgrounds so that the defaults show again. The counter resets to 0, but the
        /// restart advances it unless the current image is under MinBackgroundDisplayTime old, so
        /// the first custom image shown is usually index 1 modulo the count.
        /// </summary>
        public void SetCustomBackgrounds(Texture[] textures = null)
        {
            for (int i = 0; textures != null && i < textures.Length; i++)
            {
                if (textures[i] == null)
                {
                    return;
                }
            }

            CustomBackgrounds = textures;
            BackgroundCounter = 0;
            RestartBackgroundImage();
        }

        public override void StartLoading(string title = "lädt", string screenName = "unknown")
        {
            base.StartLoading(title, screenName);
            SetProgress(1);
            // Only a screen count of exactly 1 starts the cycle, so further nested StartLoading
            // calls leave the running cycle alone.
            if (GetScreenCount() == 1)
            {
                RestartBackgroundImage();
            }
        }

        public override void StopLoading(string screenName = "unknown")
        {
            base.StopLoading(screenName);

            if (GetScreenCount() <= 0)
            {
                StopBackgroundCoroutine();
            }
        }
        #endregion
    }
}
