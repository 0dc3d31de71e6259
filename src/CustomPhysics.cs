using UnityEngine;

/// <summary>
/// Defines physics properties for custom physics processing.
/// </summary>
public class PhysicsHistoryEntry : BaseHistoryEntry {
    /// <summary>
    /// Position of the object.
    /// </summary>
    public Vector3 position;

    /// <summary>
    /// Scale of the object.
    /// </summary>
    public Vector3 scale;

    /// <summary>
    /// Velocity of the object.
    /// </summary>
    public Vector3 velocity;

    /// <summary>
    /// Acceleration of the object.
    /// </summary>
    public Vector3 acceleration;
}

/// <summary>
/// Custom physics behavior for certain objects in the game.
/// All supported options are listed here, and are meant to be editable from the inspector by enabling/disabling fields by hand.
/// </summary>
public class CustomPhysics : RewindableMonoBehavior<PhysicsHistoryEntry> {
    /// <summary>
    /// If true, then this object rotates around Y axis to match its velocity vector's direction.
    /// </summary>
    public bool RotateByVelocity;

    /// <summary>
    /// Struct of options for curving this object.
    /// </summary>
    [System.Serializable]
    public struct CurveConfiguration {
        /// <summary>
        /// Should this object curve?
        /// </summary>
        public bool ShouldCurve;
        
        /// <summary>
        /// The starting angle of the object in the first frame of curving.
        /// Must be in radian.
        /// </summary>
        public float InitialAngle;
        
        /// <summary>
        /// Change this object's angle by this amount every frame while curving.
        /// Must be in radian.
        /// </summary>
        public float DeltaAngle;
        
        /// <summary>
        /// For how many frames does this object curve?
        /// </summary>
        public int CurveDuration;
        
        /// <summary>
        /// If the object is curving, it is forced to move at this speed while curving.
        /// </summary>
        public float Speed;
    }

    /// <summary>
    /// Curving configuration for this object.
    /// If enabled, then this object adjusts its velocity vector to follow the curve.
    /// </summary>
    public CurveConfiguration Curve;

    /// <summary>
    /// The current velocity of this object.
    /// </summary>
    public Vector3 Velocity;



    /// <summary>
    /// The current acceleration of this object.
    /// </summary>
    [HideInInspector]
    public Vector3 Acceleration;

    /// <summary>
    /// The current scale velocity of this object.
    /// </summary>
    [HideInInspector]
    public Vector3 ScaleVelocity;


    /// <summary>
    /// Initial velocity of this object.
    /// </summary>
    public Vector3 InitialVelocity = Vector3.zero;

    /// <summary>
    /// Initial acceleration of this object.
    /// </summary>
    public Vector3 InitialAcceleration = Vector3.zero;

    /// <summary>
    /// Initial scale of this object.
    /// </summary>
    public Vector3 InitialScale = new Vector3(1, 1, 1);

    /// <summary>
    /// Initial scale change of this object.
    /// Scale changes by this amount every frame.
    /// </summary>
    [Tooltip("Scale changes by this amount every frame")]
    public Vector3 InitialScaleVelocity = Vector3.zero;

    private ScriptHub hub;



    /// <summary>
    /// Saves the current physics state for rewind.
    /// </summary>
    protected override void WriteStateToEntry(PhysicsHistoryEntry entry) {
        entry.position = transform.position;
        entry.scale = transform.localScale;
        entry.velocity = Velocity;
        entry.acceleration = Acceleration;
    }

    /// <summary>
    /// Restores the game state from the rewind entry.
    /// </summary>
    protected override void RestoreStateFromEntry(PhysicsHistoryEntry entry) {
        transform.position = entry.position;
        transform.localScale = entry.scale;
        Velocity = entry.velocity;
        Acceleration = entry.acceleration;
    }



    void Start() {
        hub = GetComponent<ScriptHub>();
    }


    /// <summary>
    /// Sets the custom physics field values to their initial values.
    /// </summary>
    public void Reset() {
        Velocity = InitialVelocity;
        Acceleration = InitialAcceleration;
        transform.localScale = InitialScale;
        ScaleVelocity = InitialScaleVelocity;
        Curve.ShouldCurve = false;
    }
    


    /// <summary>
    /// This runs both while playing and while rewinding, because the curve and rotation are derived
    /// from the frame number rather than from stored state.
    /// </summary>
    protected override void TwoWayUpdate() {
        if (Curve.ShouldCurve) {
            // The curve is driven by the hub's frame count, so it runs on frames 1 to
            // CurveDuration and sets the velocity outright, overriding acceleration.
            if (hub.FrameNumber > 0 && hub.FrameNumber <= Curve.CurveDuration) {
                // Example: InitialAngle 0, DeltaAngle 0.1 rad, frame 5 gives an angle of 0.5 rad.
                float newAngle = Curve.InitialAngle + hub.FrameNumber * Curve.DeltaAngle;
                // Curving moves only in the XZ plane at a fixed speed.
                Velocity = new Vector3(Mathf.Cos(newAngle), 0, Mathf.Sin(newAngle)) * Curve.Speed;
            }
        }

        if (RotateByVelocity) {
            float angle = Mathf.Atan2(Velocity.z, Velocity.x);
            // This converts the math angle from +X to a yaw measured from +Z, clockwise, as
            // Unity's Y rotation uses; velocity along +X gives 90 degrees.
            angle = -angle + Mathf.PI / 2;
            // The NaN check keeps the rotation from being set to an invalid value.
            if (!float.IsNaN(angle)) {
                transform.rotation = Quaternion.Euler(0, Mathf.Rad2Deg * angle, 0);
            }
        }
    }

    /// <summary>
    /// Integration runs only forward; when rewinding, position, scale, velocity and acceleration
    /// come from the history entries.
    /// </summary>
    protected override void ForwardOnlyUpdate() {
        // Velocity and scale change per frame, not per second, so the motion depends on the frame
        // rate.
        Velocity += Acceleration;
        transform.position += Velocity;
        transform.localScale += ScaleVelocity;
    }
}
