/*
 * Each physics step, calls LateFixedUpdate on the InterpolatedTransform cached from the same
 * GameObject in Awake.
 */
using UnityEngine;

public class InterpolatedTransformUpdater : MonoBehaviour
{
    private InterpolatedTransform m_interpolatedTransform;

    void Awake()
    {
        m_interpolatedTransform = GetComponent<InterpolatedTransform>();
    }

    void FixedUpdate()
    {
        m_interpolatedTransform.LateFixedUpdate();
    }
}
