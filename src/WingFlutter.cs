/*
 * Swings the transform back and forth about the Z or Y axis, between rotationLimits.x and
 * rotationLimits.y.
 */
using UnityEngine;

public class WingFlutter : MonoBehaviour {

    public enum FlutterAxis {Z, Y}
    public FlutterAxis axis;
    public float rotationSpeed;
    public Vector2 rotationLimits;
    private float angle;

	void Update () {
        switch(axis) {
            // The angle is applied before it advances, so the rotation shown lags one frame behind
            // the updated value.
            case FlutterAxis.Z: transform.rotation = Quaternion.Euler(0, 0, angle); break;
            case FlutterAxis.Y: transform.rotation = Quaternion.Euler(0, angle, 0); break;
        }


        angle += rotationSpeed * Time.deltaTime;
        if(angle > rotationLimits.y) {
            angle = rotationLimits.y;
            // Dividing by -1 flips the direction. For example, with a speed of 90 and a limit of
            // 30, an angle of 32 is clamped to 30 and the speed becomes -90.
            rotationSpeed /= -1;
        } else if (angle < rotationLimits.x) {
            angle = rotationLimits.x;
            rotationSpeed /= -1;
        }
	}
}
