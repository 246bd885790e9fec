/*
 * Measures frames per second by counting Update calls over windows of at least one second, and
 * OnGUI draws the last result as green text near the right edge of the screen. The reading is
 * static, so every instance shares it.
 */
using UnityEngine;
using System;

namespace EldaTec
{
    public class FpsCounter : MonoBehaviour
    {
        static long mLastFps = 0;
        long mFrameCount;
        long mLastFrameTime;

        void Start()
        {
            // Starts disabled, so neither Update nor OnGUI runs until something sets enabled to
            // true.
            this.enabled = false;
        }

        void Update()
        {
            UpdateTick();
        }

        void OnGUI()
        {
            DrawFps();

        }

        void DrawFps()
        {
            GUIStyle ss = new GUIStyle();
            ss.normal.textColor = new Color(0, 1, 0);
            ss.fontSize = 24;
            GUI.Label(new Rect(Screen.width - 100, 200, 100, 48), "fps: " + mLastFps, ss);
        }

        void UpdateTick()
        {
            mFrameCount++;
            long now = TickToMilliSec(DateTime.Now.Ticks);
            // The first frame only sets the timing baseline.
            if (mLastFrameTime == 0)
            {
                mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
            }
            if (now - mLastFrameTime >= 1000)
            {
                // Example: 62 frames over 1030 ms gives 62 / 1.03 ≈ 60.2, which is truncated to
                // 60.
                mLastFps = (long)(mFrameCount * 1.0f / ((now - mLastFrameTime) / 1000.0f));
                mFrameCount = 0;
                mLastFrameTime = now;
            }
        }

        public static long TickToMilliSec(long tick)
        {
            // DateTime ticks are 100 ns each, so 10,000 ticks make one millisecond.
            return tick / 10000;
        }
    }
}
