/*
 * Feeds the skin library carousel. It loads every skin from BodySettings, hands itself and the
 * canvas's UI camera to the scroller, and fills each recycled cell with the skin at the requested
 * index together with its lock state, bonus and achievement from the lock helper.
 */
using Valdalia.Skin;
using Valdalia.UI.SkinLibrary;
using Valdalia.UI.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia.UI.Scroll
{
    public class SkinLibraryScrollController : MonoBehaviour, ISimpleScrollController
    {
        [SerializeField]
        [Header("Settings")]
        private SimpleScroller scroller;

        private ISkinLockHelper skinLockHelper;
        private Camera uiCamera;
        private SkinData[] skinsData;

        private BodySettings bodySettings;
        private SkinLibraryScreenSettings skinLibraryScreenSettings;

        public int DataCount => skinsData.Length;

        public GameObject CellViewPrefab => skinLibraryScreenSettings.ScrollCellPrefab.gameObject;

        [Inject]
        public void Setup(BodySettings bodySettings, SkinLibraryScreenSettings skinLibraryScreenSettings, ISkinLockHelper skinLockHelper, MainCanvas canvas)
        {
            this.skinLockHelper = skinLockHelper;
            this.bodySettings = bodySettings;
            this.skinLibraryScreenSettings = skinLibraryScreenSettings;
            this.uiCamera = canvas.UICamera;
        }

        /// <summary>
        /// This relies on Setup having already stored bodySettings and uiCamera.
        /// </summary>
        private void Awake()
        {
            skinsData = bodySettings.GetAllSkins();
            scroller.Setup(this, uiCamera);
        }

        /// <summary>
        /// The cell must be a SkinLibraryCell and dataIndex must lie within the loaded skins. A
        /// skin counts as locked when the helper reports it unavailable.
        /// </summary>
        public ISimpleScrollCell SetupCell(ISimpleScrollCell cell, int dataIndex)
        {
            SkinLibraryCell skinCell = cell as SkinLibraryCell;
            SkinData data = skinsData[dataIndex];
            bool isLocked = !skinLockHelper.IsSkinAvailable(data);
            BonusData bonus = skinLockHelper.GetBonus(data);
            AchievementData achievement = skinLockHelper.GetAchievement(data);
            skinCell.SetData(data, achievement, bonus, isLocked);
            return skinCell;
        }
    }
}
