/// <summary>
/// Keys for email, password and nickname validation failures; each constant's value is the same
/// text as its name.
/// </summary>
public static class LocalizationStrings {
  public const string NullEmail = "NullEmail";
  public const string NullPassword = "NullPassword";
  public const string EmailSyntaxError = "EmailSyntaxError";
  public const string ShortPassword = "ShortPassword";

  public const string NullNickname = "NullNickname";
  public const string ShortNickname = "ShortNickname";
  public const string LongNickname = "LongNickname";
}
