/*
 * The start: loads scene sn1 with the server's setup and reads typed lines from standard input,
 * one event each (see Commands). At the end of input it quits as closing the app does, and
 * PlayerPrefs are kept in the file that PLAYERPREFS_FILE names.
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Server.Setup();
		Scene.Register();
		Engine.LoadScene("sn1");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { if (!Commands.Execute(line)) break; }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		Engine.Quit();
	}
}
