// Replacement for the in-game log viewer plug-in: keeps the last 500 log lines and prints them when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public bool show;
	readonly List<string> lines = new List<string>();

	void OnEnable() { Application.logMessageReceived += CaptureLog; }
	void OnDisable() { Application.logMessageReceived -= CaptureLog; }

	void CaptureLog(string condition, string stackTrace, LogType type)
	{
		lines.Add(type + ": " + condition);
		if (lines.Count > 500) lines.RemoveAt(0);
	}

	public void OnGUIDraw()
	{
		if (!show) return;
		foreach (string line in lines) Console.WriteLine(line);
	}
}
