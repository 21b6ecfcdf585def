/*
 * Applies explosion-style pushes to 2D bodies based on their distance from a point.
 */
using UnityEngine;

public static class RigidbodyExtensions
{
    public static float AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        var dir = (body.transform.position - explosionPosition);
        // Wearoff falls linearly from 1 at the centre to 0 at the radius: distance 2 in radius 4
        // gives 0.5.
        var wearoff = 1 - (dir.magnitude / explosionRadius);
        body.velocity = dir * explosionForce * wearoff;
        return wearoff;
    }

    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
    {
        var dir = (body.transform.position - explosionPosition);
        var wearoff = 1 - (dir.magnitude / explosionRadius);

        var baseForce = dir.normalized * (wearoff <= 0 ? 0 : explosionForce) * wearoff;
        body.AddForce(baseForce);

        // Uplift ignores the body's distance; modifier 1 and radius 4 give 0.75 of the force
        // upward.
        float upliftWearoff = 1 - upliftModifier / explosionRadius;
        Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
        body.AddForce(upliftForce);
    }
}
