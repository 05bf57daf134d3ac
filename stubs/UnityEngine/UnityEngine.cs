// Stand-in of the Unity engine (assembly UnityEngine), not the engine itself: only the members that
// the project's scripts call, each doing its work for real, so the scripts run as a plain .NET program.
// PlayerLoop.cs stands in for the player that drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		// Settable here, so a run can play the editor or another platform.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string streamingAssetsPath { get; set; } = Path.Combine (AppContext.BaseDirectory, "StreamingAssets");
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public static class Time
	{
		static Stopwatch m_watch = Stopwatch.StartNew ();
		public static float realtimeSinceStartup { get { return (float)m_watch.Elapsed.TotalSeconds; } }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// Kept in memory for the run of the program.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> m_dictPrefs = new Dictionary<string, string> ();

		public static string GetString (string key)
		{
			string value;
			return m_dictPrefs.TryGetValue (key, out value) ? value : "";
		}

		public static void SetString (string key, string value)
		{
			m_dictPrefs [key] = value;
		}
	}

	public class GameObject
	{
		internal static List<GameObject> m_listObjects = new List<GameObject> ();
		internal List<Component> m_listComponents = new List<Component> ();
		public string name = "New Game Object";

		public GameObject ()
		{
			m_listObjects.Add (this);
		}

		public static GameObject Find (string name)
		{
			return m_listObjects.Find (obj => obj.name == name);
		}

		public T AddComponent<T> () where T : Component
		{
			T component = (T)Activator.CreateInstance (typeof (T), true);
			component.gameObject = this;
			m_listComponents.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in m_listComponents) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name, private ones included, on every component that has it.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			bool isReceived = false;
			foreach (Component component in m_listComponents.ToArray ()) {
				MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) {
					isReceived = true;
					method.Invoke (component, BindingFlags.DoNotWrapExceptions, null, new object[] { value }, null);
				}
			}
			if (!isReceived) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		// There are no scene loads in this player, so every object already outlives them.
		public static void DontDestroyOnLoad (GameObject target)
		{
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine (IEnumerator routine)
		{
			PlayerLoop.StartCoroutine (routine);
		}
	}

	public class WaitForSeconds
	{
		internal float m_fSeconds;

		public WaitForSeconds (float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	public class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		// The label of the button pressed in this frame, or null.
		internal static string m_strPressed = null;

		public static bool Button (string text, params GUILayoutOption[] options)
		{
			return text == m_strPressed;
		}

		public static GUILayoutOption Width (float width)
		{
			return new GUILayoutOption ();
		}

		public static GUILayoutOption Height (float height)
		{
			return new GUILayoutOption ();
		}
	}

	public class WWWForm
	{
	}

	/// <summary>
	/// Loads an http(s) address, or a local file for any other address, off the calling thread.
	/// </summary>
	public class WWW : IDisposable
	{
		static HttpClient m_client = new HttpClient ();
		Task m_task;

		public WWW (string url)
		{
			m_task = Load (url, null);
		}

		public WWW (string url, WWWForm form)
		{
			m_task = Load (url, form);
		}

		public bool isDone { get { return m_task.IsCompleted; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString (bytes); } }

		async Task Load (string url, WWWForm form)
		{
			try {
				if (!url.StartsWith ("http://") && !url.StartsWith ("https://")) {
					bytes = File.ReadAllBytes (url.StartsWith ("file://") ? url.Substring (7) : url);
					return;
				}
				HttpResponseMessage response = form == null ? await m_client.GetAsync (url) : await m_client.PostAsync (url, new ByteArrayContent (new byte[0]));
				bytes = await response.Content.ReadAsByteArrayAsync ();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception ex) {
				error = ex.Message;
			}
		}

		public static string EscapeURL (string s)
		{
			return WebUtility.UrlEncode (s);
		}

		public void Dispose ()
		{
		}
	}
}
