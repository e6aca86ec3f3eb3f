// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): the host's side (frame loop, scenes, prefabs, keys) and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Host
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;

		public static string AssetsRoot = Path.Combine(AppContext.BaseDirectory, "Assets");

		/// <summary>Raised once a frame after coroutines, before LateUpdate (tweens tick here).</summary>
		public static event Action OnFrame;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Loads a scene now: destroys the roots not kept by DontDestroyOnLoad, then builds it.</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			foreach (var go in Life.scene.ToArray()) if (go && go.transform.parent is null && !go.keep) Life.DestroyNow(go);
			build();
		}

		/// <summary>The prefab asset at &lt;AssetsRoot&gt;/&lt;path&gt;.json (cached; outside any scene).</summary>
		public static GameObject LoadPrefab(string path) => PrefabLoader.Load(path);

		/// <summary>Advances one frame of 1/60 s.</summary>
		public static void Step()
		{
			Time.Advance();
			Life.Starts();
			Life.Frame("Update");
			Life.RunCoroutines();
			if (OnFrame != null)
				foreach (Action a in OnFrame.GetInvocationList())
					try { a(); } catch (Exception e) { Messages.Report(e); }
			Life.Frame("LateUpdate");
			Physics.Step();
			Life.RunDestroys();
			if (pendingScene != null) LoadScene(pendingScene);
			Input.last.Clear();
			Input.last.UnionWith(Input.keys);
		}

		/// <summary>Steps frames for the given seconds.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.fixedDeltaTime); n > 0; n--) Step();
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.keys.Add(key); else Input.keys.Remove(key);
		}

		/// <summary>Destroys every object (DontDestroyOnLoad too), resets time and keys; scene registrations stay.</summary>
		public static void Reset()
		{
			Life.Clear();
			Time.Reset();
			Input.keys.Clear();
			Input.last.Clear();
			pendingScene = null;
			PrefabLoader.Forget();
			Resources.Forget();
			PlayerPrefs.Forget();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
	}
}
