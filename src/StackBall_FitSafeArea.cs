/*
 * Makes its RectTransform fit the device safe area. It reads the screen insets from the SDK once,
 * in Start, and pulls the UI rectangle's edges inward by those amounts.
 */
using UnityEngine;

public class StackBall_FitSafeArea : MonoBehaviour
{
    #region 通过获取设备刘海屏的尺寸自适应
    RectTransform _selfRect;
    private struct SafeArea
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    // Start is called before the first frame update
    void Start()
    {
        _selfRect = GetComponent<RectTransform>();
        lygame.Rect safeRect = lygame.LyGames.getSafeInsets();
        // Taking the inset from offsetMax and adding to offsetMin moves every edge inward.
        _selfRect.offsetMax -= new Vector2(safeRect.right, safeRect.top);
        _selfRect.offsetMin += new Vector2(safeRect.left, safeRect.bottom);
    }
    #endregion
}
