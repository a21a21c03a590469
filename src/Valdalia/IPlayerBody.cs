/*
 * Player body contract joining the body, eatable, physical and collision roles. It also exposes a
 * network entity, a player id, liveness, local and reconnect flags, visual effect control and a
 * lifetime that can be reset.
 */
using System;
using UnityEngine;

namespace Valdalia
{
	public interface IPlayerBody : IBody, IEatableObject, IPhysicalObject, ICollisionObject
	{
		/// <summary>
		/// Both events pass the body itself, so one handler can serve many bodies.
		/// </summary>
		event Action<IPlayerBody> OnBodyEaten;
		event Action<IPlayerBody> OnBodySingleLifeTimeExpiredClient;

		int PlayerId { get; }

		bool IsLocal { get; }
        
		bool IsAlive { get; }

		bool IsSelfEatable { get; }

		bool IsBodyReconnected { get; }

		BoltEntity Entity { get; }

		IPlayerPhysicalBody PhysicalBody { get; }

		void Setup(IEffectsPool effectsPool, int skinId, string name, bool isLocal);

		void EnableVfx(VfxData vfxData);

		void DisableVfx(int vfxLocalId, bool isInstant);

		float LifeTime { get; }

		void ReconnectBody();

		void DisconnectBody();

		void SetVfxFadeActive(int effectLocalId, bool isActive, float fadedTime = 0);

		void BeKilled();

		void SetActiveMassEqualityEffect(bool isActive);

		void ResetLifeTime();
	}
}
