using System;

public static class EnumExtensions
{
    /// <summary>
    /// Parses the supplied integer value to its respective Enum representation.
    /// </summary>
    public static T ParseEnum<T>(this Enum self, int input, bool throwException = true) where T : struct
    {
        return Parse<T>(input, default(T), throwException);
    }

    /// <summary>
    /// Parses the supplied integer value to its respective Enum representation.
    /// </summary>
    public static T ParseEnum<T>(this Enum self, int input, T defaultValue, bool throwException = false) where T : struct
    {
        return Parse<T>(input, defaultValue, throwException);
    }

    /// <summary>
    /// Parses the supplied integer value to its respective Enum representation.
    /// </summary>
    public static T ToEnum<T>(this int input, bool throwException = true) where T : struct
    {
        return Parse<T>(input, default(T), throwException);
    }

    /// <summary>
    /// Parses the supplied integer value to its respective Enum representation.
    /// </summary>
    public static T ToEnum<T>(this int input, T defaultValue, bool throwException = false) where T : struct
    {
        return Parse<T>(input, defaultValue, throwException);
    }

    /// <summary>
    /// Only values Enum.IsDefined accepts are cast. For a flags enum, a combination such as 1|2 = 3
    /// is not itself defined, so it gets the fallback or throws.
    /// </summary>
    private static T Parse<T>(int input, T defaultValue, bool throwException = false)
    {
        var result = defaultValue;

        // A non-enum T always throws, even when throwException is false.
        if (!typeof(T).IsEnum)
        {
            throw new InvalidOperationException("Invalid Enum Type. " + typeof(T) + "  must be an Enum");
        }
        else if (Enum.IsDefined(typeof(T), input))
        {
            result = (T)Enum.ToObject(typeof(T), input);
        }
        else if (throwException)
        {
            throw new InvalidOperationException("Invalid Cast");
        }

        return result;
    }
}
