/*
 * Moves an Image's fillAmount to a target value, either at once or by a linear tween over
 * ANIM_TIME seconds driven by Update. In both cases a callback runs once at the end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FSUILib
{
    /// <summary>
    /// 填充式进度条，可带动画从 fromProgress 涨到目标进度
    /// </summary>
    public class GUIProgress : MonoBehaviour
    {
        private const float ANIM_TIME = 0.3f;

        public Image Fill_img;

        private float m_From;
        private float m_To;
        private float m_Timer;
        private Action m_CallBack;

        public void SliderShow(float progress, bool animate, Action callback, float fromProgress)
        {
            m_From = fromProgress;
            m_To = progress;
            m_CallBack = callback;
            // Setting the timer to ANIM_TIME marks the tween as already finished, so Update does
            // nothing.
            m_Timer = animate ? 0 : ANIM_TIME;
            Fill_img.fillAmount = animate ? fromProgress : progress;
            if (!animate)
            {
                Finish();
            }
        }

        private void Update()
        {
            if (m_Timer >= ANIM_TIME)
            {
                return;
            }
            m_Timer += Time.deltaTime;
            // Example: going from 0.2 to 0.8, the fill is 0.5 at 0.15 s. Mathf.Lerp clamps t, so
            // the last frame lands exactly on m_To.
            Fill_img.fillAmount = Mathf.Lerp(m_From, m_To, m_Timer / ANIM_TIME);
            if (m_Timer >= ANIM_TIME)
            {
                Finish();
            }
        }

        private void Finish()
        {
            // The callback is cleared before it is invoked, so it runs at most once, and a
            // callback that calls SliderShow again keeps the new callback it sets.
            Action callback = m_CallBack;
            m_CallBack = null;
            callback?.Invoke();
        }
    }
}
