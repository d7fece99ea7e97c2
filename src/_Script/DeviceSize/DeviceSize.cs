/*
 * Stores the screen's pixel size and a matching world point in static fields on Awake, for other
 * scripts to read.
 */
using UnityEngine;

namespace _Script.DeviceSize
{
    public class DeviceSize : MonoBehaviour
    {
        [Header("Pixel in X ")]public static int SizeinX;
        [Header("Pixel in Y ")]public static int SizeinY;

        [Header("Left cornet point ")] public static Vector3 LeftCornerPoint;

        private void Awake()
        {
            SizeinX = Screen.width;
            SizeinY = Screen.height;
            // Screen coordinates start at the bottom-left, so (width, height) is the top-right
            // screen corner. Camera.main must exist when Awake runs.
            LeftCornerPoint = Camera.main.ScreenToWorldPoint(new Vector3(DeviceSize.SizeinX, DeviceSize.SizeinY, 0));
        }
    }
}
