/*
 * Small helpers for floats, sorting and coordinates: a tolerance test for zero, an in-place
 * quicksort over a list range, and conversions between UI, world and screen positions.
 */
using System.Collections.Generic;
using UnityEngine;
using BELVEVEXBase;

namespace BELVEVEXBase
{
    public static class FloatExtension
    {
        /// <summary>
        /// 浮点数是否为 0
        /// </summary>
        public static bool IsZero(this float value)
        {
            // The tolerance is 1e-5, so 0.000009 counts as zero and 0.00002 does not.
            return Mathf.Abs(value) < 1e-5f;
        }
    }
}

/// <summary>
/// 通用工具
/// </summary>
public static class Utils
{
    public static bool IsZero(float value)
    {
        return value.IsZero();
    }

    /// <summary>
    /// 升序快速排序
    /// </summary>
    public static void QuickSort(List<int> list, int low, int high)
    {
        // Both bounds are inclusive, so a whole list is sorted with QuickSort(list, 0, list.Count
        // - 1).
        if (high <= low) return;
        // Takes the first element as pivot and fills the vacated slot alternately from the right
        // and the left. For example, [3,1,4,2] moves 2 left, then 4 right, and ends as [2,1,3,4]
        // with the pivot at index 2.
        int key = list[low];
        int i = low;
        int j = high;
        while (i < j)
        {
            while (i < j && list[j] >= key) j--;
            list[i] = list[j];
            while (i < j && list[i] <= key) i++;
            list[j] = list[i];
        }
        list[i] = key;
        QuickSort(list, low, i - 1);
        QuickSort(list, i + 1, high);
    }

    /// <summary>
    /// 全屏界面根节点下的坐标 -> 安卓屏幕像素坐标（左上角为原点）
    /// </summary>
    public static Vector2 GetAndroidScreenPos(Vector2 rectPos)
    {
        // Moves the origin from the screen centre to the top-left corner and flips y; on a
        // 1080x1920 screen, (100, 200) becomes (640, 760).
        return new Vector2(rectPos.x + Screen.width / 2f, Screen.height / 2f - rectPos.y);
    }

    /// <summary>
    /// 界面节点在 root 下的坐标
    /// </summary>
    public static Vector2 Get2DRectPos(RectTransform root, RectTransform target)
    {
        // The Vector3 difference is narrowed to a Vector2, which drops z.
        return target.position - root.position;
    }

    /// <summary>
    /// 棋盘世界坐标在 root 下的坐标（界面坐标即屏幕像素）
    /// </summary>
    public static Vector2 Get2DRectPos(RectTransform root, Vector3 worldPos)
    {
        return CameraManager.Instance.Camera2D.WorldToScreenPoint(worldPos) - root.position;
    }
}
