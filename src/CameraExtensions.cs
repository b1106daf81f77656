using UnityEngine;

public static class CameraExtensions
{
    /// <summary>
    /// Find the point in camera1 from the point in camera2 in the same world space
    /// </summary>
    /// <param name="cameraTo">Camera1.</param>
    /// <param name="cameraFrom">Camera2.</param>
    /// <param name="posInCam1">Position in camera2</param>
    public static Vector3 Camera1ToCamera2Point(this Camera cameraTo, Camera cameraFrom, Vector3 posInCam1)
    {
     // Takes a screen point of cameraFrom back to world space, then projects that world point into
     // cameraTo, so z must carry cameraFrom's depth.
     return cameraTo.WorldToScreenPoint(cameraFrom.ScreenToWorldPoint(posInCam1));
    }
    
    /// <summary>
    /// Find the point in camera2 from the point/position in camera1 (world space)
    /// </summary>
    /// <param name="cameraTo">Camera2.</param>
    /// <param name="cameraFrom">Camera1.</param>
    /// <param name="posInWorldCam1">Position in camera1</param>
    public static Vector3 WorldThroughCameras(this Camera cameraTo, Camera cameraFrom, Vector3 posInWorldCam1)
    {
        // The world point becomes a screen point of cameraFrom, and cameraTo then unprojects it;
        // its z is cameraFrom's depth, not cameraTo's.
        Vector3 eval = cameraFrom.WorldToScreenPoint(posInWorldCam1);
        
        return cameraTo.ScreenToWorldPoint(eval);
    }
}
