/*
 * Keeps one effect icon per active effect on screen, in two groups. Passive cells come from a
 * fixed pool that is created up front as placeholders and reused. Debuff cells are created on
 * demand and destroyed when removed. cellsMap groups the cells by effect Type: the first cell is
 * the current one, and a second cell is a queued entry for an effect that is not yet in use. Add
 * and remove requests only handle passive effects, and every frame Update ticks each active cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class EffectsPictogramsView : MonoBehaviour, IEffectsPictogramsView
    {
        [SerializeField] [Header("Cell")] private EffectPictogramCell cellPrefab;

        [SerializeField] [Header("Transforms")] private Transform passiveCellsContainerTransform;
        [SerializeField] private Transform debuffCellsContainerTransform;
        [SerializeField] private UnityEngine.UI.VerticalLayoutGroup passiveCellsContainerLayouter;

        /// <summary>
        /// For each effect Type, the cells shown in order. Index 0 is the one that gets activated
        /// or replaced, and index 1 is the queued cell that non-use additions extend.
        /// </summary>
        private readonly Dictionary<Type, List<EffectPictogramCell>> cellsMap = new Dictionary<Type, List<EffectPictogramCell>>();

        private readonly List<EffectPictogramCell> debuffEffectPictogramCells = new List<EffectPictogramCell>();

        private readonly List<EffectPictogramCell> passiveEffectPictogramCells = new List<EffectPictogramCell>();

        private EffectPictogramsSettings effectPictogramsSettings;
        private UISettings uiSettings;
        private SavedPlayerData savedPlayerData;

        /// <summary>
        /// The pool size set by InstantiatePassivePictogramCells. RemovePassiveEffectCell uses it
        /// as the last slot index.
        /// </summary>
        private int passivesCellsCount;
        /// <summary>
        /// Applied to every passive cell's duration in Prepare; debuff cells use the default factor
        /// of 1.
        /// </summary>
        private float positiveEffectsTimeFactor;

        [Inject]
        public void Construct(
            EffectPictogramsSettings effectPictogramsSettings,
            UISettings uiSettings,
            SavedPlayerData savedPlayerData)
        {
            this.effectPictogramsSettings = effectPictogramsSettings;
            this.uiSettings = uiSettings;
            this.savedPlayerData = savedPlayerData;
        }

        private void Update()
        {
            var deltaTime = Time.deltaTime;

            TickDebuffEffectCells(deltaTime);
            TickPassiveEffectCells(deltaTime);
        }

        /// <summary>
        /// Builds the passive pool, with every cell starting as a placeholder. It has to run before
        /// any passive effect is added, because adding one looks for a free placeholder in this
        /// pool.
        /// </summary>
        public void InstantiatePassivePictogramCells(int cellsCount, float positiveEffectsTimeFactor)
        {
            passivesCellsCount = cellsCount;
            this.positiveEffectsTimeFactor = positiveEffectsTimeFactor;
            for (var i = 0; i < cellsCount; i++)
            {
                var newCell = Instantiate(cellPrefab, passiveCellsContainerTransform);
                newCell.Setup(uiSettings, effectPictogramsSettings);
                newCell.ActivatePlaceholderBehaviour();

                passiveEffectPictogramCells.Add(newCell);
            }
        }

        public void AddEffectPictogram(BaseEffectData baseEffectData, bool isEffectInUse)
        {
            if (!baseEffectData.IsPassive)
            {
                return;
            }

            AddPassiveEffectPictogram(baseEffectData, isEffectInUse);
        }

        public void RemoveEffectPictogram(BaseEffectData baseEffectData)
        {
            if (!baseEffectData.IsPassive)
            {
                return;
            }

            RemovePictogram(baseEffectData);
        }

        /// <summary>
        /// Removes only the first cell for the type. A debuff cell is destroyed; a passive cell
        /// goes back to being a placeholder at the end of the pool.
        /// </summary>
        private void RemovePictogram(BaseEffectData baseEffectData)
        {
            var type = GetEffectType(baseEffectData);
            if (cellsMap.ContainsKey(type))
            {
                var mappedCells = cellsMap[type];
                if (mappedCells.Count > 0)
                {
                    var cell = mappedCells.FirstItem();
                    if (cell.BaseEffectData.IsDebuff)
                    {
                        RemoveCell(cell);
                    }
                    else
                    {
                        RemovePassiveEffectCell(mappedCells, cell);
                    }
                }
            }
        }

        private void TickDebuffEffectCells(float deltaTime)
        {
            // The loop runs in reverse, over active cells only. Cells that are created but not
            // started are left idle.
            for (var i = debuffEffectPictogramCells.Count - 1; i >= 0; i--)
            {
                var debuffEffectPictogramCell = debuffEffectPictogramCells[i];
                if (debuffEffectPictogramCell.IsActive)
                {
                    debuffEffectPictogramCell.Tick(deltaTime);
                }
            }
        }

        private void RemoveCell(EffectPictogramCell cell)
        {
            // Removes the cell from both bookkeeping lists before the GameObject is destroyed.
            cellsMap[cell.Type].Remove(cell);
            debuffEffectPictogramCells.Remove(cell);
            Destroy(cell.gameObject);
        }

        private void TickPassiveEffectCells(float deltaTime)
        {
            for (var i = passiveEffectPictogramCells.Count - 1; i >= 0; i--)
            {
                var passiveEffectPictogram = passiveEffectPictogramCells[i];
                // Placeholders and cells whose timer has not started are skipped.
                if (passiveEffectPictogram.IsPlaceholder || !passiveEffectPictogram.IsActive)
                {
                    continue;
                }

                passiveEffectPictogram.Tick(deltaTime);
            }
        }

        /// <summary>
        /// Recycles a passive cell. It leaves the type's list and moves to the last pool slot as a
        /// placeholder, then the sibling order is refreshed so free slots are shown after the used
        /// ones. Example with a pool of 3 [A, B, C]: removing A gives [B, C, A].
        /// </summary>
        private void RemovePassiveEffectCell(List<EffectPictogramCell> mappedCells, EffectPictogramCell cell)
        {
            mappedCells.Remove(cell);

            var previousCellIndex = passiveEffectPictogramCells.IndexOf(cell);
            if (previousCellIndex >= 0)
            {
                passiveEffectPictogramCells.RemoveAt(previousCellIndex);
                // RemoveAt shrinks the list by one, so the index passivesCellsCount - 1 equals the
                // new count and the cell is appended at the end.
                passiveEffectPictogramCells.Insert(passivesCellsCount - 1, cell);
            }

            cell.ActivatePlaceholderBehaviour();
            ChangePositionForAllPassivePrefabs();
        }

        private void ChangePositionForAllPassivePrefabs()
        {
            // Sets each transform's sibling index to its list index, so the vertical layout orders
            // the cells the same way as the list.
            for (var i = 0; i < passiveEffectPictogramCells.Count; i++)
            {
                passiveEffectPictogramCells[i].transform.SetSiblingIndex(i);
            }
        }

        private void AddPassiveEffectPictogram(BaseEffectData baseEffectData, bool isEffectInUse)
        {
            var type = GetEffectType(baseEffectData);
            if (!cellsMap.ContainsKey(type))
            {
                cellsMap.Add(type, new List<EffectPictogramCell>());
            }

            var mappedCells = cellsMap[type];

            // The lookup creates an empty list on first use, so AddEffectToArray always gets a
            // non-null list for the type.
            AddEffectToArray(mappedCells, baseEffectData, isEffectInUse, baseEffectData.IsDebuff);
        }

        private Type GetEffectType(BaseEffectData baseEffectData) => baseEffectData.Type;

        private EffectPictogramCell AddPassiveEffectPictogramCell(BaseEffectData baseEffectData, Type type)
        {
            // Takes the first placeholder in pool order, which is the topmost free slot because
            // recycled cells are moved to the end.
            var emptyCell = FindEmptyPassivePictogramCell();

            emptyCell.Prepare(baseEffectData, positiveEffectsTimeFactor);
            cellsMap[type].Add(emptyCell);
            return emptyCell;
        }

        private void ActivatePictogram(EffectPictogramCell cell)
        {
            cell.StartTimer();
        }

        /// <summary>
        /// Chooses between three cases. With no cell yet for the type, it takes or creates one. An
        /// effect that is not in use queues or extends a second cell. An effect that is in use
        /// extends, starts or replaces the first cell.
        /// </summary>
        private void AddEffectToArray(List<EffectPictogramCell> mappedCells,
            BaseEffectData baseEffectData, bool isEffectInUse, bool isDebuff)
        {
            if (mappedCells.Count == 0)
            {
                AddFirstEffectPictogram(baseEffectData, isEffectInUse, isDebuff);
                return;
            }

            if (!isEffectInUse)
            {
                AddSecondInactivePictogram(mappedCells, baseEffectData, isDebuff);
            }
            else
            {
                AddSecondActivePictogram(mappedCells, baseEffectData, isDebuff);
            }
        }

        private void AddFirstEffectPictogram(BaseEffectData baseEffectData, bool isEffectInUse, bool isDebuff)
        {
            var newCell = isDebuff
                ? AddDebuffEffectPictogramCell(baseEffectData, GetEffectType(baseEffectData))
                : AddPassiveEffectPictogramCell(baseEffectData, GetEffectType(baseEffectData));

            // An effect that is not in use still gets a prepared cell, but the cell stays idle and
            // untimed.
            if (isEffectInUse)
            {
                ActivatePictogram(newCell);
            }
        }

        private void AddSecondInactivePictogram(List<EffectPictogramCell> cells, BaseEffectData baseEffectData,
            bool isDebuff)
        {
            // With one cell, a second cell is queued. With two cells, a second cell of the same
            // level gets more time. In every other case, including a level mismatch, the call has
            // no effect.
            if (cells.Count == 1)
            {
                if (isDebuff)
                {
                    AddDebuffEffectPictogramCell(baseEffectData, GetEffectType(baseEffectData));
                }
                else
                {
                    AddPassiveEffectPictogramCell(baseEffectData, GetEffectType(baseEffectData));
                }
            }
            else if (cells.Count == 2)
            {
                var secondCell = cells[1];
                if (secondCell.Level == baseEffectData.Level)
                {
                    secondCell.AddTime(baseEffectData.Duration);
                }
            }
        }

        /// <summary>
        /// Example: the first cell is level 1 and a level 2 effect starts. The level 1 cell is
        /// removed, and then either the queued cell now at index 0 is started, or a new cell is
        /// prepared and started.
        /// </summary>
        private void AddSecondActivePictogram(List<EffectPictogramCell> mappedCells, BaseEffectData baseEffectData,
            bool isDebuff)
        {
            var oldCell = mappedCells.FirstItem();
            // With the same level, a running cell is extended and a queued, not yet started cell
            // is started instead.
            if (oldCell.Level == baseEffectData.Level)
            {
                if (oldCell.IsActive)
                {
                    oldCell.AddTime(baseEffectData.Duration);
                }
                else
                {
                    ActivatePictogram(oldCell);
                }
            }
            else
            {
                if (isDebuff)
                {
                    RemoveCell(oldCell);
                }
                else
                {
                    RemovePassiveEffectCell(mappedCells, oldCell);
                }

                var cell = mappedCells.Count != 0
                    ? mappedCells.FirstItem()
                    : isDebuff
                        ? AddDebuffEffectPictogramCell(baseEffectData, GetEffectType(baseEffectData))
                        : AddPassiveEffectPictogramCell(baseEffectData, GetEffectType(baseEffectData));

                ActivatePictogram(cell);
            }
        }

        /// <summary>
        /// Each debuff cell is created fresh in its own container and added to both the type list
        /// and the debuff tick list.
        /// </summary>
        private EffectPictogramCell AddDebuffEffectPictogramCell(BaseEffectData baseEffectData, Type type)
        {
            var debuffCell = InstantiateDebuffPictogramCell(baseEffectData);

            cellsMap[type].Add(debuffCell);
            debuffEffectPictogramCells.Add(debuffCell);
            return debuffCell;
        }

        private EffectPictogramCell InstantiateDebuffPictogramCell(BaseEffectData baseEffectData)
        {
            var newCell = Instantiate(cellPrefab, debuffCellsContainerTransform);
            newCell.Setup(uiSettings, effectPictogramsSettings);
            newCell.Prepare(baseEffectData);
            return newCell;
        }

        /// <summary>
        /// Returns null when every pooled cell is in use.
        /// </summary>
        private EffectPictogramCell FindEmptyPassivePictogramCell()
        {
            foreach (var passiveEffectPictogramCell in passiveEffectPictogramCells)
            {
                if (passiveEffectPictogramCell.IsPlaceholder)
                {
                    return passiveEffectPictogramCell;
                }
            }

            return null;
        }
    }
}
