/*
 * Initializes the logger on the folder passed as the first argument, logs each level with strings
 * and other values, then writes once with console echo off.
 */
using System;
using Titan;

// Usage: dotnet run --project example -- <folder>
Logger.Initialize(args[0]);
Logger.Log("Game started");
Logger.Log(42);
Logger.LogWarning("Low health");
Logger.LogWarning(0.5f);
Logger.LogError("Save failed");
Logger.LogError(404);
Logger.LogException("Unexpected state");
Logger.LogException(new InvalidOperationException("Level not loaded"));

Logger.LogToUnityConsole = false;
Logger.Log("Written to the file only");
