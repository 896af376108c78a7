/*
 * Runs the title-screen menu: a "press start" screen, then a main page that leads to play, copy,
 * erase, options, credits and exit pages, each with its own CanvasGroup. Each page change sets
 * m_menuStatus first and then calls switchCanvas, because switchCanvas calls ResetSelection, which
 * picks the focused button from that status. Save slots 1 to 4 are read through SaveClass and
 * written through the save manager. Option values are read from GameClass into index fields,
 * changed with left/right input, and written back only on confirmation. Choosing a slot starts an
 * async scene load that Update activates once loading has stalled at its ready point and, for a
 * new game, the intro video has ended.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LanleLia.Utility;
using LanleLia.Text;
using LanleLia;
using LanleLia.Save;
using LanleLia.Controller;
using LanleLia.Video;
using LanleLia.Presence;

/// <summary>
/// Every page handler depends on canvas names and on the m_menuStatus value set just before
/// switchCanvas, so keep the two in step when adding a page.
/// </summary>
public class MainMenuManager : MonoBehaviour {
	
	//NEW SLOT SYSTEM
	public MenuStatus m_menuStatus;
	/// <summary>
	/// Faded to silence by StartGame once a slot is chosen.
	/// </summary>
	public AudioSource menuMusic;
	
	//Sfondo
	[Header("Scene")]
	public CanvasGroup backgroundCanvasGroup;
	/// <summary>
	/// Its alpha is driven every frame by Update, so values set in the inspector are overwritten.
	/// </summary>
	public CanvasGroup planetCanvasGroup;
	public GameObject backgroundParticles;
	public CanvasGroup titleCanvasGroup;
	public CanvasGroup gamertagCanvasGroup;
	
	//Press A
	[Header("Press A")]
	public CanvasGroup pressACanvasGroup; //used as "press start"
	/// <summary>
	/// Update pulses this image's alpha while on the press-start screen, and Start replaces its
	/// sprite with the "Cross" icon.
	/// </summary>
	public Image	pressAImage;
	
	public Text 	pressAPressText;
	public Text 	pressAToStartText;
	
	//Menu principale
	[Header("Main menu")]
	public CanvasGroup mainMenuCanvasGroup; //main category menu, where you can choose play, options, credits, exit
	
	public Text		main_playButtonText;
	public Text 	main_optionsButtonText;
	public Text 	main_creditsButtonText;
	public Text	main_exitButtonText;
	
	//Crediti
	[Header("Credits")]
	public CanvasGroup creditsCanvasGroup;
	public Text	credits_backButtonText;
	/// <summary>
	/// Scrolled automatically by Update while the credits page is open, after Main_ButtonCredits
	/// resets it to the top.
	/// </summary>
	public ScrollRect credits_scrollRect;
	public Text credits_text;
	
	//Play
	[Header("Play")]
	public CanvasGroup playCanvasGroup;
	/// <summary>
	/// Each slot label's parent is the button itself, and the code reaches that button through
	/// transform.parent for focus and activation.
	/// </summary>
	public Text 	play_slotNumber1ButtonText;
	public Text 	play_slotNumber2ButtonText;
	public Text 	play_slotNumber3ButtonText;
	public Text 	play_slotNumber4ButtonText;
	public Text 	play_copyButtonText;
	public Text 	play_eraseButtonText;
	public Text 	play_backButtonText;
	
	//Elimina
	[Header("Erase")]
	public CanvasGroup eraseCanvasGroup; //erase savegame page, template similar to play
	/// <summary>
	/// updateSlots deactivates the parent button of each erase label whose slot is empty, so only
	/// full slots can be erased.
	/// </summary>
	public Text		erase_slotNumber1ButtonText;
	public Text		erase_slotNumber2ButtonText;
	public Text		erase_slotNumber3ButtonText;
	public Text		erase_slotNumber4ButtonText;
	public Text		erase_backButtonText;
	
	//Conferma elimina
	[Header("Confirm erase")]
	public CanvasGroup confirmEraseCanvasGroup; //erase confirmation page
	public Text		confirmErase_ExplanationText;
	public Text		confirmErase_yesButtonText;
	public Text		confirmErase_noButtonText;

	//Opzioni
	[Header("Options")]
	public CanvasGroup optionsCanvasGroup; //options menu, where you can choose language, vibration, leave options
	
	public Text 	options_langButtonText; //title
	public Text 	options_vibrationButtonText;
	public Text 	options_resolutionButtonText;
	public Text 	options_aliasingButtonText;
	
	/// <summary>
	/// Value labels show the entry at the matching index field (langIndex, vibIndex, resIndex,
	/// aliasIndex), and MoveMenu finds them by their parent button's name.
	/// </summary>
	public Text 	options_langValueButtonText; //value options
	public Text 	options_vibrationValueButtonText;
	public Text 	options_resolutionValueButtonText;
	public Text 	options_aliasingValueButtonText;
	
	
	public Text 	options_remapButtonText; //remap controller
	public Text 	options_applyButtonText;
	public Text 	options_backButtonText;
	
	//Conferma opzioni
	[Header("Confirm options")]
	public CanvasGroup confirmOptionsCanvasGroup; //confirm apply button in option menu
	public Text		confirmOptions_ExplanationText;
	public Text		confirmOptions_yesButtonText;
	public Text		confirmOptions_noButtonText;

	//Conferma uscita
	[Header("Confirm exit")]
	public CanvasGroup confirmExitCanvasGroup; //confirm exit from game
	public Text		confirmExit_ExplanationText;
	public Text		confirmExit_yesButtonText;
	public Text		confirmExit_noButtonText;
	
	//New menu add
	[Header("Copy")]
	public CanvasGroup copyCanvasGroup; //new save feature
	/// <summary>
	/// Each source label's parent carries a CanvasGroup that is shown when the slot is full and
	/// hidden when empty.
	/// </summary>
	public Text copy_slotNumber1FromButtonText;
	public Text	copy_slotNumber2FromButtonText;
	public Text	copy_slotNumber3FromButtonText;
	public Text	copy_slotNumber4FromButtonText;
	/// <summary>
	/// Only three destination buttons exist, because the source slot is left out;
	/// Copy_SlotFromButtons relabels them with the other three slot numbers in ascending order.
	/// </summary>
	public Text	copy_slotNumber1ToButtonText;
	public Text	copy_slotNumber2ToButtonText;
	public Text	copy_slotNumber3ToButtonText;
	public Text copy_backButtonText;
	
	//Conferma copia
	[Header("Confirm copy")]
	public CanvasGroup confirmCopyCanvasGroup; //new confirm copy from-to
	public Text		confirmCopy_ExplanationText;
	public Text		confirmCopy_yesButtonText;
	public Text		confirmCopy_noButtonText;
	
	//Video
	[Header("Video player")]
	public CanvasGroup	videoCanvasGroup;
	/// <summary>
	/// StartGame plays the intro through it for an empty slot, and Update polls isPlayFinished
	/// before allowing the new scene.
	/// </summary>
	public VideoPlayerCanvas videoPlayer;
	
	//Loading area
	[Header("Loading area")]
	public CanvasGroup	loadingCanvasGroup;
	/// <summary>
	/// Turned off when the intro video plays and turned on when an existing save is loaded.
	/// </summary>
	public GameObject occhiettiCam;

	//Xbox Specific
	[Header("Xbox Specific")]
	public CanvasGroup	confirmStart_canvasGroup;
	public Text			confirmStart_explanationText;
	public Text			confirmStart_cancelButtonText;
	public Text			confirmStart_continueButtonText;

	//General variables
	[Header("General variables")]
	public EventSystem eventSys;
	/// <summary>
	/// Frequency in cycles per second of the planet and press-start pulses; with 0.5 one full pulse
	/// takes 2 seconds.
	/// </summary>
	public float starSpeed;
	
	/// <summary>
	/// showCanvas recognises these two groups by name and only changes their alpha, never their
	/// interactivity; white is shown on most pages and red on the erase page.
	/// </summary>
	public CanvasGroup baffoBianco;
	public CanvasGroup baffoRosso;

	/// <summary>
	/// Slot shared by erase and play: Erase_SlotSelectionButtons stores the slot to erase here, and
	/// StartGame stores the slot being played.
	/// </summary>
	private int selectedSlot;
	/// <summary>
	/// Source and destination of a copy, both as real slot numbers 1 to 4; selectedSlotTo is
	/// derived from the destination button index in Copy_SlotToButtons.
	/// </summary>
	private int selectedSlotFrom;
	private int selectedSlotTo;
	private TextManager textManager;

	//RISOLUZIONE
	private string[] resolutions;
	/// <summary>
	/// Index into resolutions; it keeps its old value, 0 on first run, when no entry of
	/// Screen.resolutions matches the wanted size.
	/// </summary>
	private int resIndex;
	//LINGUA
	private string[] supportedLanguages;
	/// <summary>
	/// Index into supportedLanguages, reset to the current language each time updateOptionTexts
	/// runs.
	/// </summary>
	private int langIndex;
	
	/// <summary>
	/// Two localized labels: index 0 means on and index 1 means off, matching the value stored in
	/// GameClass.vibration.
	/// </summary>
	private string[] vibration;
	private int vibIndex;

	/// <summary>
	/// Labels for anti-aliasing, where index 0, 1, 2 and 3 map to 0, 2, 4 and 8 samples in
	/// updateOptionTexts.
	/// </summary>
	private string[] aliasing;
	private int aliasIndex;

	/// <summary>
	/// Set once by StartGame, which then ignores further slot choices; Update checks asyncLoad only
	/// after this is true.
	/// </summary>
	private bool gameStarted;
	/// <summary>
	/// True when the chosen slot was empty, so the intro video must finish before the scene is
	/// activated.
	/// </summary>
	private bool firstStart;
	/// <summary>
	/// Scene load started with activation held back, released by Update.
	/// </summary>
	private AsyncOperation asyncLoad;

	private ControllerManager linkToControllerManager;
	private SaveManager linkToSaveManager;

	/// <summary>
	/// False while the copy page asks for a source slot and true while it asks for a destination;
	/// the back and cancel handlers use it to step back to source choice instead of leaving the
	/// page.
	/// </summary>
	private bool copy_phase;
	
	public GameObject lanleLiaManagerPrefab;

	public MainMenuManager() {
		
	}

	// Awake is called once before game start.
	public virtual void Awake()
	{
	}
	
	// Start is called once at the beginning, when playing the game.
	public virtual void Start()
	{
		//Start the Presence Manager
		LanleLiaManager.presenceManagerInstance.SetDataPresence(1);
		
		// Shows the pointer, since the press-start screen also accepts a mouse click.
		Cursor.visible = true;
		
		// The menu always opens on the press-start screen, and Update only accepts the start input
		// in this state.
		m_menuStatus = MenuStatus.pressa;
				
		// Fetched before updateTexts, which reads every label and font from it.
		textManager = TextManager.GetInstance();

		// Must run before updateTexts, because updateOptionTexts reads vibration, aliasing and
		// resolution from GameClass.
		GameClass.LoadParameters();
		
		// Cached here because Update polls the controller manager every frame and the erase, copy
		// and options handlers save through the save manager.
		linkToControllerManager = LanleLiaManager.controllerManagerInstance;
		linkToSaveManager = LanleLiaManager.saveManagerInstance;
				
		// The press-start prompt shows the icon the icon manager returns for "Cross".
		pressAImage.sprite = LanleLiaManager.iconManagerInstance.GetIcon("Cross");
				
		// Fills all labels and also applies the stored resolution and anti-aliasing at startup,
		// since updateOptionTexts sets both.
		updateTexts ();
	}
	
	// Upadtes is called once per frame
	public virtual void Update()
	{
		//Trasparenza
		planetCanvasGroup.alpha = (Mathf.Sin (2*Mathf.PI* Time.time*starSpeed) +1 )  * 0.25f;		
		
		// Unity stops AsyncOperation.progress at 0.9 while allowSceneActivation is false, so a
		// progress above 0.89 means the scene is loaded and waiting to be switched on.
		if (gameStarted)
			if (firstStart) {
				// For a new game the scene is held until the intro video has ended, even if
				// loading finished earlier.
				if (asyncLoad.progress > 0.89f && videoPlayer.isPlayFinished ())
					asyncLoad.allowSceneActivation = true;
			}
			else
				if (asyncLoad.progress > 0.89f)
					asyncLoad.allowSceneActivation = true;



        // Only the credits and press-start states animate here; all other pages are driven by
        // button callbacks.
        if (m_menuStatus == MenuStatus.credits)
        {
            // Scrolls downward at 0.015 of the content per second, so going from the top (1) to
            // the bottom (0) takes about 67 seconds.
            credits_scrollRect.verticalNormalizedPosition -= Time.deltaTime * 0.015f;
        }
        else if (m_menuStatus == MenuStatus.pressa)
        {
			// Same wave as the planet but without the 0.25 factor, so this alpha swings between 0
			// and 2 instead of 0 and 0.5.
			float newAlpha = (Mathf.Sin (2*Mathf.PI* Time.time*starSpeed) +1 );
			Color newColor = pressAImage.color;
			newColor.a = newAlpha;
			pressAImage.color = newColor;
			
            // Any mouse click, any touch or the controller's cross button leaves the press-start
            // screen.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 || linkToControllerManager.TriggeredCrossButton())
            {
                // switchCanvas runs ResetSelection while the status is still pressa, which matches
                // no case, so no button is focused by this call.
                switchCanvas(pressACanvasGroup, mainMenuCanvasGroup);

                // The status changes only after the switch, which is why ResetSelection is called
                // again below.
                m_menuStatus = MenuStatus.main;

                // The white baffoBianco decoration appears together with the main menu and is
                // hidden again when cancel returns to press-start.
                showCanvas(baffoBianco);
                // Now that the status is main, this focuses the Play button.
                ResetSelection();

            }
        }
			
	}
	
	//Metodi spostamento menu
	
	/// <summary>
	/// Updates the texts.
	/// This method is called once before to start the game, in order to change the main menu language
	/// </summary>
	public virtual void updateTexts()
	{
		// Option and slot labels are rebuilt first, so the current indices and slot states are in
		// place before the fixed labels are set.
		updateOptionTexts ();
		updateSlots ();
		// GetComponentsInChildren without arguments returns only active children, so the font goes
		// to objects that are active at this moment.
		Text[] textComps = GetComponentsInChildren<Text> ();

		// Every active child Text gets the current language's font, so scripts that may need other
		// glyphs render correctly after a language change.
		for (int i=0; i<textComps.Length; i++)
			textComps [i].font = textManager.GetCurrentFont ();
			
		// The press-start prompt is split into two texts, "Press" and "ToStart", with the cross
		// icon shown between them.
		pressAPressText.text = textManager.GetText ("Press");
		pressAToStartText.text = textManager.GetText ("ToStart");
		
		main_playButtonText.text = textManager.GetText ("Play");
		main_optionsButtonText.text = textManager.GetText ("Options");
		main_creditsButtonText.text = textManager.GetText ("Credits");
		play_copyButtonText.text = textManager.GetText ("Copy");
		play_eraseButtonText.text = textManager.GetText ("Erase");
		play_backButtonText.text = textManager.GetText ("Back");
		erase_backButtonText.text = textManager.GetText ("Back");
		copy_backButtonText.text = textManager.GetText ("Back");
		options_backButtonText.text = textManager.GetText ("Back");
		
		options_langButtonText.text = textManager.GetText ("Language");
		options_vibrationButtonText.text = textManager.GetText ("Vibration");
		options_resolutionButtonText.text = textManager.GetText ("Resolution");
		options_aliasingButtonText.text = textManager.GetText ("Aliasing");
		options_applyButtonText.text = textManager.GetText ("Apply");
		
		confirmErase_yesButtonText.text = textManager.GetText ("Yes");
		confirmErase_noButtonText.text = textManager.GetText ("No");
		confirmOptions_yesButtonText.text = textManager.GetText ("Yes");
		confirmOptions_noButtonText.text = textManager.GetText ("No");

		confirmOptions_ExplanationText.text = textManager.GetText ("ConfirmApply");
			
		confirmExit_yesButtonText.text = textManager.GetText ("Yes");
		confirmExit_noButtonText.text = textManager.GetText ("No");
		confirmExit_ExplanationText.text = textManager.GetText ("ConfirmExit");
		
		confirmCopy_yesButtonText.text = textManager.GetText ("Yes");
		confirmCopy_noButtonText.text = textManager.GetText ("No");
		
		credits_text.text = textManager.GetCredits();
		credits_backButtonText.text = textManager.GetText ("Back");

		//Rimappatura controlli
		main_exitButtonText.transform.parent.gameObject.SetActive(true);
		// The exit and remap buttons are switched on here every time the texts are refreshed.
		options_remapButtonText.transform.parent.gameObject.SetActive(true);

		main_exitButtonText.text = textManager.GetText ("Exit");
		options_remapButtonText.text = textManager.GetText("RemapControl");

	}
	
	/// <summary>
	/// Updates the option texts 
	/// This method is used to update option values uin accord with the already selected.
	/// </summary>
	public virtual void updateOptionTexts()
	{
		//Lingua
		supportedLanguages = textManager.GetSupportedLanguages ();
		// Reading the index from the text manager drops any language choice that was scrolled to
		// but never confirmed.
		langIndex = textManager.GetCurrentLanguageIndex ();
		// supportedLanguages holds the display words, and ConfirmOptions_ConfirmButtons passes the
		// selected word back to setLanguageByDisplayWord.
		options_langValueButtonText.text = supportedLanguages [langIndex];
		
		//Vibrazione
		
		vibration = new string[2];
		
		// Built on every refresh so the on/off words follow the current language.
		vibration [0] = textManager.GetText ("VibrationOn");
		vibration [1] = textManager.GetText ("VibrationOff");
		
		// With no stored vibration setting, the default is index 0, "on", and it is written back
		// into GameClass.
		if(GameClass.vibration==null) {
			vibIndex = 0;
			GameClass.vibration = vibIndex;
		} else 
			vibIndex = GameClass.vibration;
			
		// vibIndex must be 0 or 1 here, the only indices of the two-entry array.
		options_vibrationValueButtonText.text = vibration [vibIndex];
		
		//Anti-aliasing
		aliasing = new string[4];
		
		// Only index 0 is localized; the other labels are sample counts that read the same in
		// every language.
		aliasing[0] = textManager.GetText ("No");
		aliasing[1] = "2x";
		aliasing[2] = "4x";
		aliasing[3] = "8x";
		
		// With no stored setting, anti-aliasing defaults to index 2, that is 4x.
		if(GameClass.aliasing==null) {
			aliasIndex = 2;
			options_aliasingValueButtonText.text = aliasing [aliasIndex];
			GameClass.aliasing = aliasIndex;
		} else {
			aliasIndex = GameClass.aliasing;
			options_aliasingValueButtonText.text = aliasing [aliasIndex];
		}
		
		// Applies the stored choice to the renderer right away, so the quality setting follows
		// GameClass on every refresh and not only on confirmation.
		if(aliasIndex==0)
			QualitySettings.antiAliasing = 0;
		else if(aliasIndex==1)
			QualitySettings.antiAliasing = 2;
		else if(aliasIndex==2)
			QualitySettings.antiAliasing = 4;
		else if(aliasIndex==3)
			QualitySettings.antiAliasing = 8;


		
		
		//Risoluzione
		Resolution[] resol_try = Screen.resolutions;
		// One "WIDTHxHEIGHT" label per mode the display reports, in the same order as
		// Screen.resolutions.
		resolutions = new string[resol_try.Length];
		int i = 0;
		
		// A stored resolution of 0x0 means none has been saved yet, so the display's current mode
		// is taken as the choice.
		if(GameClass.resolution.width == 0 && GameClass.resolution.height == 0) {
			for (i = 0 ; i < resol_try.Length; i++) {
				OnScreenLog.Add(i+" "+resol_try[i].ToString());
				// The loop does not break, so when a size is listed several times at different
				// refresh rates the last match sets resIndex.
				if(resolutionEquals(Screen.currentResolution,resol_try[i])) {
					resIndex = i;
				}
				
				// For example a 1920 by 1080 mode becomes "1920x1080", the form
				// ConfirmOptions_ConfirmButtons later splits on 'x'.
				resolutions[i] = resol_try[i].width+"x"+resol_try[i].height;
			}
			// Shows the label at resIndex; if nothing matched, resIndex keeps its previous value.
			options_resolutionValueButtonText.text = resolutions [resIndex];
			
			// Stores the current mode so later runs take the matching branch below.
			GameClass.resolution = Screen.currentResolution;
		
		} else {
			// With a saved resolution, the index is found by width and height only, through
			// resolutionEquals.
			for (i = 0 ; i < resol_try.Length; i++) {
				if(resolutionEquals(GameClass.resolution,resol_try[i])) {
					resIndex = i;
				}
				
				resolutions[i] = resol_try[i].width+"x"+resol_try[i].height;
			}
			options_resolutionValueButtonText.text = resolutions [resIndex];
		}
		
		// Reapplies the chosen mode in full screen at 60 Hz on every refresh, including each time
		// the options page is opened.
		Screen.SetResolution(resol_try[resIndex].width,resol_try[resIndex].height,true,60);

		// aggiorniamo
		GameClass.SaveParameter ();

		
	}
	
	/// <summary>
	/// Rebuilds the slot labels of the play, copy and erase pages from the stored state of slots 1
	/// to 4, and is called after every erase or copy.
	/// </summary>
	public virtual void updateSlots()
	{
		// CheckStatusSlot is true when the slot holds a save.
		if(SaveClass.CheckStatusSlot(1)) {
			// "%1%" becomes the slot number and "%2%" its completion percentage; for slot 1 at 35
			// the result reads the template with "1" and "35" filled in.
			play_slotNumber1ButtonText.text = textManager.GetText ("SaveSlotFull").Replace("%1%","1").Replace("%2%",SaveClass.GetGamePercentageForSlot(1).ToString());
			copy_slotNumber1FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","1");
			erase_slotNumber1ButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","1");
			erase_slotNumber1ButtonText.transform.parent.gameObject.SetActive(true);
		} else {
			// An empty slot shows the empty template, which still starts a new game when chosen.
			play_slotNumber1ButtonText.text = textManager.GetText ("SaveSlotEmpty").Replace("%1%","1");
			copy_slotNumber1FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","1");
			// The erase button is hidden for empty slots, so an empty slot cannot be picked for
			// erasing.
			erase_slotNumber1ButtonText.transform.parent.gameObject.SetActive(false);
		}
		
		if(SaveClass.CheckStatusSlot(2)) {
			play_slotNumber2ButtonText.text = textManager.GetText ("SaveSlotFull").Replace("%1%","2").Replace("%2%",SaveClass.GetGamePercentageForSlot(2).ToString());
			copy_slotNumber2FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","2");
			erase_slotNumber2ButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","2");
			erase_slotNumber2ButtonText.transform.parent.gameObject.SetActive(true);
		} else {
			play_slotNumber2ButtonText.text = textManager.GetText ("SaveSlotEmpty").Replace("%1%","2");
			copy_slotNumber2FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","2");
			erase_slotNumber2ButtonText.transform.parent.gameObject.SetActive(false);
		}
		
		if(SaveClass.CheckStatusSlot(3)) {
			play_slotNumber3ButtonText.text = textManager.GetText ("SaveSlotFull").Replace("%1%","3").Replace("%2%",SaveClass.GetGamePercentageForSlot(3).ToString());
			copy_slotNumber3FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","3");
			erase_slotNumber3ButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","3");
			erase_slotNumber3ButtonText.transform.parent.gameObject.SetActive(true);
		} else {
			play_slotNumber3ButtonText.text = textManager.GetText ("SaveSlotEmpty").Replace("%1%","3");
			copy_slotNumber3FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","3");
			erase_slotNumber3ButtonText.transform.parent.gameObject.SetActive(false);
		}
		
		if(SaveClass.CheckStatusSlot(4)) {
			play_slotNumber4ButtonText.text = textManager.GetText ("SaveSlotFull").Replace("%1%","4").Replace("%2%",SaveClass.GetGamePercentageForSlot(4).ToString());
			copy_slotNumber4FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","4");
			erase_slotNumber4ButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","4");
			erase_slotNumber4ButtonText.transform.parent.gameObject.SetActive(true);
		} else {
			play_slotNumber4ButtonText.text = textManager.GetText ("SaveSlotEmpty").Replace("%1%","4");
			copy_slotNumber4FromButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","4");
			erase_slotNumber4ButtonText.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Switchs the canvas. Used to change the step in main menu
	/// </summary>
	/// <param name="oldOne">Old CanvasGroup.</param>
	/// <param name="newOne">New  CanvasGroup.</param>
	public virtual void switchCanvas(CanvasGroup oldOne, CanvasGroup newOne) //passaggio da un canvas all'altro nel menù
	{
		// The new page is shown before the old one is hidden, so there is no frame with neither
		// page visible.
		if (newOne != null)
			showCanvas (newOne);
		
		// Focus is reset only on a real page change; calls with a null side just show or hide one
		// group without moving focus.
		if (newOne != null && oldOne != null)
			ResetSelection ();
		
		// Hiding runs as a coroutine because hideCanvas waits a frame before turning interactivity
		// off.
		if(oldOne != null) 
			StartCoroutine(hideCanvas (oldOne));
		
	}
	
	/// <summary>
	/// Sets the canvas as visible
	/// </summary>
	/// <param name="newOne">New CanvasGroup.</param>
	public virtual void showCanvas(CanvasGroup newOne)
	{
		
		// Only alpha changes for the decoration groups; every other group also becomes
		// interactable and blocks raycasts.
		newOne.alpha = 1.0f;
		
		// These decoration groups are recognised by their object names, so renaming them in the
		// scene makes them interactive.
		if(! newOne.name.Equals ("BaffoBianco") && ! newOne.name.Equals ("BaffoRosso")) {
			newOne.interactable = true;
			newOne.blocksRaycasts = true;
		}
	}
	
	/// <summary>
	/// Sets the canvas as invisible
	/// </summary>
	/// <param name="oldOne">Old CanvasGroup.</param>
	public virtual IEnumerator hideCanvas(CanvasGroup oldOne)
	{
		// Alpha and raycast blocking change at once, so the group disappears and stops taking
		// pointer input in the same frame.
		oldOne.alpha = 0.0f;
		
		oldOne.blocksRaycasts = false;
		// interactable is turned off one frame later, so the group stays interactable though
		// hidden for that frame.
		yield return null;
		oldOne.interactable = false;
		

	}
	
	/// <summary>
	/// Fade to show canvas
	/// </summary>
	/// <param name="canv">Canvas.</param>
	/// <param name="alphaStart">Alpha start.</param>
	/// <param name="alphaEnd">Alpha end.</param>
	/// <param name="t">The transaction time.</param>
	public virtual IEnumerator fadeCanvas(CanvasGroup canv,float alphaStart, float alphaEnd, float t)
	{
		// i is the lerp fraction, advanced until it reaches 1.
		float i = 0.0f;
		// t is a rate in units per second, not a duration: the fade lasts 1/t seconds, so t = 0.5
		// takes 2 seconds.
		float rate = t;
		// With t = 0 or less, i never grows and the loop never ends.
		while ( i < 1.0f )
		{
			// On the last step i can pass 1; Mathf.Lerp clamps the fraction, so the alpha stops
			// exactly at alphaEnd.
			i += Time.deltaTime * rate;
			
			canv.alpha = Mathf.Lerp(alphaStart, alphaEnd, i);
			
			// The break after the final value avoids yielding one extra frame.
			if (i>=1.0f) break;
			
			yield return null;
		}
	}

	/// <summary>
	/// Fades the music.
	/// </summary>
	/// <param name="src">Source of the music.</param>
	/// <param name="volumeEnd">End volume.</param>
	/// <param name="t">The transaction time.</param>
	public virtual IEnumerator fadeMusic(AudioSource src,float volumeEnd, float t)
	{
		// The fade starts from the current volume, so a fade already in progress continues from
		// where it is.
		float volumeStart = src.volume;
		
		
		float i = 0.0f;
		// As in fadeCanvas, t is a rate: StartGame passes 0.5, so the music fades to silence over
		// about 2 seconds.
		float rate = t;
		while ( i < 1.0f )
		{
			i += Time.deltaTime * rate;
			
			src.volume = Mathf.Lerp(volumeStart, volumeEnd, i);
			
			if (i>=1.0f) break;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Raises the cancel button event.
	/// This method is used when cancel button is pressed (in Xbox360 B (or Circle)). It returns from canvas to another
	/// </summary>
	/// <param name="name_Canvas">Name_ canvas.</param>
	public virtual void OnCancelButton(string name_Canvas)
	{
		//Back button Handler
		if(m_menuStatus != MenuStatus.loading) {
			// Pages are found by comparing the given name with each group's object name, and the
			// first match wins, so group names must be unique.
			if(mainMenuCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.pressa;
				// Going back from the main menu restores the press-start state, where Update again
				// waits for the start input.
				switchCanvas(mainMenuCanvasGroup,pressACanvasGroup);
					
				// Passing null as the new group only hides the decoration, without a page change
				// or a focus reset.
				switchCanvas(baffoBianco, null);
				
				return;
			}
	        	
			// Each branch sets the status of the page it returns to before switching, so
			// ResetSelection focuses the right button.
			if(playCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.main;
				switchCanvas(playCanvasGroup,mainMenuCanvasGroup);
	
					
				return;
			}
	        			
			// The erase page shows baffoRosso, so returning to play swaps the decorations back to
			// white.
			if(eraseCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.play;
				switchCanvas(eraseCanvasGroup,playCanvasGroup);
	
				// These alpha values are set directly, since the decoration groups are never
				// interactive.
				baffoBianco.alpha = 1.0f;
				baffoRosso.alpha = 0.0f;
				
				return;
			}
	
			// Cancelling a confirmation leaves selectedSlot and the erase page as they were.
			if(confirmEraseCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.erase;
				switchCanvas(confirmEraseCanvasGroup,eraseCanvasGroup);
				
				
				return;
			}
	
			if(optionsCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.main;
				switchCanvas(optionsCanvasGroup,mainMenuCanvasGroup);
					
				return;
			}
	
			if(confirmOptionsCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.options;
				switchCanvas(confirmOptionsCanvasGroup,optionsCanvasGroup);
				
				return;			
			}
	
			
			if(confirmExitCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.main;
				switchCanvas(confirmExitCanvasGroup,mainMenuCanvasGroup);
				
				return;
			}

			// Cancel on the copy confirmation returns to the copy page with its status set, so
			// ResetSelection rebuilds the page to source choice.
			if(confirmCopyCanvasGroup.name.Equals(name_Canvas)) {
				m_menuStatus = MenuStatus.copy;
				switchCanvas(confirmCopyCanvasGroup,copyCanvasGroup);
				
				return;
			}

			
			// On the copy page, cancel first steps back from destination choice to source choice,
			// and only leaves the page when already on source choice.
			if(copyCanvasGroup.name.Equals(name_Canvas)) {
				// In destination phase the source buttons are rebuilt from the slot states,
				// undoing the hiding done by Copy_SlotFromButtons.
				if(copy_phase) {
					bool check = false;
					// index_selected counts the empty slots before the first full one: with slots
					// 1 and 2 empty and slot 3 full it ends at 3; with all four empty it ends at
					// 5, the back button.
					int index_selected = 1;
	
					if(SaveClass.CheckStatusSlot(1)) {
						showCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
						check = true;
	
					} else {
						StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
						// check becomes true at the first full slot, so later empty slots no
						// longer move the index.
						if(!check) index_selected++;

					}
					
					if(SaveClass.CheckStatusSlot(2)) {
						showCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
						check = true;

					} else {
						StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
						if(!check) index_selected++;
					}
					
					if(SaveClass.CheckStatusSlot(3)) {
						showCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
						check = true;
					} else {
						StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
						if(!check) index_selected++;
					}
					
					if(SaveClass.CheckStatusSlot(4)) {
						showCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
						check = true;
					} else {
						StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
						if(!check) index_selected++;
					}
					
					// Back to source choice, so the next cancel or back leaves the page.
					copy_phase = false;

					// All three destination buttons are hidden again until a source is picked.
					StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
					StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
					StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
						
					// Focus goes to the first visible source button, or to back when no slot is
					// full.
					switch(index_selected) {
						case 1:
								eventSys.SetSelectedGameObject(copy_slotNumber1FromButtonText.transform.parent.gameObject);
								break;
						case 2:
								eventSys.SetSelectedGameObject(copy_slotNumber2FromButtonText.transform.parent.gameObject);
								break;
						case 3:
								eventSys.SetSelectedGameObject(copy_slotNumber3FromButtonText.transform.parent.gameObject);
								break;
						case 4:
								eventSys.SetSelectedGameObject(copy_slotNumber4FromButtonText.transform.parent.gameObject);
								break;
						case 5:
								eventSys.SetSelectedGameObject(copy_backButtonText.transform.parent.gameObject);
								break;
	
					}	
	
					// The status stays copy, because the page itself does not change.
					m_menuStatus = MenuStatus.copy;
	        	} else {
					// From source choice, cancel leaves the copy page for the play page.
					m_menuStatus = MenuStatus.play;
					switchCanvas(copyCanvasGroup,playCanvasGroup);
				}
				
				return;
			}
	
			// Leaving the credits stops the automatic scroll, which Update runs only in the
			// credits status.
			if(creditsCanvasGroup.name.Equals(name_Canvas)) {
					m_menuStatus = MenuStatus.main;
					switchCanvas(creditsCanvasGroup,mainMenuCanvasGroup);
				
				return;
			}

		}
	}
	
	//Main
	/// <summary>
	/// Mains the play button. Used to show Play Canvas from Main Canvas
	/// </summary>
	public virtual void Main_ButtonPlay()
	{
		//Pulsante "Play"
		m_menuStatus = MenuStatus.play;
		// ResetSelection then focuses slot 1 on the play page.
		switchCanvas(mainMenuCanvasGroup,playCanvasGroup);
	}
	
	/// <summary>
	/// Mains the option button. Used to show Option Canvas from Main Canvas
	/// </summary>
	public virtual void Main_ButtonOptions()
	{
		//Pulsante "Options"
		updateTexts ();
		// updateTexts runs first, so the option values shown are the stored ones and any
		// unconfirmed left/right changes from an earlier visit are dropped.
		m_menuStatus = MenuStatus.options;
		switchCanvas(mainMenuCanvasGroup,optionsCanvasGroup);
	}
	
	/// <summary>
	/// Mains the credits button. Used to show Credits Page from Main Canvas
	/// </summary>
	public virtual void Main_ButtonCredits()
	{
		//Pulsante "Credits"
		m_menuStatus = MenuStatus.credits;
		// Resets the credits to the top, where the automatic scroll starts.
		credits_scrollRect.verticalNormalizedPosition = 1;
		switchCanvas(mainMenuCanvasGroup,creditsCanvasGroup);
	}
	
	/// <summary>
	/// Mains the exit button. Used to show Exit Confirmation from Main Canvas
	/// </summary>
	public virtual void Main_ButtonExit()
	{
		//Exit game
		m_menuStatus = MenuStatus.confirmExit;
		// ResetSelection focuses No on the exit confirmation.
		switchCanvas(mainMenuCanvasGroup,confirmExitCanvasGroup);
	}
	
	//Confirm Exit
	/// <summary>
	/// Confirms the exit button. Used to exit from game or beck to Main Canvas
	/// </summary>
	/// <param name="choice">If set to <c>true</c> choice.</param>
	public virtual void ConfirmExit_ConfirmExitButton(bool choice)
	{
		//Conferma per l'uscita
		if (choice) { //Esci
				// Application.Quit has no effect in the editor.
				Application.Quit();
		} else { //Torna al menu principale
			// Choosing No returns to the main menu with Play focused.
			m_menuStatus = MenuStatus.main;
			switchCanvas(confirmExitCanvasGroup,mainMenuCanvasGroup);
		}
	}
	
	/// <summary>
	/// Does nothing when called.
	/// </summary>
	public virtual void ConfirmStart_ConfirmButton(bool choice)
	{

	}

	
	/// <summary>
	/// Main - Credits - Button back
	/// Used to go Back to main canvas from credits
	/// </summary>
	public virtual void Credits_BackButton()
	{
		//Bottone di ritorno al menu principale (dai crediti)
		m_menuStatus = MenuStatus.main;
		switchCanvas(creditsCanvasGroup,mainMenuCanvasGroup);
	}
	
	/// <summary>
	/// Play_s the slot selection buttons.
	/// In this case, it starts Game, modifying the controller and save manager links
	/// </summary>
	/// <param name="slotNumber">Slot number to load.</param>
	public virtual void Play_SlotSelectionButtons(int slotNumber)
	{
		// The save manager receives the chosen slot before the game starts, so saves made in the
		// next scene go to that slot.
		linkToSaveManager.slotChoosed = slotNumber;
		PreStartGame(slotNumber);
		
	}

	
	void PreStartGame(int slotNumber)
	{
		StartGame(slotNumber);
	}
	
	/// <summary>
	/// Starts the game at most once: it hides the menu, chooses between the intro video for an
	/// empty slot and a direct load, and begins the async scene load that Update releases.
	/// </summary>
	private void StartGame(int slotNumber)
	{
	
		//Toglie al menù il focus, in quanto i tasti potrebbero fare da input continuato sulle scritte
		if(!gameStarted) {
			// The whole event system is turned off, so further menu input, such as held buttons,
			// cannot reach the menu buttons.
			eventSys.gameObject.SetActive(false);
			
			// The slot is checked before SaveClass.StartGame runs below, so an empty slot is still
			// recognised as a new game.
			if (!SaveClass.CheckStatusSlot (slotNumber)) {
				// Makes Update wait for the video as well as the load.
				firstStart = true;
				
				// The file name is passed to the video player with false as its second argument.
				videoPlayer.Play("intro_forma8.mp4",false);
				
				// The particles and the camera object are turned off so the video plays without
				// the menu scene behind it.
				backgroundParticles.SetActive(false);
				occhiettiCam.SetActive(false);
				
				StartCoroutine(hideCanvas(titleCanvasGroup));
				StartCoroutine(hideCanvas(playCanvasGroup));
				StartCoroutine(hideCanvas(loadingCanvasGroup));
				
				// This switch calls ResetSelection with the play status, which sets a focus on the
				// event system that was just turned off.
				switchCanvas(backgroundCanvasGroup,videoCanvasGroup);
				
			} else {
				// For an existing save only the title and play page are hidden; the background
				// stays while the scene loads.
				StartCoroutine(hideCanvas(titleCanvasGroup));
				StartCoroutine(hideCanvas(playCanvasGroup));
				// This object is turned on for loading an existing save.
				occhiettiCam.SetActive(true);
			}

			// Runs in parallel with the load, and both paths fade the music to 0 over about 2
			// seconds.
			StartCoroutine(fadeMusic(menuMusic,0.0f,0.5f));
			
			// Set before the load starts, so a second call in this same frame or later returns at
			// the top guard.
			gameStarted = true;
			
			selectedSlot = slotNumber;
			
			// Prepares the save system for the chosen slot before the next scene is requested.
			SaveClass.StartGame(selectedSlot);

			// The scene comes from GameClass.levelToLoad, which can be read after
			// GameClass.LoadParameters in Start.
			asyncLoad = Application.LoadLevelAsync(GameClass.levelToLoad);
			// Holding activation keeps progress at 0.9 until Update sets this back to true.
			asyncLoad.allowSceneActivation = false;
			
		}
		
	}
	
	//Main - Play - Copy button
	/// <summary>
	/// Mains the copy button. Show Copy Canvas
	/// </summary>
	public virtual void Play_CopyButton()
	{
		// The status is set first so the switch below runs ResetSelection's copy case, which
		// rebuilds the same buttons the code below then rebuilds again.
		m_menuStatus = MenuStatus.copy;
		
		// ResetSelection inside this switch already rebuilds the source buttons and sets focus for
		// the copy page.
		switchCanvas(playCanvasGroup,copyCanvasGroup);
		
		// Same scan as in OnCancelButton: index_selected ends as the first full slot, or 5 when
		// all four slots are empty.
		bool check = false;
		int index_selected = 1;
		
		if(SaveClass.CheckStatusSlot(1)) {
			showCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));	
			check = true;
		} else {
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			if(!check) index_selected++;
		}
		
		if(SaveClass.CheckStatusSlot(2)) {
			showCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			check = true;
		} else {
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			if(!check) index_selected++;
		}
		
		if(SaveClass.CheckStatusSlot(3)) {
			showCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			check = true;
		} else {
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			if(!check) index_selected++;
		}
		
		if(SaveClass.CheckStatusSlot(4)) {
			showCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			check = true;
		} else {
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			if(!check) index_selected++;
		}
		
		// Entering the copy page always starts in source choice.
		copy_phase = false;

		StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
		StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
		StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
		switch(index_selected) {
			case 1:
					eventSys.SetSelectedGameObject(copy_slotNumber1FromButtonText.transform.parent.gameObject);
					break;
			case 2:
					eventSys.SetSelectedGameObject(copy_slotNumber2FromButtonText.transform.parent.gameObject);
					break;
			case 3:
					eventSys.SetSelectedGameObject(copy_slotNumber3FromButtonText.transform.parent.gameObject);
					break;
			case 4:
					eventSys.SetSelectedGameObject(copy_slotNumber4FromButtonText.transform.parent.gameObject);
					break;
			case 5:
					eventSys.SetSelectedGameObject(copy_backButtonText.transform.parent.gameObject);
					break;

		}
	}

	/// <summary>
	/// Play erase button. Show Erase Canvas
	/// </summary>
	public virtual void Play_EraseButton()
	{
		// ResetSelection in the switch below picks the first erasable slot with the same rule used
		// after it.
		m_menuStatus = MenuStatus.erase;
		
		switchCanvas(playCanvasGroup,eraseCanvasGroup);
		
		// The red decoration replaces the white one while the erase page is open.
		baffoBianco.alpha = 0.0f;
		baffoRosso.alpha = 1.0f;

		// Focus goes to the lowest full slot, since empty slots have their erase buttons
		// deactivated; with no saves it falls to back.
		if(SaveClass.CheckStatusSlot(1)) eventSys.SetSelectedGameObject(erase_slotNumber1ButtonText.transform.parent.gameObject);
		else if(SaveClass.CheckStatusSlot(2)) eventSys.SetSelectedGameObject(erase_slotNumber2ButtonText.transform.parent.gameObject);
		else if(SaveClass.CheckStatusSlot(3)) eventSys.SetSelectedGameObject(erase_slotNumber3ButtonText.transform.parent.gameObject);
		else if(SaveClass.CheckStatusSlot(4)) eventSys.SetSelectedGameObject(erase_slotNumber4ButtonText.transform.parent.gameObject);
		else eventSys.SetSelectedGameObject(erase_backButtonText.transform.parent.gameObject);

	}
	
	/// <summary>
	/// Play back button. Show Main Canvas
	/// </summary>
	public virtual void Play_BackButton()
	{
		//Bottone di ritorno al menu principale
		m_menuStatus = MenuStatus.main;
		switchCanvas(playCanvasGroup,mainMenuCanvasGroup);
	}
	
	//Main - Erase - Erase button (could go back to main canvas)
	/// <summary>
	/// Selects the slot for erase operation and show Confirm Erase Canvas.
	/// </summary>
	/// <param name="slotNumber">Slot number to erase.</param>
	public virtual void Erase_SlotSelectionButtons(int slotNumber)
	{
		// The status is set before the switch so ResetSelection focuses No on the confirmation.
		m_menuStatus = MenuStatus.confirmErase;
		switchCanvas(eraseCanvasGroup,confirmEraseCanvasGroup);
		// selectedSlot is read later by ConfirmErase_ConfirmButtons, so this value must stay until
		// the answer is given.
		selectedSlot = slotNumber;
		
		// "%1%" in the question becomes the slot number, for example "3" for slot 3.
		confirmErase_ExplanationText.text = textManager.GetText ("QuestionErase").Replace ("%1%", selectedSlot + "");
	}
	
	/// <summary>
	/// Erase back button. Show Play Menu
	/// </summary>
	public virtual void Erase_BackButton()
	{
		//Bottone di ritorno al menu di gioco
		m_menuStatus = MenuStatus.play;
		// Restores the white decoration that Play_EraseButton swapped out.
		switchCanvas(eraseCanvasGroup,playCanvasGroup);
		
		baffoBianco.alpha = 1.0f;
		baffoRosso.alpha = 0.0f;
	}
	
	//Main - Erase - Confirm erase
	/// <summary>
	/// Confirms confirm the erase. Yes or No actions
	/// </summary>
	/// <param name="choice">If set to <c>true</c> choice.</param>
	public virtual void ConfirmErase_ConfirmButtons(bool choice)
	{
		// Both answers return to the play page, so the switch happens before the choice is
		// checked.
		m_menuStatus = MenuStatus.play;
		switchCanvas(confirmEraseCanvasGroup,playCanvasGroup);
		
		// Only Yes changes stored data.
		if(choice) {
			
			
			// Deletes the slot chosen in Erase_SlotSelectionButtons.
			SaveClass.DeleteSlot( selectedSlot ); //slot selezionato
			
			// The save manager is pointed at the erased slot before saving, so the deletion is
			// written for that slot.
			linkToSaveManager.slotChoosed = selectedSlot;
			
			// Writes the change through the save manager.
			linkToSaveManager.Save ();
			
			// Refreshes the labels so the slot now reads as empty and its erase button is hidden.
			updateSlots();
		}
		
		// Both answers restore the white decoration.
		baffoBianco.alpha = 1.0f;
		baffoRosso.alpha = 0.0f;
			
	}
	
	
	//Main - Options - Language button
	public virtual void Options_LangButton() => eventSys.SetSelectedGameObject(options_langValueButtonText.transform.parent.gameObject);
	
	/// <summary>
	/// Each label button moves focus to its value button, where left/right input changes the value
	/// through MoveMenu.
	/// </summary>
	public virtual void Options_VibrationButton() => eventSys.SetSelectedGameObject(options_vibrationValueButtonText.transform.parent.gameObject);
	
	public virtual void Options_ResolutionButton() => eventSys.SetSelectedGameObject(options_resolutionValueButtonText.transform.parent.gameObject);
	
	public virtual void Options_AliasingButton() => eventSys.SetSelectedGameObject(options_aliasingValueButtonText.transform.parent.gameObject);
	
	/// <summary>
	/// Each value button moves focus back to its label button.
	/// </summary>
	public virtual void Options_LangValueButton() => eventSys.SetSelectedGameObject(options_langButtonText.transform.parent.gameObject);
	
	public virtual void Options_VibrationValueButton() => eventSys.SetSelectedGameObject(options_vibrationButtonText.transform.parent.gameObject);
	
	public virtual void Options_ResolutionValueButton() => eventSys.SetSelectedGameObject(options_resolutionButtonText.transform.parent.gameObject);
	
	public virtual void Options_AliasingValueButton() => eventSys.SetSelectedGameObject(options_aliasingButtonText.transform.parent.gameObject);
	
	/// <summary>
	/// Replaces the menu with the controller mapping scene by loading it synchronously.
	/// </summary>
	public virtual void Options_RemapButton() => Application.LoadLevel("ControllerMapper");
	
	/// <summary>
	/// Only asks for confirmation; nothing is applied until ConfirmOptions_ConfirmButtons is called
	/// with true.
	/// </summary>
	public virtual void Options_ApplyButton() {
		m_menuStatus = MenuStatus.confirmOptions;
		switchCanvas(optionsCanvasGroup,confirmOptionsCanvasGroup);
	}
	
	//Main - Options - Confirm options - Yes No 
	/// <summary>
	/// Confirms confirm the options. Yes or No actions
	/// </summary>
	/// <param name="choice">If set to <c>true</c> choice.</param>
	public virtual void ConfirmOptions_ConfirmButtons(bool choice)
	{
		// Both answers leave the options page for the main menu.
		m_menuStatus = MenuStatus.main;
		switchCanvas(confirmOptionsCanvasGroup,mainMenuCanvasGroup);
		
		// With No, the edited indices stay in the fields but are not stored, and are overwritten
		// the next time updateTexts runs.
		if(choice) {
			//aggiorno le variabili e modifica i testi
		
			string[] resSingol = resolutions[resIndex].Split("x"[0]);
			// "x"[0] is the character 'x', so a label such as "1920x1080" splits into "1920" and
			// "1080".
			Screen.SetResolution(Int32.Parse(resSingol[0]),Int32.Parse(resSingol[1]),true);
			// Stores the parsed size in GameClass so later refreshes look it up by width and
			// height.
			GameClass.resolution.width = Int32.Parse(resSingol[0]);
			GameClass.resolution.height = Int32.Parse(resSingol[1]);
				
				//Anti aliasing
			GameClass.aliasing = aliasIndex;
				
				//Vibrazione
			GameClass.vibration = vibIndex;
				
				//Lingua
			textManager.setLanguageByDisplayWord(supportedLanguages[langIndex]);
	    	
			// aggiorniamo
			GameClass.SaveParameter ();

		    
		    //Aggiorno i testi
		    linkToSaveManager.Save();
		    // Refreshing after storing rebuilds labels in the new language, applies the new font
		    // and reapplies anti-aliasing and resolution from GameClass.
		    updateTexts ();
		}
	}
	
	
	//Main - Options - Back to main menu
	/// <summary>
	/// Options back button. Show Main Canvas
	/// </summary>
	public virtual void Options_BackButton()
	{
		//Bottone di ritorno al menu principale
		m_menuStatus = MenuStatus.main;
		// Leaving without Apply keeps the changed indices only until the next updateTexts.
		switchCanvas(optionsCanvasGroup,mainMenuCanvasGroup);
	}
	
	// Instead using buttons, this methods is created in order to change options values by horizontal cross controller axis
	/// <summary>
	/// Moves the menu (axis control: move left to right)
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public virtual void MoveMenu(AxisEventData eventData)
	{
		// Uses the name of the focused object to work out which option to change, so the four
		// value buttons need distinct names.
		string selectedButton = eventData.selectedObject.name;
		
		//where an arrow is pressed
		int incr = 0;
		// Left is -1, right is +1; up and down give 0, which leaves the value as it is and only
		// rewrites its label.
		if(eventData.moveDir == MoveDirection.Left) incr = -1;
		else if(eventData.moveDir == MoveDirection.Right) incr = 1;
		
		// confronto tra bottoni, modifica selezione
		if (selectedButton.Equals (options_langValueButtonText.transform.parent.gameObject.name))
						Options_LangMove (incr);
		else if (selectedButton.Equals (options_vibrationValueButtonText.transform.parent.gameObject.name))
				Options_VibrationMove (incr);
		else if (selectedButton.Equals (options_resolutionValueButtonText.transform.parent.gameObject.name))
				Options_ResolutionMove (incr);
		else if (selectedButton.Equals (options_aliasingValueButtonText.transform.parent.gameObject.name))
				Options_AliasingMove (incr);
		
	}
	
	/// <summary>
	/// Options lang value change. This is for selected language button
	/// </summary>
	/// <param name="increment">Increment value, from 0 to 1 in order to point to the next (left or right) on slot list of choice.</param>
	public virtual void Options_LangMove(int increment)
	{
		// C# % keeps the sign of the left side, so from index 0 a step of -1 gives -1, which the
		// next line turns into the last index; from the last index a step of +1 gives 0.
		langIndex = (langIndex + increment) % supportedLanguages.Length;
		// A step of -1 from index 0 is the only way to get -1 here, so this check covers every
		// left wrap.
		if (langIndex == -1)
			langIndex = supportedLanguages.Length -1;
		options_langValueButtonText.text = supportedLanguages [langIndex];
	}
	
	/// <summary>
	/// Options vibration change. This is for selected vibration button
	/// </summary>
	/// <param name="increment">Increment value, from 0 to 1 in order to point to the next (left or right) on slot list of choice.</param>
	public virtual void Options_VibrationMove(int increment)
	{
		// The same wrap over two entries, so each step toggles between on and off.
		vibIndex = (vibIndex + increment) % vibration.Length;
		if (vibIndex == -1)
			vibIndex = vibration.Length -1;
		options_vibrationValueButtonText.text = vibration [vibIndex];
	}

	/// <summary>
	/// Options resolution movement. This is for selected resolution button
	/// </summary>
	/// <param name="increment">Increment value, from 0 to 1 in order to point to the next (left or right) on slot list of choice.</param>
	public virtual void Options_ResolutionMove(int increment)
	{			
		// Wraps over the modes reported when updateOptionTexts last ran.
		resIndex = (resIndex + increment) % resolutions.Length;
		if (resIndex == -1)
			resIndex = resolutions.Length -1;
		options_resolutionValueButtonText.text = resolutions [resIndex];
	}
	
	/// <summary>
	/// Options Anti-aliasing change. This is for selected aliasing button
	/// </summary>
	/// <param name="increment">Increment value, from 0 to 1 in order to point to the next (left or right) on slot list of choice.</param>
	public virtual void Options_AliasingMove(int increment)
	{			
		// Wraps over the four anti-aliasing levels; from 0 ("No") a left step gives 3 (8x).
		aliasIndex = (aliasIndex + increment) % aliasing.Length;
		if (aliasIndex == -1)
			aliasIndex = aliasing.Length -1;
		options_aliasingValueButtonText.text = aliasing [aliasIndex];
	}
	
	//Copy slot
	/// <summary>
	/// Copy_s the slot from button by index selected
	/// </summary>
	/// <param name="val">Slot value: 1-4.</param>
	public virtual void Copy_SlotFromButtons(int val)
	{
		// The real slot number is kept for Copy_SlotToButtons, which maps destination buttons back
		// to slots.
		selectedSlotFrom = val;
		
		// The three destination buttons become visible and interactable for the destination phase.
		showCanvas((CanvasGroup) copy_slotNumber1ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
		showCanvas((CanvasGroup) copy_slotNumber2ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
		showCanvas((CanvasGroup) copy_slotNumber3ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
		
		// Hides the source buttons except the chosen one and labels the destination buttons with
		// the other three slots in ascending order.
		switch(val) {
		case 1:
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			// With source 1 the destination buttons read slots 2, 3 and 4.
			copy_slotNumber1ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","2");
			copy_slotNumber2ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","3");
			copy_slotNumber3ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","4");
			
			break;
			
		case 2:
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			copy_slotNumber1ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","1");
			copy_slotNumber2ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","3");
			copy_slotNumber3ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","4");
			break;
			
		case 3:
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			copy_slotNumber1ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","1");
			copy_slotNumber2ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","2");
			copy_slotNumber3ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","4");
			break;
			
		case 4:
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			copy_slotNumber1ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","1");
			copy_slotNumber2ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","2");
			copy_slotNumber3ToButtonText.text = textManager.GetText ("SaveSlot").Replace("%1%","3");
			break;
			
		}

		// Focus moves to the first destination button.
		eventSys.SetSelectedGameObject(copy_slotNumber1ToButtonText.transform.parent.gameObject);
		
		m_menuStatus = MenuStatus.copy;
		// Marks destination phase, so back and cancel return to source choice instead of leaving
		// the page.
		copy_phase = true;
	}
	
	//Copy slot
	/// <summary>
	/// Copy_s the slot to button by index selected
	/// </summary>
	/// <param name="val">Slot value: 1-4.</param>
	public virtual void Copy_SlotToButtons(int val)
	{
		// Turns the destination button index (1 to 3) into a slot number by skipping the source
		// slot: for source 2, button 1 gives slot 1 and button 2 gives slot 3.
		switch(selectedSlotFrom) {
			case 1:
				// Source 1 shifts every button up by one: button 3 gives slot 4.
				selectedSlotTo = val+1;
				break;
				
			case 2:
				// For source 2, buttons above 1 shift up by one to skip slot 2.
				if(val > 1)
					selectedSlotTo = val+1;
				else selectedSlotTo = val;
				break;
				
			// For source 3, button 3 gives slot 4 while buttons 1 and 2 map to slots 1 and 2.
			case 3:
				if(val > 2)
					selectedSlotTo = val+1;
				else selectedSlotTo = val;
				break;
				
			// For source 4, all three buttons map to their own numbers.
			case 4:
				selectedSlotTo = val;
				break;
		}
		
		// The status is set before the switch so ResetSelection focuses No on the copy
		// confirmation.
		m_menuStatus = MenuStatus.confirmCopy;
		switchCanvas(copyCanvasGroup,confirmCopyCanvasGroup);
		// "%1%" becomes the source slot and "%2%" the destination, for example 2 and 3.
		confirmCopy_ExplanationText.text = textManager.GetText ("CopyConfirm").Replace ("%1%", selectedSlotFrom + "").Replace ("%2%", selectedSlotTo + "");
	}

	/// <summary>
	/// Copy_s the back button to return in Play Page.
	/// </summary>
	public virtual void Copy_BackButton()
	{
		// In destination phase, back restores source choice on the same page; from source choice
		// it leaves for the play page.
		if(copy_phase) {
			if(SaveClass.CheckStatusSlot(1)) showCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));

			if(SaveClass.CheckStatusSlot(2)) showCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));

			if(SaveClass.CheckStatusSlot(3)) showCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			if(SaveClass.CheckStatusSlot(4)) showCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));

			// Unlike cancel, this branch does not move focus.
			copy_phase = false;

			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));

			m_menuStatus = MenuStatus.copy;

		} else {
			//Bottone di ritorno al menu di gioco
			m_menuStatus = MenuStatus.play;
			// ResetSelection then focuses slot 1 on the play page.
			switchCanvas(copyCanvasGroup,playCanvasGroup);
		}
	}
	
	//Confirm Copy
	/// <summary>
	/// Confirms the copy. If Yes, copy save slot A in slot B erasing it if there was data.
	/// </summary>
	/// <param name="choice">If set to <c>true</c> choice.</param>
	public virtual void ConfirmCopy_ConfirmButtons(bool choice)
	{
		// Only Yes writes data; No returns to destination choice.
		if(choice) {

			// Reads the source slot's data as a Hashtable, which is then inserted under the
			// destination slot.
			Hashtable sI = SaveMap.GetHashTableForSlot(selectedSlotFrom);

			// Per sicurezza cancello eventuali dati restanti
			SaveMap.RemoveAllDataForSlot(selectedSlotTo+string.Empty);

			// Inserimento slot
			SaveMap.InsertHashTableForSlot(selectedSlotTo, sI);
			
			// The save manager is pointed at the destination slot before saving.
			linkToSaveManager.slotChoosed = selectedSlotTo;
			
			// Writes the copy through the save manager.
			linkToSaveManager.Save ();
			
			// Refreshes labels so the destination slot shows its new percentage.
			updateSlots();
			
			//return to Play:
			m_menuStatus = MenuStatus.play;
			// After a copy the menu returns to the play page rather than to the copy page.
			switchCanvas(confirmCopyCanvasGroup,playCanvasGroup);
			
			// The copy page is reset for its next visit: source buttons follow the new slot
			// states.
			if(SaveClass.CheckStatusSlot(1)) showCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			if(SaveClass.CheckStatusSlot(2)) showCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			if(SaveClass.CheckStatusSlot(3)) showCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			if(SaveClass.CheckStatusSlot(4)) showCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
			else StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
			// Together with hiding the destination buttons below, this leaves the copy page in
			// source choice.
			copy_phase = false;
						
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
			
		} else {
			// No returns to destination choice, with copy_phase still true and the same source
			// slot.
			m_menuStatus = MenuStatus.copy;
			switchCanvas(confirmCopyCanvasGroup,copyCanvasGroup);
			
			// This focus replaces the one ResetSelection set during the switch.
			eventSys.SetSelectedGameObject(copy_slotNumber1ToButtonText.transform.parent.gameObject);
			
		}
		
	}

	/// <summary>
	/// Resets selection cursor on main menu button
	/// </summary>
	public virtual void ResetSelection()
	{
		
		// Picks the focused button from m_menuStatus alone, so callers set the status before
		// calling switchCanvas; statuses with no case, such as pressa, leave focus as it was.
		switch(m_menuStatus) {
			// The main menu always opens with Play focused.
			case MenuStatus.main:
				eventSys.SetSelectedGameObject(main_playButtonText.transform.parent.gameObject);
				break;
				
			// The play page always focuses slot 1, whether full or empty.
			case MenuStatus.play:
				eventSys.SetSelectedGameObject(play_slotNumber1ButtonText.transform.parent.gameObject);
				break;
				
			// Entering the copy page always rebuilds it in source choice: source buttons follow
			// slot states, destination buttons are hidden and copy_phase is cleared.
			case MenuStatus.copy:
				bool check = false;
				// index_selected ends at the first full slot, or 5 (the back button) when all four
				// are empty.
				int index_selected = 1;

				if(SaveClass.CheckStatusSlot(1)) {
					showCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
					check = true;
				} else {
					StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
					if(!check) index_selected++;
				}
				
				if(SaveClass.CheckStatusSlot(2)) {
					showCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
					check = true;
				} else {
					StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
					if(!check) index_selected++;
				}
				
				if(SaveClass.CheckStatusSlot(3)) {
					showCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
					check = true;
				} else {
					StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
					if(!check) index_selected++;
				}
				
				if(SaveClass.CheckStatusSlot(4)) {
					showCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup)));
					check = true;
				} else {
					StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber4FromButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
					if(!check) index_selected++;
				}
				
				copy_phase = false;
				
				StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber1ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
				StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber2ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
				StartCoroutine(hideCanvas((CanvasGroup) copy_slotNumber3ToButtonText.transform.parent.gameObject.GetComponent(typeof(CanvasGroup))));
					
				// Values 1 to 4 focus that source button and 5 focuses back.
				switch(index_selected) {
				case 1:
					eventSys.SetSelectedGameObject(copy_slotNumber1FromButtonText.transform.parent.gameObject);
					break;
				case 2:
					eventSys.SetSelectedGameObject(copy_slotNumber2FromButtonText.transform.parent.gameObject);
					break;
				case 3:
					eventSys.SetSelectedGameObject(copy_slotNumber3FromButtonText.transform.parent.gameObject);
					break;
				case 4:
					eventSys.SetSelectedGameObject(copy_slotNumber4FromButtonText.transform.parent.gameObject);
					break;
				case 5:
					eventSys.SetSelectedGameObject(copy_backButtonText.transform.parent.gameObject);
					break;
					
				}	
				break;
			
			// Empty slots have deactivated erase buttons, so focus goes to the lowest full slot or
			// to back.
			case MenuStatus.erase:
				if(SaveClass.CheckStatusSlot(1)) eventSys.SetSelectedGameObject(erase_slotNumber1ButtonText.transform.parent.gameObject);
				else if(SaveClass.CheckStatusSlot(2)) eventSys.SetSelectedGameObject(erase_slotNumber2ButtonText.transform.parent.gameObject);
				else if(SaveClass.CheckStatusSlot(3)) eventSys.SetSelectedGameObject(erase_slotNumber3ButtonText.transform.parent.gameObject);
				else if(SaveClass.CheckStatusSlot(4)) eventSys.SetSelectedGameObject(erase_slotNumber4ButtonText.transform.parent.gameObject);
				else eventSys.SetSelectedGameObject(erase_backButtonText.transform.parent.gameObject);
				break;
				
			// The options page focuses the language label first.
			case MenuStatus.options:
				eventSys.SetSelectedGameObject(options_langButtonText.transform.parent.gameObject);
				break;
			
			// Each confirmation opens with No focused, so an accidental press does not confirm.
			case MenuStatus.confirmCopy:
				eventSys.SetSelectedGameObject(confirmCopy_noButtonText.transform.parent.gameObject);
				break;
				
			case MenuStatus.confirmErase:
				eventSys.SetSelectedGameObject(confirmErase_noButtonText.transform.parent.gameObject);
				break;
				
			case MenuStatus.confirmOptions:
				eventSys.SetSelectedGameObject(confirmOptions_noButtonText.transform.parent.gameObject);
				break;
				
			case MenuStatus.confirmExit:
				eventSys.SetSelectedGameObject(confirmExit_noButtonText.transform.parent.gameObject);
				break;
				
			case MenuStatus.credits:
				eventSys.SetSelectedGameObject(credits_backButtonText.transform.parent.gameObject);
				break;
		}
	}
	
	/// <summary>
	/// Used in order to know if two resolution are the same.
	/// </summary>
	/// <returns><c>true</c>, if width and height match, <c>false</c> otherwise.</returns>
	/// <param name="res1">Resolution 1.</param>
	/// <param name="res2">Resolution 2.</param>
	public virtual bool resolutionEquals(Resolution res1, Resolution res2)
	{
		// Compares width and then height and ignores refresh rate, so the same size at 60 Hz and
		// 144 Hz counts as equal.
		bool result = res1.width == res2.width;
		if (result)
						result = res1.height == res2.height;
		return result;
	}
	
	/// <summary>
	/// Does nothing when called.
	/// </summary>
	public virtual void Main()
	{
	}
}
