using UnityEngine;

/// <summary>
/// Removes its own GameObject once countdown reaches zero; the flag stops Destroy being queued
/// again on later frames before removal.
/// </summary>
public class Destroyer : MonoBehaviour {
    private bool hasExploded;
    public float countdown = 1f; // Delay before destruction if you want to have time for animations

    void Update() {
        countdown -= Time.deltaTime;
        if (countdown <= 0f && !hasExploded) {
            DestroySelf();
            hasExploded = true;
        }
    }

    private void DestroySelf() {
        Destroy(gameObject);
    }
}
