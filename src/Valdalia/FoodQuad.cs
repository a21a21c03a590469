/*
 * Manages one cell of up to 64 food units whose visibility is held in a 64-bit mask, with one bit
 * per unit slot; the mask is networked as two 32-bit state halves. On attach, the init token
 * chooses a baked mask, a circular bit shift, a quarter-turn rotation and a spawn layout. The
 * owner instantiates all 64 objects and toggles them from the mask. Other peers spawn pooled
 * client objects only for set bits, then react to state callbacks by comparing each new mask with
 * the one they applied last. On the owner, eating and regeneration edit the mask and then write it
 * back to state, which is how peers receive the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bolt;

using static BitMathHelper;
using UnityEngine;
using Zenject;

namespace Valdalia
{
	public class FoodQuad : EntityBehaviour<IFoodQuadState>
	{
		/// <summary>
		/// Equals the bit width of a ulong mask, so each index from 0 to 63 is both a slot in the
		/// unit arrays and a bit position.
		/// </summary>
		public const int MaxNumberOfFoodUnits = 64;
		private const string FoodMapName      = "FoodMap";

		private FoodQuadSettings foodQuadSettings;

		/// <summary>
		/// Per-slot prefab Id and local position, replaced from settings in InitializeWithToken;
		/// the loops below index it from 0 to 63, so it needs at least 64 entries.
		/// </summary>
		private List<FoodUnitSpawnData> foodUnitSpawnDataCollection = new List<FoodUnitSpawnData>();

		private FoodObject[] serverFoodUnits;
		private FoodClient[] clientFoodUnits;

		private ProbabilitySpawnableObject[] foodSpawnableObjects;

		/// <summary>
		/// Bit i set means slot i is shown.
		/// </summary>
		private ulong ActiveBitMask;
		/// <summary>
		/// The mask a client last applied; SetActiveClientFoodFromBitMask spawns or despawns only
		/// the slots whose bit differs from it.
		/// </summary>
		private ulong PreviousActiveBitMask;
		/// <summary>
		/// The baked mask chosen by the token, before the circular shift.
		/// </summary>
		private ulong DisableBitMask;

		/// <summary>
		/// Rotation in radians applied to every layout position; it is always a whole number of
		/// quarter turns.
		/// </summary>
		private float angle;
		/// <summary>
		/// Maintained only on the owner, by SetActiveServerSideFood and OnFoodUnitEaten.
		/// </summary>
		private int   numberOfActiveFoodUnits;

		public bool IsServer
		{
			get { return entity.isOwner; }
		}

		public FoodObject[] ServerFoodUnits
		{
			get { return serverFoodUnits; }
		}

		/// <summary>
		/// Fraction from 0 to 1; for example, 16 active units give 16 / 64 = 0.25.
		/// </summary>
		public float LocalDensity => (float)numberOfActiveFoodUnits / MaxNumberOfFoodUnits;

		/// <summary>
		/// Static, so every client-side quad shares one parent object, which is created on first
		/// use.
		/// </summary>
		private static GameObject RootTransform { get; set; }

		[Inject]
		public void Construct(FoodQuadSettings foodQuadSettings)
		{
			this.foodQuadSettings = foodQuadSettings;
		}

		/// <summary>
		/// The token must be applied first, because it allocates the unit arrays and loads the
		/// layout that the later steps read. On the owner, SetCallBacksForChangeOrSetState writes
		/// the token mask into state, so reading it back at the next step gives the same value. On
		/// a client, that step replaces the token-derived mask with the replicated one.
		/// </summary>
		public override void Attached()
		{
			PrepareClientFoodQuadsParentContainer();
			InitializeWithToken((FoodInitProtocolToken) entity.attachToken);
			SetCallBacksForChangeOrSetState();
			ActiveBitMask = LongBitwiseOperations.DoubleInt2long(state.LowActiveBitMask, state.HighActiveBitMask);
			// CreateServerSideFood indexes this array by layout Id, so it must be set before the
			// server branch runs.
			foodSpawnableObjects = foodQuadSettings.FoodSpawnebleObjects;
			if (IsServer)
			{
				CreateServerSideFood();
				SetActiveServerSideFood();
			}
			else
			{
				CreateClientSideFood();
			}
		}

		private void PrepareClientFoodQuadsParentContainer()
		{
			if (!IsServer)
			{
				// Created whenever the cached object compares equal to null, which under Unity's
				// null check includes a destroyed object.
				if (RootTransform == null) RootTransform = new GameObject(FoodMapName);
				transform.SetParent(RootTransform.transform);
			}
		}

		public override void Detached()
		{
			base.Detached();
			if (!IsServer)
			{
				// Returns each spawned client unit to the pool selected by that slot's layout Id;
				// empty slots hold null and are skipped.
				for (int i = 0; i < MaxNumberOfFoodUnits; i++)
				{
					if (clientFoodUnits[i] != null)
					{
						FoodPoolsAggregator.FoodPools[foodUnitSpawnDataCollection[i].Id].Despawn(clientFoodUnits[i].gameObject);
					}
				}
			}
		}

		private void HighBitMaskChanged()
		{
			BitMaskChanged(false);
		}

		private void LowBitMaskChanged()
		{
			BitMaskChanged(true);
		}

		/// <summary>
		/// Both state callbacks end here. It rebuilds the full mask from both current halves,
		/// whichever half changed, applies only the bits that differ, and then records the result
		/// as previous so the next callback compares against it.
		/// </summary>
		private void BitMaskChanged(bool isLowBitmask)
		{
			IFoodQuadState thisState = state;
			ActiveBitMask = LongBitwiseOperations.DoubleInt2long(thisState.LowActiveBitMask, thisState.HighActiveBitMask);
			SetActiveClientFoodFromBitMask();
			PreviousActiveBitMask = ActiveBitMask;
		}

		/// <summary>
		/// Owner-side only, because it reads serverFoodUnits. The number of attempts is capped by
		/// free capacity: with 60 active units and num 10, it makes min(4, 10) = 4 attempts. Each
		/// attempt picks a distinct hidden unit within radius of center. When fewer candidates
		/// exist than attempts, the extra attempts return -1 and change nothing. Afterwards the
		/// mask is published and the objects and active count are refreshed.
		/// </summary>
		public void RegenerateRandomFoodUnitsInZone(int num, Vector2 center, float radius)
		{
			if (0 >= num)
			{
				return;
			}
			int availableNumToGenerate = Mathf.Min(Mathf.Clamp(MaxNumberOfFoodUnits - numberOfActiveFoodUnits, 0, MaxNumberOfFoodUnits), num);
			// Also returns when the layout has fewer entries than the number of attempts.
			if (availableNumToGenerate > foodUnitSpawnDataCollection.Count || availableNumToGenerate < 0)
				return;
			num -= availableNumToGenerate;

			// Squared distances avoid a square root; for example, radius 3 is compared as 9.
			float sqrRadius = radius * radius;

			// Candidates are units flagged IsHided whose position lies inside the circle.
			List<FoodObject> hidedFood = serverFoodUnits.Where(x => x.IsHided && (x.Position - center).sqrMagnitude <= sqrRadius).ToList();

			for (int i = 0 ; i < availableNumToGenerate ; i++)
			{
				int indexInQa = GetRandomHidedFoodIndexInZone(hidedFood);
				if (-1 != indexInQa)
				{
					ActiveBitMask = LongBitwiseOperations.SetBitToOne(ActiveBitMask, indexInQa);
				}
			}
			SetHighAndLowBitMasksStateFromUlong();
			SetActiveServerSideFood();
		}

		/// <summary>
		/// With a null token nothing is initialized, and both unit arrays stay null.
		/// </summary>
		private void InitializeWithToken(FoodInitProtocolToken token)
		{
			if (token != null)
			{
				DisableBitMask = foodQuadSettings.DisableBitMasksBakedColelction[token.bakedBitMaskIndex];
				// A circular shift turns one baked mask into many arrangements; shifting left by 1
				// moves bit 63 round to bit 0.
				ActiveBitMask = LongBitwiseOperations.CircularLeftShift64Bit(DisableBitMask, token.shift);
				// token.angle counts quarter turns; for example, 2 gives 180 degrees, which is π
				// radians.
				angle = token.angle * 90 * Mathf.Deg2Rad;
				foodUnitSpawnDataCollection = foodQuadSettings[(int) token.bakedFoodIndex];
				InitializeFoodCollections();
			}
		}

		/// <summary>
		/// True when bit pos differs between the current and the previous mask.
		/// </summary>
		private bool IsBitInMaskChange(int pos)
		{
			return !(LongBitwiseOperations.IsBitSet(ActiveBitMask, pos) ==
					 LongBitwiseOperations.IsBitSet(PreviousActiveBitMask, pos));
		}

		/// <summary>
		/// The owner publishes the initial mask, while clients subscribe to later changes instead.
		/// </summary>
		private void SetCallBacksForChangeOrSetState()
		{
			if (IsServer)
			{
				SetHighAndLowBitMasksStateFromUlong();
				return;
			}

			AddCallbacksForClients();
		}

		private void AddCallbacksForClients()
		{
			// The callback names must match the state property names exactly.
			state.AddCallback("LowActiveBitMask", LowBitMaskChanged);
			state.AddCallback("HighActiveBitMask", HighBitMaskChanged);
		}

		/// <summary>
		/// Every slot is created up front, parented to the quad and hidden; afterwards units are
		/// only shown or hidden, never destroyed here.
		/// </summary>
		private void CreateServerSideFood()
		{
			Vector3 pos = transform.position;
			for (int i = 0; i < MaxNumberOfFoodUnits; i++)
			{
				FoodUnitSpawnData data = foodUnitSpawnDataCollection[i];
				BaseSpawnableObjectData spawnableObjectData = foodSpawnableObjects[foodUnitSpawnDataCollection[i].Id].Data;
				GameObject prefab = spawnableObjectData.Prefab;
				// A standard 2D rotation of the layout offset, which is then added to the quad
				// position; for example, at angle π/2 the offset (1,0) becomes (0,1).
				float x = data.Position.x * Mathf.Cos(angle) - data.Position.y * Mathf.Sin(angle);
				float y = data.Position.x * Mathf.Sin(angle) + data.Position.y * Mathf.Cos(angle);
				Vector3 position = new Vector3(x, y) + pos;
				GameObject go = Instantiate(prefab, position, Quaternion.identity, transform);
				spawnableObjectData.AddRequiredComponents(go);
				InitializeFoodObject(go, i, out var food);
				serverFoodUnits[i] = food;
			}
		}

		private void InitializeFoodObject(GameObject instance, int i, out FoodObject food)
		{
			food                = instance.GetComponent<FoodObject>();
			food.IndexInQuad    = i;
			food.AttachedFoodQuad = this;
			food.SetActiveObj(false);
		}

		/// <summary>
		/// Only set bits get a pooled object; a null slot marks an absent unit, so Detached and the
		/// mask comparison can skip it.
		/// </summary>
		private void CreateClientSideFood()
		{
			Vector3 pos = transform.position;
			for (int i = 0; i < MaxNumberOfFoodUnits; i++)
			{
				if (LongBitwiseOperations.IsBitSet(ActiveBitMask, i))
				{
					FoodUnitSpawnData info   = foodUnitSpawnDataCollection[i];
					int         id     = info.Id;
					float       x      = info.Position.x * Mathf.Cos(angle) - info.Position.y * Mathf.Sin(angle);
					float       y      = info.Position.x * Mathf.Sin(angle) + info.Position.y * Mathf.Cos(angle);
					Vector3     posSp  = new Vector3(x, y) + pos;
					FoodClient  unit   = FoodPoolsAggregator.FoodPools[id].Spawn(posSp, Quaternion.identity, transform)
						.GetComponent<FoodClient>();
					clientFoodUnits[i] = unit;
				}
				else
				{
					clientFoodUnits[i] = null;
				}
			}
		}

		/// <summary>
		/// Each peer allocates only one of the two arrays, and the other stays null, so owner-only
		/// and client-only methods must not be mixed.
		/// </summary>
		private void InitializeFoodCollections()
		{
			if (IsServer)
			{
				serverFoodUnits = new FoodObject[MaxNumberOfFoodUnits];
			}
			else
			{
				clientFoodUnits = new FoodClient[MaxNumberOfFoodUnits];
			}
		}

		/// <summary>
		/// Index 0 holds the low 32 bits and index 1 the high 32 bits.
		/// </summary>
		private void SetHighAndLowBitMasksStateFromUlong()
		{
			int[] bitMasks = LongBitwiseOperations.Long2doubleInt(ActiveBitMask);
			state.HighActiveBitMask = bitMasks[1];
			state.LowActiveBitMask  = bitMasks[0];
		}

		/// <summary>
		/// For each changed bit: if the bit is cleared and the slot holds a live unit, that unit is
		/// despawned and the slot nulled. If the bit is set and the slot is empty, or holds a unit
		/// flagged IsPooled, a fresh unit is spawned.
		/// </summary>
		private void SetActiveClientFoodFromBitMask()
		{
			for (int i = 0; i < MaxNumberOfFoodUnits; i++)
			{
				if (IsBitInMaskChange(i))
				{
					// A non-null slot holds a unit this quad spawned; IsPooled guards against
					// despawning or spawning it twice.
					if (clientFoodUnits[i] != null)
					{
						if (!LongBitwiseOperations.IsBitSet(ActiveBitMask, i) && !clientFoodUnits[i].IsPooled)
						{
							FoodPoolsAggregator.FoodPools[foodUnitSpawnDataCollection[i].Id].Despawn(
								clientFoodUnits[i].gameObject);
							clientFoodUnits[i] = null;
						}
						else if (LongBitwiseOperations.IsBitSet(ActiveBitMask, i) && clientFoodUnits[i].IsPooled)
						{
							InstantiateClientFoodByByIndex(i);
						}
					}
					else if (LongBitwiseOperations.IsBitSet(ActiveBitMask, i))
					{
						InstantiateClientFoodByByIndex(i);
					}
				}
			}
		}

		/// <summary>
		/// Recounts numberOfActiveFoodUnits from scratch while applying each bit to its object.
		/// </summary>
		private void SetActiveServerSideFood()
		{
			numberOfActiveFoodUnits = 0;
			for (int i = 0; i < MaxNumberOfFoodUnits; i++)
			{
				var isActive = LongBitwiseOperations.IsBitSet(ActiveBitMask, i);
				serverFoodUnits[i].SetActiveObj(isActive);

				if (isActive)
					numberOfActiveFoodUnits++;
			}
		}

		/// <summary>
		/// Spawns with no parent and then reparents to the quad; SetParent keeps the world position
		/// computed here.
		/// </summary>
		private void InstantiateClientFoodByByIndex(int index)
		{
			FoodUnitSpawnData info   = foodUnitSpawnDataCollection[index];
			float       x      = info.Position.x * Mathf.Cos(angle) - info.Position.y * Mathf.Sin(angle);
			float       y      = info.Position.x * Mathf.Sin(angle) + info.Position.y * Mathf.Cos(angle);
			Vector3     posSp  = new Vector3(x, y) + transform.position;
			FoodClient  unit   = FoodPoolsAggregator.FoodPools[foodUnitSpawnDataCollection[index].Id]
				.Spawn(posSp, Quaternion.identity, null).GetComponent<FoodClient>();
			unit.transform.SetParent(transform);
			clientFoodUnits[index] = unit;
		}

		/// <summary>
		/// Returns -1 for an empty list. Otherwise it removes the chosen entry, so repeated calls
		/// on the same list never return the same unit.
		/// </summary>
		private int GetRandomHidedFoodIndexInZone(List<FoodObject> hidedFood)
		{
			if (hidedFood.Count == 0)
				return -1;
			int indexFromList          = UnityEngine.Random.Range(0, hidedFood.Count);
			int indexInQa              = hidedFood[indexFromList].IndexInQuad;
			hidedFood.RemoveAt(indexFromList);
			return indexInQa;
		}

		/// <summary>
		/// Only the count, the mask and the state change here; this method does not touch the eaten
		/// unit's own active flag.
		/// </summary>
		public void OnFoodUnitEaten(FoodObject foodObjectUnit)
		{
			int foodUnitIndexInQuad = foodObjectUnit.IndexInQuad;
			numberOfActiveFoodUnits--;
			ActiveBitMask = LongBitwiseOperations.SetBitToZero(ActiveBitMask, foodUnitIndexInQuad);
			SetHighAndLowBitMasksStateFromUlong();
		}
	}
}
