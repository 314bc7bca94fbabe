/*
 * Provides a global-namespace Debug with Unity-style logging, breaking and line-drawing signatures
 * whose bodies are empty, so calls that resolve here compile but do nothing.
 */
using System;
using UnityEngine;

public static class Debug {
public static void Break(){}
public static void Log(object message){}
public static void Log(object message, UnityEngine.Object context){}
public static void LogWarning(object message){}
public static void LogWarning(object message, UnityEngine.Object context){}
public static void LogError(object message){}
public static void LogError(object message, UnityEngine.Object context){}
/// <summary>
/// The default arguments let callers omit duration and depthTest, but every argument is ignored.
/// </summary>
public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0.0f, bool depthTest = true){}
}
