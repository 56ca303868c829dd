// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

// The Java side is played by whoever hosts the app: it sets Answers and reads Calls.
public class AndroidJavaObject : IDisposable
{
    private readonly string m_className;

    public AndroidJavaObject(string className, params object[] args) => m_className = className;

    // Stand-in only: method (or static field) name -> answer text.
    public static Dictionary<string, string> Answers { get; } = new();
    // Stand-in only: every Call, in order, as "Method(arg1, arg2)".
    public static List<string> Calls { get; } = new();
    // Stand-in only: raised with the same text after each call is recorded.
    public static event Action<string> Called;

    public void Call(string methodName, params object[] args) => Record(methodName, args);
    public T Call<T>(string methodName, params object[] args) => Answer<T>(Record(methodName, args), "java.lang.NoSuchMethodError: ");

    // Not recorded in Calls. An AndroidJavaObject stands for the field's object, such as currentActivity.
    public T GetStatic<T>(string fieldName)
    {
        if (typeof(T) == typeof(AndroidJavaObject))
            return (T)(object)new AndroidJavaObject(fieldName);
        return Answer<T>(fieldName, "java.lang.NoSuchFieldError: ");
    }

    public void Dispose()
    {
    }

    public override string ToString() => m_className;

    // Returns the method name, for the answer to be looked up.
    private static string Record(string methodName, object[] args)
    {
        // A lone null argument arrives as a null array.
        string text = methodName + "(" + string.Join(", ", (args ?? new object[] { null }).Select(arg => arg == null ? "null"
            : arg is bool b ? (b ? "true" : "false")
            : arg is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture)
            : arg.ToString())) + ")";
        Calls.Add(text);
        Called?.Invoke(text);
        return methodName;
    }

    private static T Answer<T>(string name, string missing)
    {
        if (!Answers.TryGetValue(name, out string text))
            throw new AndroidJavaException(missing + name);
        if (typeof(T) == typeof(AndroidJavaObject))
            return (T)(object)new AndroidJavaObject(text);
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className)
    {
    }
}

public class AndroidJavaException : Exception
{
    public AndroidJavaException(string message) : base(message)
    {
    }
}
