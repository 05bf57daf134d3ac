// Stand-in of Unity's player loop, not Unity's own: each frame delivers the messages queued by
// UnitySendMessage, steps the coroutines and calls OnGUI. As in Unity, an exception thrown there is
// logged and the player goes on.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		class Routine
		{
			public IEnumerator m_enumerator;
			public float m_fWakeTime;
		}

		static ConcurrentQueue<string[]> m_queueMessages = new ConcurrentQueue<string[]> ();
		static List<Routine> m_listRoutines = new List<Routine> ();
		static float m_fLastFrame = 0;

		/// <summary>
		/// Delivered on the next frame to the components of the GameObject of that name.
		/// </summary>
		public static void SendMessage (string strObject, string strMethod, string strText)
		{
			m_queueMessages.Enqueue (new string[] { strObject, strMethod, strText });
		}

		internal static void StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine ();
			r.m_enumerator = routine;
			m_listRoutines.Add (r);
			Step (r);
		}

		static void Step (Routine r)
		{
			bool isRunning = false;
			Guard (() => isRunning = r.m_enumerator.MoveNext ());
			if (!isRunning) {
				m_listRoutines.Remove (r);
				return;
			}
			WaitForSeconds wait = r.m_enumerator.Current as WaitForSeconds;
			r.m_fWakeTime = wait == null ? 0 : Time.realtimeSinceStartup + wait.m_fSeconds;
		}

		static void Guard (Action action)
		{
			try {
				action ();
			} catch (Exception ex) {
				Debug.LogError (ex.ToString ());
			}
		}

		public static void Frame ()
		{
			float fNow = Time.realtimeSinceStartup;
			Time.deltaTime = fNow - m_fLastFrame;
			m_fLastFrame = fNow;

			for (int n = m_queueMessages.Count; n > 0; n--) {
				string[] message;
				m_queueMessages.TryDequeue (out message);
				GameObject obj = GameObject.Find (message [0]);
				if (obj == null) {
					Debug.LogError ("UnitySendMessage: no GameObject named " + message [0]);
				} else {
					Guard (() => obj.SendMessage (message [1], message [2]));
				}
			}

			foreach (Routine r in m_listRoutines.ToArray ()) {
				if (Time.realtimeSinceStartup >= r.m_fWakeTime) {
					Step (r);
				}
			}

			foreach (GameObject obj in GameObject.m_listObjects.ToArray ()) {
				foreach (Component component in obj.m_listComponents.ToArray ()) {
					MethodInfo onGUI = component.GetType ().GetMethod ("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (component is MonoBehaviour && onGUI != null) {
						Guard (() => onGUI.Invoke (component, BindingFlags.DoNotWrapExceptions, null, null, null));
					}
				}
			}
		}

		/// <summary>
		/// Runs one frame in which the button with this label is clicked.
		/// </summary>
		public static void Press (string strLabel)
		{
			GUILayout.m_strPressed = strLabel;
			Frame ();
			GUILayout.m_strPressed = null;
		}

		/// <summary>
		/// Runs frames until no message is queued and no coroutine is left.
		/// </summary>
		public static void RunUntilSettled ()
		{
			do {
				Thread.Sleep (10);
				Frame ();
			} while (!m_queueMessages.IsEmpty || m_listRoutines.Count > 0);
		}

		/// <summary>
		/// Presses the button that each line names, then lets the work it started settle.
		/// </summary>
		public static void Run (TextReader input)
		{
			string strLine;
			while ((strLine = input.ReadLine ()) != null) {
				Press (strLine.Trim ());
				RunUntilSettled ();
			}
		}
	}
}
