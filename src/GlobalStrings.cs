/// <summary>
/// Shared constants: stored true/false text, keys for four setting toggles, a scene-change wait of
/// 3 and a controller update step of 0.03.
/// </summary>
public static class GlobalStrings {
  public const string PlayerPrefsTrue = "True";
  public const string PlayerPrefsFalse = "False";
  public const string PlayerPrefsMusic = "Music";
  public const string PlayerPrefsSound = "Sound";
  public const string PlayerPrefsNotification = "Notification";
  public const string PlayerPrefsVibration = "Vibration";

  public const float ChangeSceneWaitTime = 3;

  public const float timePerUpdateController = 0.03f;
}
