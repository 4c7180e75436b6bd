// Stand-in for Photon networking (PUN), a game server that can't run here: one room inside this process.
// An RPC reaches each active copy of the view, that is each object whose PhotonView has the sender's viewID.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

public enum PhotonTargets { All, Others }
public class PhotonMessageInfo { }
public class PunRPC : Attribute { }

public static class PhotonNetwork
{
	public static bool connected, isMasterClient;
	static int lastViewID = 1000;
	public static int AllocateViewID() => ++lastViewID;
}

public class PhotonView : Component
{
	public int viewID;

	public void RPC(string methodName, PhotonTargets target, params object[] args)
	{
		int id = viewID;
		var views = Engine.Active().Select(g => g.GetComponent<PhotonView>()).Where(v => v && v.viewID == id && (target == PhotonTargets.All || v != this)).ToList();
		foreach (var behaviour in views.SelectMany(v => v.gameObject.GetComponents<UnityEngine.MonoBehaviour>()))
		{
			var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.IsDefined(typeof(PunRPC)))
				method.Invoke(behaviour, method.GetParameters().Length > args.Length ? args.Append(new PhotonMessageInfo()).ToArray() : args);
		}
	}
}
