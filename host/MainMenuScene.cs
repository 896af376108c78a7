// Unity's part: the MainMenu (and MainMenuDemo) and ControllerMapper scenes, built in code as the scene files would hold them:
// canvases, texts and buttons wired to the scripts, selected through the EventSystem (art is a blank placeholder).
using System;
using LanleLia.Video;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MainMenuScene
{
	/// <summary>
	/// Build fills every screen field of the MainMenuManager it adds to a root canvas, each screen
	/// a CanvasGroup under that canvas. Only Background, Planet, Title and PressA start shown. The
	/// local functions below capture m and r, so they must be declared inside this method.
	/// </summary>
	public static void Build()
	{
		GameObject root = UI("MainMenuCanvas", null);
		root.AddComponent<Canvas>();
		MainMenuManager m = root.AddComponent<MainMenuManager>();
		Transform r = root.transform;
		m.starSpeed = 0.25f;
		m.menuMusic = new GameObject("MenuMusic").AddComponent<AudioSource>();
		m.backgroundParticles = new GameObject("BackgroundParticles");
		m.occhiettiCam = new GameObject("OcchiettiCam");
		m.occhiettiCam.SetActive(false);
		// Nothing is first-selected here, so no button holds focus until the menu scripts select
		// one.
		m.eventSys = Events(null);
		m.backgroundCanvasGroup = Group("Background", r, true);
		m.planetCanvasGroup = Group("Planet", r, true);
		m.titleCanvasGroup = Group("Title", r, true);
		CurveAnimator logo = UI("Logo", m.titleCanvasGroup.transform).AddComponent<CurveAnimator>();
		// The curve rises from 0 to 1 at time 0.5 and falls back to 0 at time 1, a single hump
		// that CurveAnimator scales by amplitude 10.
		logo.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
		logo.amplitude = 10f;
		logo.speed = new Vector2(0f, 0.5f);
		// This object is created at the scene's root with no parent, outside the canvas.
		new GameObject("LevelTitle").AddComponent<Killtitle>();

		// From here on, g holds whichever screen is being filled, and each block reassigns it.
		CanvasGroup g = m.pressACanvasGroup = Group("PressA", r, true);
		m.pressAImage = UI("PressAImage", g.transform).AddComponent<Image>();
		m.pressAPressText = Label("Press", g.transform);
		m.pressAToStartText = Label("ToStart", g.transform);
		// ChangeTextColor sits on its own object with a TextMesh, not under PressA, and shifts
		// between white and clear over colorTime 1.
		ChangeTextColor blink = new GameObject("PressLabel").AddComponent<ChangeTextColor>();
		blink.thisText = blink.gameObject.AddComponent<TextMesh>();
		blink.colorTime = 1f;
		blink.colorStart = Color.white;
		blink.colorEnd = Color.clear;

		g = m.mainMenuCanvasGroup = Group("MainMenu", r, false);
		// These buttons sit in column 0 on rows 0 to 3, so their y positions are 0, -60, -120 and
		// -180.
		m.main_playButtonText = Button(g, "Play", 0, 0, m.Main_ButtonPlay);
		m.main_optionsButtonText = Button(g, "Options", 0, 1, m.Main_ButtonOptions);
		m.main_creditsButtonText = Button(g, "Credits", 0, 2, m.Main_ButtonCredits);
		m.main_exitButtonText = Button(g, "Exit", 0, 3, m.Main_ButtonExit);

		g = m.creditsCanvasGroup = Group("Credits", r, false);
		m.credits_scrollRect = UI("CreditsScroll", g.transform).AddComponent<ScrollRect>();
		// The credits text is parented to the scroll rect rather than to g, so it lives inside the
		// scrolled area.
		m.credits_text = Label("CreditsText", m.credits_scrollRect.transform);
		m.credits_backButtonText = Button(g, "Back", 0, 5, m.Credits_BackButton);

		g = m.playCanvasGroup = Group("Play", r, false);
		// Each lambda passes a fixed slot number, so all four buttons share one handler that tells
		// slots apart by its argument.
		m.play_slotNumber1ButtonText = Button(g, "Slot1", 0, 0, () => m.Play_SlotSelectionButtons(1));
		m.play_slotNumber2ButtonText = Button(g, "Slot2", 0, 1, () => m.Play_SlotSelectionButtons(2));
		m.play_slotNumber3ButtonText = Button(g, "Slot3", 0, 2, () => m.Play_SlotSelectionButtons(3));
		m.play_slotNumber4ButtonText = Button(g, "Slot4", 0, 3, () => m.Play_SlotSelectionButtons(4));
		m.play_copyButtonText = Button(g, "Copy", 0, 4, m.Play_CopyButton);
		m.play_eraseButtonText = Button(g, "Erase", 0, 5, m.Play_EraseButton);
		m.play_backButtonText = Button(g, "Back", 0, 6, m.Play_BackButton);

		g = m.eraseCanvasGroup = Group("Erase", r, false);
		m.erase_slotNumber1ButtonText = Button(g, "Slot1", 0, 0, () => m.Erase_SlotSelectionButtons(1));
		m.erase_slotNumber2ButtonText = Button(g, "Slot2", 0, 1, () => m.Erase_SlotSelectionButtons(2));
		m.erase_slotNumber3ButtonText = Button(g, "Slot3", 0, 2, () => m.Erase_SlotSelectionButtons(3));
		m.erase_slotNumber4ButtonText = Button(g, "Slot4", 0, 3, () => m.Erase_SlotSelectionButtons(4));
		m.erase_backButtonText = Button(g, "Back", 0, 4, m.Erase_BackButton);
		// Confirm parents its group to r, not to Erase, so the dialog's alpha and interactivity
		// don't follow the Erase group's.
		m.confirmEraseCanvasGroup = Confirm("ConfirmErase", out m.confirmErase_ExplanationText, out m.confirmErase_yesButtonText, out m.confirmErase_noButtonText, m.ConfirmErase_ConfirmButtons);

		g = m.optionsCanvasGroup = Group("Options", r, false);
		m.options_langButtonText = Button(g, "Language", 0, 0, m.Options_LangButton);
		m.options_vibrationButtonText = Button(g, "Vibration", 0, 1, m.Options_VibrationButton);
		m.options_resolutionButtonText = Button(g, "Resolution", 0, 2, m.Options_ResolutionButton);
		m.options_aliasingButtonText = Button(g, "Aliasing", 0, 3, m.Options_AliasingButton);
		// Value buttons go in column 1 (x 300) on the same rows as their option buttons, e.g.
		// AliasingValue at (300, -180) beside Aliasing.
		m.options_langValueButtonText = Value("LanguageValue", 0, m.Options_LangValueButton);
		m.options_vibrationValueButtonText = Value("VibrationValue", 1, m.Options_VibrationValueButton);
		m.options_resolutionValueButtonText = Value("ResolutionValue", 2, m.Options_ResolutionValueButton);
		m.options_aliasingValueButtonText = Value("AliasingValue", 3, m.Options_AliasingValueButton);
		m.options_remapButtonText = Button(g, "Remap", 0, 4, m.Options_RemapButton);
		m.options_applyButtonText = Button(g, "Apply", 0, 5, m.Options_ApplyButton);
		m.options_backButtonText = Button(g, "Back", 0, 6, m.Options_BackButton);
		m.confirmOptionsCanvasGroup = Confirm("ConfirmOptions", out m.confirmOptions_ExplanationText, out m.confirmOptions_yesButtonText, out m.confirmOptions_noButtonText, m.ConfirmOptions_ConfirmButtons);
		m.confirmExitCanvasGroup = Confirm("ConfirmExit", out m.confirmExit_ExplanationText, out m.confirmExit_yesButtonText, out m.confirmExit_noButtonText, m.ConfirmExit_ConfirmExitButton);

		// Copy: each slot button has a CanvasGroup of its own, shown and hidden by the menu ("to" slots in a second column).
		g = m.copyCanvasGroup = Group("Copy", r, false);
		// Slot adds a CanvasGroup to each button object. The From slots start shown and the three
		// To slots start hidden, in column 1 on rows 0 to 2.
		m.copy_slotNumber1FromButtonText = Slot(Button(g, "FromSlot1", 0, 0, () => m.Copy_SlotFromButtons(1)), true);
		m.copy_slotNumber2FromButtonText = Slot(Button(g, "FromSlot2", 0, 1, () => m.Copy_SlotFromButtons(2)), true);
		m.copy_slotNumber3FromButtonText = Slot(Button(g, "FromSlot3", 0, 2, () => m.Copy_SlotFromButtons(3)), true);
		m.copy_slotNumber4FromButtonText = Slot(Button(g, "FromSlot4", 0, 3, () => m.Copy_SlotFromButtons(4)), true);
		m.copy_slotNumber1ToButtonText = Slot(Button(g, "ToSlot1", 1, 0, () => m.Copy_SlotToButtons(1)), false);
		m.copy_slotNumber2ToButtonText = Slot(Button(g, "ToSlot2", 1, 1, () => m.Copy_SlotToButtons(2)), false);
		m.copy_slotNumber3ToButtonText = Slot(Button(g, "ToSlot3", 1, 2, () => m.Copy_SlotToButtons(3)), false);
		m.copy_backButtonText = Button(g, "Back", 0, 4, m.Copy_BackButton);
		m.confirmCopyCanvasGroup = Confirm("ConfirmCopy", out m.confirmCopy_ExplanationText, out m.confirmCopy_yesButtonText, out m.confirmCopy_noButtonText, m.ConfirmCopy_ConfirmButtons);

		m.videoCanvasGroup = Group("Video", r, false);
		m.videoPlayer = m.videoCanvasGroup.gameObject.AddComponent<VideoPlayerCanvas>();
		m.loadingCanvasGroup = Group("Loading", r, false);
		m.baffoBianco = Group("BaffoBianco", r, false);
		m.baffoRosso = Group("BaffoRosso", r, false);

		// A button: its Text child is what the menu holds; Circle on it sends the canvas's name to OnCancelButton.
		Text Button(CanvasGroup canvas, string name, float column, float row, UnityAction click)
		{
			// The button object is named with a Button suffix, and its Text child takes the bare
			// name.
			GameObject b = UI(name + "Button", canvas.transform);
			// For example, column 1 and row 2 give a local position of (300, -120).
			b.transform.localPosition = new Vector3(column * 300f, row * -60f, 0f);
			b.AddComponent<Button>().onClick.AddListener(click);
			// canvas.name is the group's GameObject name, e.g. "Play" or "ConfirmErase", captured
			// per button.
			On(b.AddComponent<EventTrigger>(), EventTriggerType.Cancel, e => m.OnCancelButton(canvas.name));
			return Label(name, b.transform);
		}

		// An option's value: out of the navigation, left and right change it (MoveMenu).
		Text Value(string name, float row, UnityAction click)
		{
			// Value always builds in the options group, whatever screen it is called from.
			Text t = Button(m.optionsCanvasGroup, name, 1, row, click);
			t.transform.parent.GetComponent<Button>().navigation = new Navigation { mode = Navigation.Mode.None };
			// Unity's Move events carry an AxisEventData, so the cast gives MoveMenu the stick's
			// direction.
			On(t.transform.parent.GetComponent<EventTrigger>(), EventTriggerType.Move, e => m.MoveMenu((AxisEventData)e));
			return t;
		}

		CanvasGroup Confirm(string name, out Text explanation, out Text yes, out Text no, Action<bool> choice)
		{
			// The dialog starts hidden. Yes sits at (-300, -60) and No at (300, -60), with the
			// explanation at the origin.
			CanvasGroup c = Group(name, r, false);
			explanation = Label("Explanation", c.transform);
			// Both answers go to one handler, which receives true for Yes and false for No.
			yes = Button(c, "Yes", -1, 1, () => choice(true));
			no = Button(c, "No", 1, 1, () => choice(false));
			return c;
		}
	}

	/// <summary>
	/// The Done button becomes the EventSystem's first selection, so it has focus as soon as the
	/// scene starts.
	/// </summary>
	public static void BuildControllerMapper()
	{
		GameObject root = UI("ControllerMapperCanvas", null);
		root.AddComponent<Canvas>();
		ControllerMapperSetup setup = root.AddComponent<ControllerMapperSetup>();
		setup.planetCanvasGroup = Group("Planet", root.transform, true);
		setup.starSpeed = 0.25f;
		GameObject done = UI("DoneButton", root.transform);
		done.AddComponent<Button>().onClick.AddListener(setup.DoneButton);
		Label("Done", done.transform).text = "Done";
		Events(done);
	}

	static GameObject UI(string name, Transform parent)
	{
		// The RectTransform is added at construction so the object is UI from the start. A null
		// parent leaves it at the scene root.
		GameObject go = new GameObject(name, typeof(RectTransform));
		// With worldPositionStays false, the local position set afterwards is relative to the
		// parent.
		go.transform.SetParent(parent, false);
		return go;
	}

	static CanvasGroup Group(string name, Transform parent, bool shown) { return Group(UI(name, parent), shown); }

	static CanvasGroup Group(GameObject go, bool shown)
	{
		CanvasGroup g = go.AddComponent<CanvasGroup>();
		// A hidden group is both transparent and out of input: it blocks no raycasts and its
		// buttons are not interactable.
		g.alpha = shown ? 1f : 0f;
		g.interactable = g.blocksRaycasts = shown;
		return g;
	}

	static Text Label(string name, Transform parent) { return UI(name, parent).AddComponent<Text>(); }

	static Text Slot(Text label, bool shown)
	{
		// label's parent is the button object that Button created, so the group covers the whole
		// button.
		Group(label.transform.parent.gameObject, shown);
		return label;
	}

	static void On(EventTrigger trigger, EventTriggerType id, UnityAction<BaseEventData> call)
	{
		// Each call adds a new entry, so calling it twice with the same id makes both callbacks
		// run.
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
		entry.callback.AddListener(call);
		trigger.triggers.Add(entry);
	}

	// The scene's EventSystem, with Rewired's UI input module reading the game's actions.
	static EventSystem Events(GameObject firstSelected)
	{
		GameObject go = new GameObject("EventSystem");
		EventSystem events = go.AddComponent<EventSystem>();
		events.firstSelectedGameObject = firstSelected;
		// These strings are Rewired action names. Circle is the cancel button whose Cancel events
		// reach the triggers that Button adds.
		RewiredStandaloneInputModule input = go.AddComponent<RewiredStandaloneInputModule>();
		input.horizontalAxis = "LeftStickHorizontal";
		input.verticalAxis = "LeftStickVertical";
		input.submitButton = "Cross";
		input.cancelButton = "Circle";
		return events;
	}
}
