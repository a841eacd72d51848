using UnityEngine;


/// <summary>
/// Singleton holder for achievements; both Unity callbacks are empty, so it does nothing per frame.
/// </summary>
public class AchievementManager : Singleton<AchievementManager> {
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
}
