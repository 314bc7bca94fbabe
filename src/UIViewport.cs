/*
 * Each LateUpdate projects two world-space markers through a source camera and fits this camera's
 * viewport rect between them. It also scales the orthographic size by the rect's height fraction.
 * Start caches the attached camera and falls back to the main camera when no source camera is set.
 * Nothing changes while either marker is unassigned.
 */
using UnityEngine;

///--------------------------------------------------------------------
/// 标题：向量视口
/// 说明：根据两个边界点设置摄像机的视口和正交尺寸。
/// 时间：2014-7-18
///--------------------------------------------------------------------
///
/// 向量视口
///
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    ///
    /// 源摄像机
    ///
    public Camera sourceCamera = null;

    ///
    /// 左上角
    ///
    public Transform topLeft = null;

    ///
    /// 右下角
    ///
    public Transform bottomRight = null;

    ///
    /// 全尺寸
    ///
    public float fullSize = 1f;

    ///
    /// 摄像机
    ///
    private Camera mCam;

    ///
    /// 启动
    ///
    void Start()
    {
        /// 记录摄像机
        mCam = camera;

        /// 设置源摄像机
        if (sourceCamera == null)
        {
            sourceCamera = Camera.main;
        }
    }

    ///
    /// 更新
    ///
    void LateUpdate()
    {
        /// 检查边界
        if (topLeft != null && bottomRight != null)
        {
            /// 设置视口区间
            Vector3 temp_lt = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 temp_rd = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Dividing by the screen size gives 0..1 viewport units, and y comes from bottomRight
            // because screen y grows upward. Example: on a 1000x800 screen, markers at (100,600)
            // and (500,200) give x 0.1, y 0.25, w 0.4 and h 0.5. With fullSize 1, the size becomes
            // 0.5.
            Rect temp_rect = new Rect(
                temp_lt.x / Screen.width,
                temp_rd.y / Screen.height,
                (temp_rd.x - temp_lt.x) / Screen.width,
                (temp_lt.y - temp_rd.y) / Screen.height);

            /// 设置正交尺寸
            float temp_size = fullSize * temp_rect.height;

            /// 设置矩形
            if (temp_rect != mCam.rect)
            {
                mCam.rect = temp_rect;
            }

            /// 设置正交尺寸
            if (mCam.orthographicSize != temp_size)
            {
                mCam.orthographicSize = temp_size;
            }
        }
    }
}
