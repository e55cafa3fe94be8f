/*
 * Callback that receives PhotonMessageInfo when its object is network-instantiated.
 */
using UnityEngine;

namespace Photon.Pun
{
	public interface IPunInstantiateMagicCallback
	{
		void OnPhotonInstantiate(PhotonMessageInfo info);
	}
}
