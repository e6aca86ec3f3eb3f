// Stand-in for Photon PUN (classic API): PhotonView, RPCs and the serialization types.
// One client: an RPC runs here when its target includes this client; nothing is sent elsewhere.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public struct PhotonMessageInfo
{
}

public class PhotonStream
{
	readonly List<object> data;
	int next;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.isWriting = write;
		this.data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get; }
	public void SendNext(object obj) => data.Add(obj);
	public object ReceiveNext() => data[next++];
}

// Nothing to keep in step with a single client.
public class PhotonTransformView : MonoBehaviour { }

public class PhotonView : MonoBehaviour
{
	internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static readonly Dictionary<(Type, string), MethodInfo> rpcs = new Dictionary<(Type, string), MethodInfo>();

	public int viewID { get; internal set; }
	public PhotonPlayer owner { get; internal set; }
	public object[] instantiationData { get; set; }
	public bool isSceneView => owner == null;
	public bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner.IsLocal;

	void Awake()
	{
		if (viewID == 0) PhotonNetwork.SetupView(this);
	}

	void OnDestroy()
	{
		if (views.TryGetValue(viewID, out var v) && ReferenceEquals(v, this)) views.Remove(viewID);
	}

	public static PhotonView Find(int viewID) => views.TryGetValue(viewID, out var v) && v ? v : null;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		bool here = target == PhotonTargets.MasterClient ? PhotonNetwork.isMasterClient
			: target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered;
		Send(methodName, here, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		Send(methodName, targetPlayer != null && targetPlayer.IsLocal, parameters);
	}

	void Send(string name, bool here, object[] args)
	{
		if (!PhotonNetwork.inRoom) { Debug.LogWarning("PhotonView.RPC " + name + ": not in a room."); return; }
		if (!here || !this) return;
		args = args ?? new object[0];
		bool found = false;
		foreach (var mb in GetComponents<MonoBehaviour>())
		{
			var t = mb.GetType();
			if (!rpcs.TryGetValue((t, name), out var m))
			{
				for (var s = t; m == null && s != null; s = s.BaseType)
					m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.IsDefined(typeof(PunRPC), true));
				rpcs[(t, name)] = m;
			}
			if (m == null) continue;
			var ps = m.GetParameters();
			if (ps.Length != args.Length || ps.Where((p, i) => args[i] != null && !p.ParameterType.IsInstanceOfType(args[i])).Any()) continue;
			found = true;
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
		if (!found) Debug.LogError("PhotonView " + viewID + " has no [PunRPC] method " + name + " that fits.");
	}
}
