using UnityEngine;

/// <summary>
/// Smooths an object moved in physics steps: LateFixedUpdate (called by
/// InterpolatedTransformUpdater) records the transform at each step, and Update shows it between
/// the last two recorded steps.
/// </summary>
public class InterpolatedTransform : MonoBehaviour
{
    private Vector3 _previousPosition;
    private Quaternion _previousRotation;
    private Vector3 _latestPosition;
    private Quaternion _latestRotation;

    void OnEnable()
    {
        _previousPosition = _latestPosition = transform.position;
        _previousRotation = _latestRotation = transform.rotation;
    }

    /// <summary>
    /// Puts the object back at its last recorded step, so physics code starts from there and not
    /// from the interpolated view.
    /// </summary>
    void FixedUpdate()
    {
        transform.position = _latestPosition;
        transform.rotation = _latestRotation;
    }

    public void LateFixedUpdate()
    {
        _previousPosition = _latestPosition;
        _previousRotation = _latestRotation;
        _latestPosition = transform.position;
        _latestRotation = transform.rotation;
    }

    void Update()
    {
        // Share of the current physics step that has passed; Lerp clamps it to 1.
        float t = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
        transform.position = Vector3.Lerp(_previousPosition, _latestPosition, t);
        transform.rotation = Quaternion.Lerp(_previousRotation, _latestRotation, t);
    }
}
