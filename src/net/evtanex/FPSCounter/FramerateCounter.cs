// Stand-in of the Auto Quality Chooser asset's FramerateCounter: counts the frames of each second
// on the frame clock.
using net.evtanex.Singleton;
using UnityEngine;

namespace net.evtanex.FPSCounter
{
    public class FramerateCounter : SingletonBase
    {
        /// <summary>
        /// Frames per second over the last full second; 0 until one has passed.
        /// </summary>
        public float currentFrameRate;

        private int frames;
        private float elapsed;

        public override void Elect()
        {
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
            frames++;
            elapsed += Time.deltaTime;
            if (elapsed >= 1f)
            {
                currentFrameRate = frames / elapsed;
                frames = 0;
                elapsed = 0f;
            }
        }
    }
}
