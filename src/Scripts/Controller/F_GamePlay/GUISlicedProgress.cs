/*
 * Sets a sliced fill rect's width to a clamped fraction of MaxWidth and keeps its height.
 */
using UnityEngine;

namespace FSUILib
{
    /// <summary>
    /// 九宫格拉伸的进度条：按进度改变填充图的宽度
    /// </summary>
    public class GUISlicedProgress : MonoBehaviour
    {
        public RectTransform Fill_rect;
        public float MaxWidth = 200f;

        public void ShowProgress(float progress)
        {
            // Example: progress 1.4 clamps to 1, giving a width of 200 with the default MaxWidth.
            Fill_rect.sizeDelta = new Vector2(MaxWidth * Mathf.Clamp01(progress), Fill_rect.sizeDelta.y);
        }
    }
}
