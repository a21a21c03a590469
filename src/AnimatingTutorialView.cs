/*
 * Shows a loading screen that plays animated tutorial clips in a loop, each with its tip, and
 * animates a row of loading dots. Open instantiates the configured tutorial prefabs and keeps the
 * ones carrying a PlayableDirector hidden in a list. It then plays them in list order from a
 * random start: each director's stopped event hides that clip and starts the next, wrapping to the
 * first. The dots advance from Update only while the loading text is active, and HideLoadingText
 * stops them.
 */
using System;
using System.Collections.Generic;
using Valdalia;
using Valdalia.Settings;
using Valdalia.UI;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Zenject;

public class AnimatingTutorialView : ScreenView, IAnimatingTutorialView, IScreenView
{
	/// <summary>
	/// Pairs an instantiated tutorial's director with the tip shown while it plays; a null tip from
	/// settings is stored as an empty string.
	/// </summary>
	private class AnimatedTutorialData
	{
		public PlayableDirector TutorialPlayableDirector { get; }

		public string TutorialTipText { get; }

		public AnimatedTutorialData(PlayableDirector tutorialPlayableDirector, string tutorialTipText) {
			TutorialPlayableDirector = tutorialPlayableDirector;
			TutorialTipText = tutorialTipText;
		}
	}

	/// <summary>
	/// Seconds between dot changes; the four dot states take 1.6 seconds per full cycle.
	/// </summary>
	private const float DelayBeforeAddNewDotInLoadingLabel = 0.4f;

	private const int MaxNumberOfDots = 3;

	[Header("Text Components")]
	[SerializeField]
	private Text dynamicTipTextLabel;

	[SerializeField]
	private Text dynamicLoadingTextLabel;

	[SerializeField]
	private Text tipStaticTextLabel;

	[SerializeField]
	private Text loadingStaticTextLabel;

	[SerializeField]
	private GameObject loadingTextContainer;

	[SerializeField]
	[Header("Transforms")]
	private RectTransform animatedTutorialsParentRectTransform;

	[Header("Buttons")]
	[SerializeField]
	private Button exitButton;

	[SerializeField]
	private GameObject exitButtonGameObject;

	private readonly List<AnimatedTutorialData> animatedTutorials = new List<AnimatedTutorialData>();

	private int tutorialIndex = -1;

	private LoadingTutorialsSettings loadingTutorialsSettings;

	private bool isLoadingTextNeeded;

	private int numberOfDotsInLoadingText;

	private float timerForUpdatingDots;

	public event Action OnExitButtonPressed;

	[Inject]
	public void Construct(LoadingTutorialsSettings loadingTutorialsSettings) {
		this.loadingTutorialsSettings = loadingTutorialsSettings;
	}

	protected override void Awake() {
		base.Awake();
		exitButton.IfNotNull()?.onClick.AddListener(delegate {
			this.OnExitButtonPressed?.Invoke();
		});
		exitButtonGameObject.IfNotNull()?.SetActive(value: false);
	}

	/// <summary>
	/// Runs one dot step up front, so the label starts empty and the counter starts at one.
	/// </summary>
	private void Start() {
		UpdateLoadingDotsText();
	}

	private void Update() {
		if (isLoadingTextNeeded) {
			timerForUpdatingDots += Time.deltaTime;
			// The timer is zeroed rather than reduced, so any time past 0.4 seconds is dropped.
			if (timerForUpdatingDots >= DelayBeforeAddNewDotInLoadingLabel) {
				UpdateLoadingDotsText();
				timerForUpdatingDots = 0f;
			}
		}
	}

	public override void Open(Action screenOpenedAction = null) {
		base.Open(screenOpenedAction);
		InstantiateTutorials();
		loadingStaticTextLabel.text = loadingTutorialsSettings.LoadingLabel;
		tipStaticTextLabel.text = loadingTutorialsSettings.TipLabel;
		SetActiveLoadingText(isActive: true);
		// With no tutorials the loop is skipped, since StartTutorialAnimation indexes into the
		// list.
		if (animatedTutorials.Count > 0) {
			SetStartTutorialIndex();
			StartTutorialAnimation();
		}
	}

	public void ShowExitButton() {
		exitButtonGameObject.IfNotNull()?.SetActive(value: true);
	}

	public void HideExitButton() {
		exitButtonGameObject.IfNotNull()?.SetActive(value: false);
	}

	public void HideLoadingText() {
		SetActiveLoadingText(isActive: false);
	}

	/// <summary>
	/// Writes the current count as dots, then advances it and wraps to zero after MaxNumberOfDots,
	/// so the label cycles through "", ".", "..", "...".
	/// </summary>
	private void UpdateLoadingDotsText() {
		dynamicLoadingTextLabel.text = new string('.', numberOfDotsInLoadingText);
		numberOfDotsInLoadingText++;
		if (numberOfDotsInLoadingText > MaxNumberOfDots) {
			numberOfDotsInLoadingText = 0;
		}
	}

	private void InstantiateTutorials() {
		LoadingTutorialsSettings.TutorialData[] tutorialDataArray = loadingTutorialsSettings.TutorialDataArray;
		if (tutorialDataArray == null) {
			return;
		}
		for (int i = 0; i < tutorialDataArray.Length; i++) {
			LoadingTutorialsSettings.TutorialData tutorialData = tutorialDataArray[i];
			if (tutorialData.TutorialGameObject != null) {
				GameObject gameObject = UnityEngine.Object.Instantiate(tutorialData.TutorialGameObject, animatedTutorialsParentRectTransform);
				PlayableDirector component = gameObject.GetComponent<PlayableDirector>();
				if (component != null) {
					gameObject.SetActive(value: false);
					animatedTutorials.Add(new AnimatedTutorialData(component, tutorialData.TutorialTip ?? string.Empty));
				}
			}
		}
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index lands in 0 to
	/// Count-1.
	/// </summary>
	private void SetStartTutorialIndex() {
		tutorialIndex = UnityEngine.Random.Range(0, animatedTutorials.Count);
	}

	private void StartTutorialAnimation() {
		// The index is advanced before use, so the first clip is the one after the random start.
		// For example, with three tutorials and a start of 2, playback begins at index 0.
		SetNextTutorialIndex();
		AnimatedTutorialData animatedTutorialData = animatedTutorials[tutorialIndex];
		PlayableDirector tutorialPlayableDirector = animatedTutorialData.TutorialPlayableDirector;
		SetTipText(animatedTutorialData.TutorialTipText);
		// The stop handler is attached before Play so the clip's end is caught, and the object is
		// activated because every instance was deactivated when it was instantiated.
		tutorialPlayableDirector.stopped += Director_stopped;
		tutorialPlayableDirector.gameObject.SetActive(value: true);
		tutorialPlayableDirector.Play();
	}

	private void SetNextTutorialIndex() {
		tutorialIndex++;
		if (tutorialIndex >= animatedTutorials.Count) {
			tutorialIndex = 0;
		}
	}

	private void SetTipText(string tipText) {
		dynamicTipTextLabel.text = tipText;
	}

	private void SetActiveLoadingText(bool isActive) {
		isLoadingTextNeeded = isActive;
		loadingTextContainer.SetActive(isActive);
	}

	private void Director_stopped(PlayableDirector playableDirector) {
		// Unsubscribing first keeps a director from gaining a second handler when it is replayed,
		// as when a single tutorial replays itself.
		playableDirector.stopped -= Director_stopped;
		playableDirector.gameObject.SetActive(value: false);
		StartTutorialAnimation();
	}
}
