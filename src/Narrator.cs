/*
 * Runs an on-screen narrator that shows text messages one at a time in a speech bubble with an
 * icon, and runs scripted tutorials that highlight game objects and wait for the player to act.
 * The public PlayMessage overloads and PlayWeaponCollectedMessage filter requests and pass them to
 * AddMessageToQueue. That method orders the queue by priority, brings the bubble in and calls
 * setTextToNextMessage, which places the narrator and types the head message out through the
 * SetTextsEnum coroutine. A message closes through speechBubbleButtonDelegate, whether from a tap,
 * the stay timer in Update or code; it drops the message, counts it as seen, then shows the next
 * one or calls HideThis. The tutorial coroutines share closeImmunity and lift it just around
 * RemoveMessage calls. Start must run before any message arrives, because it records the home
 * positions of the bubble and icon and hooks up the buttons.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Narrator : MonoBehaviour
{
	/// <summary>
	/// Signature of the static event that introWorkshopHelper raises once the tutorial has granted
	/// the weapon parts and is about to mark the workshop unlocked.
	/// </summary>
	public delegate void UnlockedWorkshopTutorialDelegate();
	public HUD hud;
	public tk2dSlicedSprite bubbleSprite;
	public tk2dButton bubbleButton;
	public SpriteText bubbleText;
	public tk2dSprite iconSprite;
	public tk2dButton iconButton;
	public GameObject bubbleGO;
	public GameObject iconGO;
	public SpriteAnimationScript bossHeadAnimation;
	public GameObject tutorialBlockerPrefab;
	public GameObject tutorialArrowPrefab;
	/// <summary>
	/// Fade durations in seconds. fadeInTime is also how long the show helpers wait before setting
	/// the showing flags; fadeOutTime is used when the last message closes.
	/// </summary>
	public float fadeInTime = 0.2f;
	public float fadeOutTime = 0.4f;
	/// <summary>
	/// Start overwrites this with inFrontZ, so any value set in the inspector is lost once Start
	/// has run.
	/// </summary>
	public float normalZ = 1.2f;
	/// <summary>
	/// Local positions used by setTextToNextMessage: bottomY for IDs listed in
	/// mesagesThatAppearBottomScreen, normalY for everything else, and narratorX in both cases.
	/// Start replaces all three on iPad screen ratios.
	/// </summary>
	public float bottomY = -1.2f;
	public float normalY = 3.91f;
	public float narratorX = -0.218f;
	/// <summary>
	/// Computed in Start as the parent's world z minus 7. Tips, highlighted objects, the blocker
	/// and the arrow are all placed relative to this depth.
	/// </summary>
	public float inFrontZ;
	/// <summary>
	/// Seconds a shown bubble stays before Update closes it. Weapon-collected messages start their
	/// timer at half this value, so with the default of 5 they close after 2.5 seconds.
	/// </summary>
	public float maxTimeMessageStay = 5f;
	public NarratorMessageID[] mesagesThatAppearBottomScreen;
	/// <summary>
	/// The message queue. Index 0 is the message on screen, high-priority entries sit ahead of
	/// low-priority ones, and a message leaves the queue only when it is closed or removed.
	/// </summary>
	protected List<NarratorMessage> narratorMessages = new List<NarratorMessage>();
	/// <summary>
	/// Last message handed to the bubble. It keeps its value after that message leaves the queue,
	/// so ID checks against it can match a message that has already been closed.
	/// </summary>
	protected NarratorMessage currentMessage;
	protected float messageStayTimer;
	/// <summary>
	/// While true, speechBubbleButtonDelegate returns at once. Taps, the stay timeout,
	/// RemoveMessage on the current message and the closing step of clearAllMessages then do
	/// nothing, although clearAllMessages still empties the queue.
	/// </summary>
	protected bool closeImmunity;
	/// <summary>
	/// Fade-out bookkeeping. HideThis sets these in fading mode, and Update moves the bubble and
	/// icon offscreen once hideThisHelperTimer exceeds hideThisHelperTime.
	/// </summary>
	protected float hideThisHelperTime;
	protected float hideThisHelperTimer;
	protected bool doHideThis;
	protected bool hasShownRandomWeaponButtonHint;
	/// <summary>
	/// Both showing flags start true so that the HideThis call in Start actually hides the bubble
	/// and icon, and the show methods later bring them back.
	/// </summary>
	protected bool isShowingIcon = true;
	protected Vector3 iconPosition = Vector3.zero;
	protected bool isShowingBubble = true;
	protected Vector3 bubblePosition = Vector3.zero;
	/// <summary>
	/// Local position of the highlighted object before it was pulled forward. The position is
	/// restored when another object is highlighted or when unhighlightAll runs.
	/// </summary>
	private Vector3 highlightedObjectOriginalPos = GHConst.POS_OFF_SCREEN;
	public static UnlockedWorkshopTutorialDelegate unlockedWorkshopTutorialDelegate;
	/// <summary>
	/// In fading mode the first XP update that qualifies for the workshop only sets this flag. A
	/// later update without a level-up starts the tutorial.
	/// </summary>
	private bool primeWorkshopTutorial;
	private GameObject highlightedObject;
	private GameObject tutorialBlocker;
	private GameObject tutorialArrow;
	protected bool hasPressedResetButton;
	protected bool hasPressedOpenButton;
	private bool hasOpenedMenu;
	private bool hasOpenedMap;
	private bool hasClickedStage;
	private bool hasClickedBuildNow;
	/// <summary>
	/// Single-slot array that tracks the tutorial's drop item. SpawnItemsDelegateHandler can point
	/// it at a replacement object, and the tutorial waits until the slot compares equal to null,
	/// which happens once Unity destroys the object.
	/// </summary>
	private GameObject[] dropItems;
	public bool hasStartedWorkshopTutorial;
	public bool isDoingWorkshopTutorial;
	/// <summary>
	/// Ensures the tutorial spawns its drop item only once per component, even if the workshop
	/// coroutine is started again.
	/// </summary>
	private bool alreadyCreatedOneWater;
	private bool hasPressedObjectiveButton;
	private bool hasOpenedMenuMultiplier;
	private bool hasStartedChestGameTutorial;

	private void Start()
	{
		// Falls back to finding a scene object named "HUD" when no reference was assigned in the
		// inspector.
		if (hud == null)
		{
			GameObject _gameObject = GameObject.Find("HUD");
			if (_gameObject != null)
			{
				hud = _gameObject.GetComponent<HUD>();
			}
		}
		// Example: a parent at z = 5 gives inFrontZ = -2. normalZ is then set to the same depth.
		// This line requires the narrator to have a parent transform.
		float _z = -7f + transform.parent.position.z;
		inFrontZ = _z;
		normalZ = inFrontZ;
		// The iPad layout uses its own offsets. normalZ is reassigned here to the same value it
		// already holds.
		if (GameModel.screenRatio == ScreenRatio.iPad)
		{
			bottomY = -1.1907f;
			normalY = 0.86f;
			narratorX = -0.495f;
			normalZ = inFrontZ;
		}
		// The narrator's world z is forced to -10 until setTextToNextMessage moves it for a
		// message.
		Vector3 localPosition = transform.position;
		localPosition.z = -10f;
		transform.position = localPosition;
		bubbleButton.ButtonPressedEvent += speechBubbleButtonDelegate;
		bubbleButton.viewCamera = PlayScene.instance.HUDCamera;
		iconButton.ButtonPressedEvent += iconButtonDelegate;
		iconButton.viewCamera = PlayScene.instance.HUDCamera;
		// The home positions must be captured before HideThis runs. In non-fading mode HideThis
		// moves the bubble and icon offscreen at once, and the show methods restore these stored
		// values.
		bubblePosition = bubbleGO.transform.localPosition;
		iconPosition = iconGO.transform.localPosition;
		// With fading on, a zero-length fade still needs one Update frame with positive deltaTime
		// before the strict greater-than test moves the objects offscreen.
		HideThis(0f);
		if (hud != null)
		{
			hud.openMenuButton.ButtonPressedEvent += hudMenuOpenedDelegate;
		}
		PlayerInfo.updateXPDelegate += updateXPDelegate;
		GameModel.changedLanguageDelegate += ChangedLanguageHandler;
		// Players who are already at or past the random-weapon level never get that hint.
		if (GameModel.instance.playerInfo.level >= GHConst.LEVEL_TO_BE_SHOWN_RANDOM_WEAPON_BUTTON)
		{
			hasShownRandomWeaponButtonHint = true;
		}
		// When the game is not new, the queue is emptied and closed. Because currentMessage is
		// still None here, this only hides the narrator.
		if (GameModel.instance.isNewGame == false)
		{
			clearAllMessages();
		}
	}

	private void Update()
	{
		// The stay timer runs only while the bubble counts as shown, which in fading mode starts
		// after the fade-in. If closeImmunity blocks the close, the timer keeps growing, so the
		// message closes on the first frame after immunity lifts unless a new message resets the
		// timer.
		if (isShowingBubble)
		{
			messageStayTimer += Time.deltaTime;
			if (messageStayTimer >= maxTimeMessageStay)
			{
				speechBubbleButtonDelegate(null);
			}
		}
		// Completes a fade-out started by HideThis. The flags are cleared and the objects moved
		// offscreen only after the fade time has passed.
		if (doHideThis)
		{
			hideThisHelperTimer += Time.deltaTime;
			if (hideThisHelperTimer > hideThisHelperTime)
			{
				isShowingBubble = false;
				isShowingIcon = false;
				bubbleGO.transform.localPosition = GHConst.POS_OFF_SCREEN;
				iconGO.transform.localPosition = GHConst.POS_OFF_SCREEN;
				Debug.Log("Narrator moved offscreen");
				doHideThis = false;
			}
		}
	}

	/// <summary>
	/// Closes the current message. It removes that message from the queue, resets the stay timer,
	/// counts an ID'd message as seen, then types the new head or fades out if the queue is empty.
	/// Example: with queue [A, B] and A current, A is removed and B is shown. If currentMessage is
	/// no longer in the queue, the Remove call does nothing and the head is re-typed or the
	/// narrator hides.
	/// </summary>
	protected void speechBubbleButtonDelegate(tk2dButton iSender)
	{
		if (closeImmunity)
		{
			return;
		}
		// Before any message has been shown currentMessage is the empty value (ID None).
		narratorMessages.Remove(currentMessage);
		messageStayTimer = 0f;
		if (currentMessage.messageID != NarratorMessageID.None)
		{
			GameModel.instance.GetNarratorMessageInfo(currentMessage.messageID).increaseTimesSeen();
		}
		if (narratorMessages.Count > 0)
		{
			setTextToNextMessage();
		}
		else
		{
			HideThis(fadeOutTime);
		}
	}

	/// <summary>
	/// Tapping the icon reopens the bubble and re-types the head. With an empty queue,
	/// setTextToNextMessage logs an error and returns.
	/// </summary>
	protected void iconButtonDelegate(tk2dButton iSender)
	{
		showSpeechBubble();
		setTextToNextMessage();
	}

	/// <summary>
	/// Opening the HUD menu closes the current message only when it has an ID and its type is Hint.
	/// closeImmunity still applies through speechBubbleButtonDelegate.
	/// </summary>
	protected void hudMenuOpenedDelegate(tk2dButton iSender)
	{
		if (currentMessage.messageID == NarratorMessageID.None)
		{
			return;
		}
		NarratorMessageInfo _info = GameModel.instance.GetNarratorMessageInfo(currentMessage.messageID);
		if (_info == null || _info.narratorMessageType != NarratorMessageType.Hint)
		{
			return;
		}
		speechBubbleButtonDelegate(null);
	}

	private void ChangedLanguageHandler(Language iLanguage)
	{
		SetFont();
	}

	public void PlayMessage(string message, bool showAutomatically)
	{
		// Free-text messages get ID None, so they are never matched as duplicates, never counted
		// as seen and never repositioned. The showAutomatically flag alone decides their priority.
		if (message == string.Empty || message.Trim() == string.Empty)
		{
			Debug.LogWarning("empty message");
			return;
		}
		AddMessageToQueue(message, showAutomatically, NarratorMessageID.None);
	}

	public void PlayWeaponCollectedMessage(WeaponID weaponID)
	{
		NarratorMessageID _messageID = NarratorMessageID.NotificationWeaponCollected;
		// The integer overload of Random.Range excludes its upper bound, so this yields 0, 1 or 2.
		// A result of 0 keeps the base ID, giving each of the three variants roughly a
		// one-in-three chance.
		int _randomNum = UnityEngine.Random.Range(0, 3);
		if (_randomNum == 1)
		{
			_messageID = NarratorMessageID.NotificationWeaponCollected1;
		}
		else if (_randomNum == 2)
		{
			_messageID = NarratorMessageID.NotificationWeaponCollected2;
		}
		NarratorMessageInfo _info = GameModel.instance.GetNarratorMessageInfo(_messageID);
		if (_info == null)
		{
			Debug.LogWarning("Null info : " + _messageID);
			return;
		}
		if (messageAlreadyInQueue(_messageID))
		{
			Debug.Log("Message: " + _messageID + " already queueing");
			return;
		}
		// canShow decides whether the player still gets this message. The weapon name is appended
		// directly after the localized text, and weapon-collected messages always queue at low
		// priority.
		if (_info.canShow())
		{
			bool _showAutomatically = false;
			if (_info.GetMessage() == null)
			{
				Debug.LogWarning("Null message: " + _messageID);
				return;
			}
			if (_info.GetMessage() == string.Empty || _info.GetMessage().Trim() == string.Empty)
			{
				Debug.LogWarning("Empty message: " + _messageID);
				return;
			}
			string _message = _info.GetMessage() + GameModel.instance.GetWeaponInfo(weaponID).GetWeaponName();
			AddMessageToQueue(_message, _showAutomatically, _messageID);
		}
		else
		{
			Debug.Log("Player has already seen: " + _messageID);
		}
	}

	public void PlayMessage(NarratorMessageID messageID)
	{
		if (messageID == NarratorMessageID.None)
		{
			return;
		}
		NarratorMessageInfo _info = GameModel.instance.GetNarratorMessageInfo(messageID);
		if (_info == null)
		{
			Debug.LogWarning("Null info : " + messageID);
			return;
		}
		if (messageAlreadyInQueue(messageID))
		{
			Debug.Log("Message: " + messageID + " already queueing");
			return;
		}
		if (_info.canShow())
		{
			bool _showAutomatically = false;
			// Tip and Hint messages go in as high priority; every other type queues at low
			// priority. Messages refused by canShow are dropped silently here.
			if (_info.narratorMessageType == NarratorMessageType.Tip || _info.narratorMessageType == NarratorMessageType.Hint)
			{
				_showAutomatically = true;
			}
			if (_info.GetMessage() == null)
			{
				Debug.LogWarning("Null message: " + messageID);
				return;
			}
			if (_info.GetMessage() == string.Empty || _info.GetMessage().Trim() == string.Empty)
			{
				Debug.LogWarning("Empty message: " + messageID);
				return;
			}
			AddMessageToQueue(_info.GetMessage(), _showAutomatically, messageID);
		}
	}

	/// <summary>
	/// A match on the current message is closed through the normal path. That path is blocked by
	/// closeImmunity and counts the message as seen, which is why tutorials lift immunity just
	/// before calling this. A queued match is removed without being counted. Only the first
	/// matching entry is removed.
	/// </summary>
	public void RemoveMessage(NarratorMessageID messageID)
	{
		if (currentMessage.messageID == messageID)
		{
			speechBubbleButtonDelegate(null);
			return;
		}
		int _index = -1;
		foreach (NarratorMessage _message in narratorMessages)
		{
			if (_message.messageID == messageID)
			{
				_index = narratorMessages.IndexOf(_message);
				break;
			}
		}
		if (_index >= 0)
		{
			narratorMessages.RemoveAt(_index);
			Debug.Log("Removed " + messageID + " from queue");
		}
		else
		{
			Debug.Log("Couldn't find " + messageID + " in queue");
		}
	}

	/// <summary>
	/// Messages with ID None never count as duplicates, so repeated free-text messages all queue.
	/// </summary>
	protected bool messageAlreadyInQueue(NarratorMessageID messageId)
	{
		foreach (NarratorMessage _message in narratorMessages)
		{
			if (_message.messageID != NarratorMessageID.None && _message.messageID == messageId)
			{
				return true;
			}
		}
		return false;
	}

	protected void AddMessageToQueue(string message, bool showAutomatically, NarratorMessageID messageID)
	{
		NarratorMessage _messageObject = new NarratorMessage();
		_messageObject.message = message;
		_messageObject.priority = NarratorMessagePriority.LowPriority;
		_messageObject.messageID = messageID;
		// Computed before insertion: text must be set when the queue was empty or the bubble was
		// not yet showing, which includes the fade-in period in fading mode.
		bool _needToSetText = narratorMessages.Count <= 0 || isShowingBubble == false;
		// A high-priority message goes ahead of the first non-high entry, which can be the
		// low-priority message currently on screen. Example: queue [L1 (shown), L2] plus a new
		// high-priority H gives [H, L1, L2].
		if (showAutomatically)
		{
			_messageObject.priority = NarratorMessagePriority.HighPriority;
			if (narratorMessages.Count > 0)
			{
				bool _addedIt = false;
				for (int _index = 0; _index < narratorMessages.Count; _index++)
				{
					if (narratorMessages[_index].priority != NarratorMessagePriority.HighPriority)
					{
						narratorMessages.Insert(_index, _messageObject);
						showSpeechBubble();
						_addedIt = true;
						break;
					}
				}
				if (!_addedIt)
				{
					narratorMessages.Add(_messageObject);
					showSpeechBubble();
				}
			}
			else
			{
				narratorMessages.Add(_messageObject);
				showSpeechBubble();
			}
		}
		else
		{
			narratorMessages.Add(_messageObject);
			showSpeechBubble();
		}
		// Otherwise the new arrival cuts short a current message that is neither a Tip nor a Hint.
		// In the example above, closing L1 removes it and H becomes the shown head. For plain
		// appends, [L1, L2] becomes L2 shown. Tips and Hints stay until they time out or are
		// dismissed.
		if (_needToSetText)
		{
			setTextToNextMessage();
		}
		else if (GameModel.instance.GetNarratorMessageInfo(currentMessage.messageID).narratorMessageType != NarratorMessageType.Tip && GameModel.instance.GetNarratorMessageInfo(currentMessage.messageID).narratorMessageType != NarratorMessageType.Hint)
		{
			speechBubbleButtonDelegate(null);
		}
	}

	protected void setTextToNextMessage()
	{
		// Resetting the timer here gives every newly typed message the full stay time.
		messageStayTimer = 0f;
		if (narratorMessages.Count <= 0)
		{
			Debug.LogError("Problem with narrator message queue");
			return;
		}
		// Only ID'd messages are repositioned. Free-text messages keep wherever the previous
		// message left the narrator.
		if (narratorMessages[0].messageID != NarratorMessageID.None)
		{
			NarratorMessageInfo _info = GameModel.instance.GetNarratorMessageInfo(narratorMessages[0].messageID);
			if (_info != null)
			{
				if (_info.narratorMessageID == NarratorMessageID.NotificationWeaponCollected || _info.narratorMessageID == NarratorMessageID.NotificationWeaponCollected1 || _info.narratorMessageID == NarratorMessageID.NotificationWeaponCollected2)
				{
					messageStayTimer = maxTimeMessageStay / 2f;
				}
				// Tips move to inFrontZ and other types to normalZ. After Start both fields hold
				// the same value.
				if (_info.narratorMessageType == NarratorMessageType.Tip)
				{
					Vector3 _tipPosition = base.transform.position;
					_tipPosition.z = inFrontZ;
					base.transform.position = _tipPosition;
				}
				else
				{
					Vector3 _tipPosition2 = base.transform.position;
					_tipPosition2.z = normalZ;
					base.transform.position = _tipPosition2;
				}
				if (doesMessageAppearAtBottomOfScreen(_info.narratorMessageID))
				{
					Vector3 _tipPosition3 = base.transform.localPosition;
					_tipPosition3.y = bottomY;
					_tipPosition3.x = narratorX;
					base.transform.localPosition = _tipPosition3;
				}
				else if (base.transform.localPosition.y != normalY)
				{
					Vector3 _tipPosition4 = base.transform.localPosition;
					_tipPosition4.y = normalY;
					_tipPosition4.x = narratorX;
					base.transform.localPosition = _tipPosition4;
				}
			}
		}
		currentMessage = narratorMessages[0];
		if (narratorMessages[0].message == string.Empty)
		{
			Debug.LogError("message is empty:" + narratorMessages[0].messageID);
		}
		// Stopping by name ends any typing run still in progress, so two coroutines never write to
		// the text at once. Stopping by string only affects coroutines started by string, which is
		// how it is started on the next line.
		StopCoroutine("SetTextsEnum");
		StartCoroutine("SetTextsEnum", narratorMessages[0].message);
	}

	/// <summary>
	/// Typewriter effect. Each step shows the first _currentIndex characters after the brown color
	/// prefix and waits at least 0.015 seconds, so a 100-character plain message takes about 101
	/// steps, roughly 1.5 seconds. Null or empty input leaves the previous text untouched.
	/// </summary>
	private IEnumerator SetTextsEnum(string iString)
	{
		if (iString != null && iString != string.Empty)
		{
			bubbleText.Text = string.Empty;
			int _currentIndex = 0;
			bool _doneDisplaying = false;
			bubbleText.maxWidth = 1.8f;
			if (bossHeadAnimation != null)
			{
				bossHeadAnimation.isAnimating = true;
			}
			bubbleText.Color = Color.white;
			while (!_doneDisplaying)
			{
				bubbleText.Text = GHConst.COLOR_HEX_BROWN + iString.Substring(0, _currentIndex);
				if (_currentIndex == iString.Length)
				{
					_doneDisplaying = true;
				}
				// A '[' jumps the index to its matching ']', so a bracketed run appears all at
				// once. Example with "a[b]c": the step at index 1 jumps to 3, the increment makes
				// it 4, and the next display is "a[b]". An unclosed '[' restores the index, and
				// the text is then typed character by character.
				if (!_doneDisplaying && iString.ToCharArray()[_currentIndex] == '[')
				{
					int _orignalCurrentIndex = _currentIndex;
					bool _foundCLoseBracket = false;
					while (_currentIndex < iString.Length - 1)
					{
						_currentIndex++;
						if (iString.ToCharArray()[_currentIndex] == ']')
						{
							_foundCLoseBracket = true;
							break;
						}
					}
					if (!_foundCLoseBracket)
					{
						_currentIndex = _orignalCurrentIndex;
					}
				}
				_currentIndex++;
				yield return new WaitForSeconds(0.015f);
			}
			bubbleText.Color = Color.white;
			// The boss head keeps animating for half a second after typing finishes.
			if (bossHeadAnimation != null)
			{
				yield return new WaitForSeconds(0.5f);
				bossHeadAnimation.isAnimating = false;
			}
		}
	}

	protected bool doesMessageAppearAtBottomOfScreen(NarratorMessageID messageID)
	{
		NarratorMessageID[] array = mesagesThatAppearBottomScreen;
		foreach (NarratorMessageID _message in array)
		{
			if (_message == messageID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns early only when the icon is already shown and no hide is pending. A pending fade-out
	/// is overridden by restoring the position and fading back in. With fading on, isShowingIcon
	/// becomes true only after the fade-in delay.
	/// </summary>
	protected void showIcon()
	{
		if (isShowingIcon && !doHideThis)
		{
			return;
		}
		iconGO.transform.localPosition = iconPosition;
		if (GameModel.canDoFading)
		{
			GHTool.FadeTo(iconSprite.gameObject, 1f, fadeInTime);
			StartCoroutine(showIconHelper(fadeInTime));
		}
		else
		{
			isShowingIcon = true;
		}
	}

	protected IEnumerator showIconHelper(float time)
	{
		yield return new WaitForSeconds(time);
		isShowingIcon = true;
	}

	/// <summary>
	/// The same rule applies as for the icon. Because isShowingBubble stays false during the
	/// fade-in, repeated calls in that window restart the fades and start more helper coroutines.
	/// </summary>
	protected void showSpeechBubble()
	{
		if (isShowingBubble && !doHideThis)
		{
			return;
		}
		if (!isShowingIcon || doHideThis)
		{
			showIcon();
		}
		bubbleGO.transform.localPosition = bubblePosition;
		if (GameModel.canDoFading)
		{
			tk2dBaseSprite[] _sprites = bubbleGO.GetComponentsInChildren<tk2dBaseSprite>();
			tk2dBaseSprite[] array = _sprites;
			foreach (tk2dBaseSprite _sprite in array)
			{
				GHTool.FadeTo(_sprite.gameObject, 1f, fadeInTime);
			}
			GHTool.FadeText(bubbleText, 1f, fadeInTime);
			// Cancels any pending hide so that Update does not push the bubble offscreen after it
			// has faded back in.
			doHideThis = false;
			StartCoroutine(showBubbleHelper(fadeInTime));
		}
		else
		{
			isShowingBubble = true;
			bubbleSprite.color = Color.white;
			bubbleText.Color = Color.white;
		}
	}

	protected IEnumerator showBubbleHelper(float time)
	{
		yield return new WaitForSeconds(time);
		isShowingBubble = true;
	}

	/// <summary>
	/// In fading mode the bubble sprites, icon and text fade to zero over the given time, and
	/// Update moves them offscreen afterwards. Without fading they move offscreen at once.
	/// </summary>
	protected void HideThis(float time)
	{
		if (GameModel.canDoFading)
		{
			tk2dBaseSprite[] _sprites = bubbleGO.GetComponentsInChildren<tk2dBaseSprite>();
			tk2dBaseSprite[] array = _sprites;
			foreach (tk2dBaseSprite _sprite in array)
			{
				GHTool.FadeTo(_sprite.gameObject, 0f, time);
			}
			GHTool.FadeTo(iconSprite.gameObject, 0f, time);
			GHTool.FadeText(bubbleText, 0f, time);
			hideThisHelperTime = time;
			hideThisHelperTimer = 0f;
			doHideThis = true;
		}
		else
		{
			bubbleGO.transform.localPosition = GHConst.POS_OFF_SCREEN;
			iconGO.transform.localPosition = GHConst.POS_OFF_SCREEN;
			isShowingBubble = false;
			isShowingIcon = false;
		}
	}

	/// <summary>
	/// Listens to XP updates and starts level-based tutorials. Workshop, random-weapon and
	/// chest-game checks run on every update; the map, objective and multiplier tutorials run only
	/// when this update was a level-up.
	/// </summary>
	protected void updateXPDelegate(float iXP, string OldRank, bool iHasLeveledUp, bool iHasNewRank)
	{
		PlayerInfo _playerInfo = GameModel.instance.playerInfo;
		if (_playerInfo == null)
		{
			return;
		}
		if (GameModel.canDoFading)
		{
			// Fading mode: the first qualifying update primes the workshop tutorial, and a later
			// update without a level-up starts it immediately.
			if (_playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_WORKSHOP && !hasStartedWorkshopTutorial)
			{
				if (!primeWorkshopTutorial)
				{
					primeWorkshopTutorial = true;
				}
				else if (!iHasLeveledUp)
				{
					DoWorkshopTutorial(false);
				}
			}
		}
		else if (_playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_WORKSHOP && !hasStartedWorkshopTutorial)
		{
			// Non-fading mode: one level past the unlock level marks the workshop unlocked before
			// the tutorial runs. The level-up flag becomes waitTillNextDeath, so the tutorial
			// waits for a boss death when the player has just leveled.
			if (_playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_WORKSHOP + 1)
			{
				_playerInfo.workshopUnlocked = true;
			}
			DoWorkshopTutorial(iHasLeveledUp);
		}
		if (!hasShownRandomWeaponButtonHint && GameModel.instance.playerInfo.level >= GHConst.LEVEL_TO_BE_SHOWN_RANDOM_WEAPON_BUTTON)
		{
			DoRandomWeaponButton();
		}
		// Uses equality, so this fires on every XP update at exactly that level. The tutorial
		// starts once a session, and only while canShow allows it.
		if (_playerInfo.level == GHConst.LEVEL_TO_UNLOCK_CHEST_GAME)
		{
			DoChestGameTutorialSequence();
		}
		if (!iHasLeveledUp)
		{
			return;
		}
		if (_playerInfo.level == GHConst.LEVEL_TO_UNLOCK_MAP)
		{
			DoUnlockPlaygroundTutorialSequence();
		}
		// Uses at least, not equality. The objective tutorial is limited by canShow on
		// IntroObjective.
		if (_playerInfo.level >= GHConst.LEVEL_TO_UNLOCK_OBJECTIVES)
		{
			DoObjectiveTutorial();
		}
		if (_playerInfo.level == GHConst.LEVEL_TO_BE_SHOWN_MULTIPLIER)
		{
			DoMultiplierTutorialSequence();
		}
	}

	public void DoIntroTutroialSequence()
	{
		StartCoroutine(introTutorialSequenceHelper());
	}

	public void DoUnlockPlaygroundTutorialSequence()
	{
		// Skips the sequence when the playground stage is already constructing or unlocked. A null
		// hud only logs a warning and does nothing.
		if (GameModel.instance.GetStageInfo(StageID.Playground).stageState == StageState.Constructing || GameModel.instance.GetStageInfo(StageID.Playground).stageState == StageState.Unlocked)
		{
			Debug.Log("Player has already unlocked playground, no point in doing it again");
			return;
		}
		if (hud == null)
		{
			Debug.LogWarning("Gamemodel hud reference null, can not do this tutorial without hud reference!");
		}
		else
		{
			StartCoroutine(introUnlockPlaygroundSequenceHelper());
		}
	}

	public void DoMultiplierTutorialSequence()
	{
		if (hud == null)
		{
			Debug.LogWarning("Gamemodel hud reference null, can not do this tutorial without hud reference!");
		}
		else
		{
			StartCoroutine(introMultiplierSequenceHelper());
		}
	}

	public void DoChestGameTutorialSequence()
	{
		// The started flag lives only on this component, so canShow on EnterChestGame is what
		// limits this tutorial across sessions.
		if (!hasStartedChestGameTutorial && GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.EnterChestGame).canShow())
		{
			hasStartedChestGameTutorial = true;
			StartCoroutine(intoChestGameSequenceHelper());
		}
	}

	/// <summary>
	/// Both branches run the same checks: not yet started, not already running, and PartsPickUp
	/// still allowed by canShow.
	/// </summary>
	public void DoWorkshopTutorial(bool waitTillNextDeath)
	{
		if (GameModel.canDoFading)
		{
			if (hasStartedWorkshopTutorial)
			{
				return;
			}
			if (isDoingWorkshopTutorial)
			{
				return;
			}
			if (GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.PartsPickUp).canShow())
			{
				StartCoroutine(introWorkshopHelper(waitTillNextDeath));
			}
		}
		else
		{
			if (hasStartedWorkshopTutorial)
			{
				return;
			}
			if (isDoingWorkshopTutorial)
			{
				return;
			}
			if (GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.PartsPickUp).canShow())
			{
				StartCoroutine(introWorkshopHelper(waitTillNextDeath));
			}
		}
	}

	public void DoReviveTutorial()
	{
		if (GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.IntroRevive).canShow())
		{
			StartCoroutine(introReviveHelper());
		}
	}

	public void DoObjectiveTutorial()
	{
		if (GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.IntroObjective).canShow())
		{
			StartCoroutine(introObjectiveHelper());
		}
	}

	protected void HighlightObject(GameObject objectToHighlight)
	{
		HighlightObject(objectToHighlight, true, true);
	}

	/// <summary>
	/// The previously highlighted object is returned to its recorded local position first. The new
	/// object is then pulled to inFrontZ in world space so it sits at the overlay depth.
	/// </summary>
	protected void HighlightObject(GameObject objectToHighlight, bool blockBackground, bool useArrow)
	{
		if (objectToHighlight == null)
		{
			Debug.LogWarning("tryign to highlight null object");
			return;
		}
		if (highlightedObject != null)
		{
			highlightedObject.transform.localPosition = highlightedObjectOriginalPos;
		}
		highlightedObject = objectToHighlight;
		highlightedObjectOriginalPos = highlightedObject.transform.localPosition;
		Vector3 _pos = highlightedObject.transform.position;
		_pos.z = inFrontZ;
		highlightedObject.transform.position = _pos;
		if (blockBackground)
		{
			// The blocker is created once and reused. It is destroyed only by a later call with
			// blockBackground false or by unhighlightAll. Its z offsets from inFrontZ are +0.3, or
			// +0.2 on iPad.
			if (tutorialBlocker == null && tutorialBlockerPrefab != null)
			{
				Vector3 _blockerPos = Vector3.forward * (inFrontZ + 0.3f) + Vector3.up * 3.25f;
				if (GameModel.screenRatio == ScreenRatio.iPad)
				{
					_blockerPos = Vector3.forward * (inFrontZ + 0.2f) + Vector3.up * 3.1f;
				}
				tutorialBlocker = UnityEngine.Object.Instantiate(tutorialBlockerPrefab, _blockerPos, Quaternion.identity) as GameObject;
			}
		}
		else if (tutorialBlocker != null)
		{
			UnityEngine.Object.Destroy(tutorialBlocker);
		}
		if (useArrow)
		{
			StartCoroutine(UseArrowSoon());
		}
		else if (tutorialArrow != null)
		{
			UnityEngine.Object.Destroy(tutorialArrow);
		}
	}

	/// <summary>
	/// The arrow is placed now and again 0.2 seconds later, so it follows a target that moves
	/// during that interval.
	/// </summary>
	protected IEnumerator UseArrowSoon()
	{
		UseArrowNow();
		yield return new WaitForSeconds(0.2f);
		UseArrowNow();
	}

	protected void UseArrowNow()
	{
		if (highlightedObject != null)
		{
			float _arrowOffset = 0.1f;
			// Only the z and w components of the rotation are kept, so the arrow turns within the
			// screen plane. It sits 0.1 units along the rotated down direction from the target and
			// 0.1 units closer than inFrontZ on z.
			Quaternion _arrowRotation = Quaternion.LookRotation(highlightedObject.transform.position, new Vector3(0f, 0f, -1f));
			_arrowRotation.x = 0f;
			_arrowRotation.y = 0f;
			Vector3 _arrowPos = highlightedObject.transform.position + _arrowRotation * (Vector3.down * _arrowOffset);
			_arrowPos.z = inFrontZ - _arrowOffset;
			// The arrow is created once and then only moved and rotated on later calls.
			if (tutorialArrow == null && tutorialArrowPrefab != null)
			{
				tutorialArrow = UnityEngine.Object.Instantiate(tutorialArrowPrefab, _arrowPos, _arrowRotation) as GameObject;
				return;
			}
			tutorialArrow.transform.position = _arrowPos;
			tutorialArrow.transform.rotation = _arrowRotation;
		}
	}

	/// <summary>
	/// Restores the highlighted object's position and destroys the overlay objects. Destroy takes
	/// effect at the end of the frame, after which the fields compare equal to null and
	/// HighlightObject creates new ones.
	/// </summary>
	protected void unhighlightAll()
	{
		if (highlightedObject != null)
		{
			highlightedObject.transform.localPosition = highlightedObjectOriginalPos;
			highlightedObject = null;
		}
		UnityEngine.Object.Destroy(tutorialBlocker);
		UnityEngine.Object.Destroy(tutorialArrow);
	}

	protected void clearAllMessages()
	{
		// Clearing the queue first makes the close call hide the narrator, because no next message
		// remains.
		narratorMessages.Clear();
		speechBubbleButtonDelegate(null);
	}

	/// <summary>
	/// Intro sequence. The player drags the boss or opens the menu, the open button is highlighted,
	/// the BGE entry in the weapon list is highlighted with a blocker, and the sequence waits until
	/// BGE is the current weapon. Scrolling in the list is disabled meanwhile.
	/// </summary>
	protected IEnumerator introTutorialSequenceHelper()
	{
		yield return new WaitForSeconds(0.5f);
		hud.openMenuButton.ButtonPressedEvent += introTutorialHudOpenButtonDelegate;
		PlayMessage(NarratorMessageID.IntroDrag);
		closeImmunity = true;
		BossScript _boss = PlayScene.instance.GetBoss();
		// The wait also ends if the boss reference is null.
		while (!(_boss == null) && !_boss.IsBeingDragged() && !hasPressedOpenButton)
		{
			yield return new WaitForSeconds(0.1f);
		}
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroDrag);
		int _timeoutInARow = 0;
		// Gives the player up to 25 checks of 0.1 seconds, about 2.5 seconds, to open the menu
		// before the button is highlighted.
		while (_timeoutInARow < 25 && !hasPressedOpenButton)
		{
			yield return new WaitForSeconds(0.1f);
			_timeoutInARow++;
		}
		if (hud != null)
		{
			HighlightObject(hud.openMenuButton.gameObject, false, true);
		}
		closeImmunity = true;
		PlayMessage(NarratorMessageID.IntroChooseThumbtack);
		while (!hasPressedOpenButton)
		{
			yield return new WaitForSeconds(0.1f);
		}
		GameObject _weaponList = GameObject.Find("WeaponListOffice");
		_weaponList.GetComponent<UIScrollList>().touchScroll = false;
		GameObject _container = _weaponList.transform.FindChild("Mover").FindChild("WeaponContainer0").gameObject;
		tk2dSprite[] _iconsInList = _container.GetComponentsInChildren<tk2dSprite>();
		GameObject menuItem = null;
		tk2dSprite[] _source = _iconsInList;
		foreach (tk2dSprite _sprite in _source)
		{
			if (_sprite.spriteId == _sprite.GetSpriteIdByName("iconWeaponBGE"))
			{
				// Grey (0.5, 0.5, 0.5, 1) plus a fifth of white gives (0.7, 0.7, 0.7, 1.2), a
				// lighter grey tint on the chosen icon.
				_sprite.color = Color.grey + Color.white * 0.2f;
				menuItem = _sprite.transform.parent.gameObject;
				break;
			}
		}
		// Falls back to highlighting the whole container when no icon uses the BGE sprite.
		if (menuItem == null)
		{
			Debug.LogError("Can't find BGE in menu");
			menuItem = _container;
		}
		yield return new WaitForSeconds(0.1f);
		HighlightObject(menuItem, true, true);
		do
		{
			yield return new WaitForSeconds(0.1f);
		}
		while (PlayScene.instance.GetCurrentWeaponID() != WeaponID.BGE);
		_weaponList.GetComponent<UIScrollList>().touchScroll = true;
		unhighlightAll();
		// Immunity is lifted before RemoveMessage so the shown message can close and the new one
		// can advance.
		closeImmunity = false;
		PlayMessage(NarratorMessageID.IntroTutorialAimWeapon);
		RemoveMessage(NarratorMessageID.IntroChooseThumbtack);
		RemoveMessage(NarratorMessageID.IntroAimWeapon);
		yield return new WaitForSeconds(12.5f);
		PlayMessage(NarratorMessageID.IntroBuyWeapon);
		Debug.Log("Intro tutorial helper complete");
	}

	protected void introTutorialResetButtonDelegate(tk2dButton iSender)
	{
		hasPressedResetButton = true;
	}

	/// <summary>
	/// The handler stays subscribed to the menu button after the sequence, so every later press
	/// also unhighlights and removes a queued IntroBuyWeapon.
	/// </summary>
	protected void introTutorialHudOpenButtonDelegate(tk2dButton iSender)
	{
		unhighlightAll();
		hasPressedOpenButton = true;
		RemoveMessage(NarratorMessageID.IntroBuyWeapon);
	}

	/// <summary>
	/// Map unlock sequence: open the menu (skipped if it is already open), press the map button,
	/// pick the playground stage, press build, wait for construction, then invite the player to
	/// enter.
	/// </summary>
	protected IEnumerator introUnlockPlaygroundSequenceHelper()
	{
		if (hud == null)
		{
			Debug.LogError("HUD null");
		}
		yield return new WaitForSeconds(1.1f);

		HUD _hud = hud;
		PlayMessage(NarratorMessageID.IntroMap);
		closeImmunity = true;
		HighlightObject(_hud.openMenuButton.gameObject, false, true);
		if (!HUD.IsMenuOpen())
		{
			_hud.openMenuButton.ButtonPressedEvent += introTutorialMapOpenButtonDelegate;
			while (!hasOpenedMenu)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield return new WaitForSeconds(0.15f);
		_hud.ShowMapButton();
		HighlightObject(_hud.mapButton.gameObject);
		_hud.mapButton.ButtonPressedEvent += introTutorialMapMapButtonDelegate;
		while (!hasOpenedMap)
		{
			yield return new WaitForSeconds(0.1f);
		}
		PlayMessage(NarratorMessageID.IntroMapBuy);
		// Pattern repeated in the tutorials: the next message is queued behind the shown one,
		// immunity is briefly lifted so RemoveMessage can close the shown one and let the new one
		// become the head, and then immunity is restored.
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroMap);
		closeImmunity = true;
		yield return new WaitForSeconds(0.1f);
		GameObject _stagePlaygroundGO = GameObject.Find("StagePlayground");
		if (_stagePlaygroundGO == null)
		{
			Debug.LogError("Can't find playground!");
		}
		HighlightObject(_stagePlaygroundGO);
		_stagePlaygroundGO.GetComponent<tk2dButton>().ButtonPressedEvent += introTutorialMapStageButtonDelegate;
		_stagePlaygroundGO.GetComponentInChildren<tk2dSprite>().color = Color.gray + Color.white * 0.2f;
		while (!hasClickedStage)
		{
			yield return new WaitForSeconds(0.1f);
		}
		PlayMessage(NarratorMessageID.IntroMapBuild);
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroMapBuy);
		closeImmunity = true;
		// Credits exactly the playground's coin cost, so the player can always afford the build
		// step.
		GameModel.instance.AddCoins(GameModel.instance.GetStageInfo(StageID.Playground).costCoins, IncomeType.None);
		GameObject _buildNowButtonGO = GameObject.Find("Build Now Button");
		if (_buildNowButtonGO == null)
		{
			Debug.LogError("Can't find build Now Button");
		}
		HighlightObject(_buildNowButtonGO);
		_buildNowButtonGO.GetComponent<tk2dButton>().ButtonPressedEvent += introTutorialMapBuildStageButtonDelegate;
		while (!hasClickedBuildNow)
		{
			yield return new WaitForSeconds(0.1f);
		}
		unhighlightAll();
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroMapBuild);
		MapStageScript _playgroundMapStage = _stagePlaygroundGO.GetComponent<MapStageScript>();
		// Waits until the map stage reports that construction is finished before playing the final
		// message.
		while (_playgroundMapStage.getIsConstructing())
		{
			yield return new WaitForSeconds(0.1f);
		}
		PlayMessage(NarratorMessageID.IntroEnterPlayground);
	}

	protected void introTutorialMapOpenButtonDelegate(tk2dButton iSender)
	{
		hasOpenedMenu = true;
	}

	protected void introTutorialMapMapButtonDelegate(tk2dButton iSender)
	{
		hasOpenedMap = true;
	}

	protected void introTutorialMapStageButtonDelegate(tk2dButton iSender)
	{
		RemoveMessage(NarratorMessageID.IntroEnterPlayground);
		hasClickedStage = true;
	}

	protected void introTutorialMapBuildStageButtonDelegate(tk2dButton iSender)
	{
		hasClickedBuildNow = true;
	}

	/// <summary>
	/// Chest-game sequence. The map flag is reset first so an earlier map opening does not count.
	/// After the map opens, the ship moves in and pressing it removes the EnterChestGame message.
	/// closeImmunity is never set here.
	/// </summary>
	protected IEnumerator intoChestGameSequenceHelper()
	{
		PlayMessage(NarratorMessageID.PirateShip);
		hasOpenedMap = false;
		hud.mapButton.ButtonPressedEvent += pirateSequenceMapButtonDelegate;
		while (!hasOpenedMap)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.1f);
		PlayMessage(NarratorMessageID.EnterChestGame);
		RemoveMessage(NarratorMessageID.PirateShip);
		GameObject _mapPanelGO = GameObject.Find("Map Panel");
		if (_mapPanelGO == null)
		{
			Debug.LogError("Couldn't find map panel");
		}
		_mapPanelGO.GetComponent<MapPanel>().MovePirateShipIn(3f);
		_mapPanelGO.GetComponent<MapPanel>().pirateShip.GetComponent<tk2dButton>().ButtonPressedEvent += pirateSequencePirateShipButtonDelegate;
	}

	protected void pirateSequenceMapButtonDelegate(tk2dButton iSender)
	{
		hasOpenedMap = true;
	}

	protected void pirateSequencePirateShipButtonDelegate(tk2dButton iSender)
	{
		RemoveMessage(NarratorMessageID.EnterChestGame);
	}

	/// <summary>
	/// Workshop tutorial. The fading and non-fading branches run the same steps: optionally wait
	/// for a boss death, spawn one part drop, wait for pickup, grant the remaining parts, unlock
	/// and save, then walk through AssembleWeapon0 to AssembleWeapon3 while the player assembles
	/// and collects the weapon.
	/// </summary>
	protected IEnumerator introWorkshopHelper(bool waitForNextDeath)
	{
		if (GameModel.canDoFading)
		{
			if (!hasStartedWorkshopTutorial)
			{
				hasStartedWorkshopTutorial = true;
				Debug.Log("Has started workshop tutorial is true: " + hasStartedWorkshopTutorial);
				yield return new WaitForSeconds(0.2f);
				if (waitForNextDeath)
				{
					// The first loop skips a death already in progress; the second then waits for
					// the next one.
					while (PlayScene.instance.GetCurrentBoss().IsBossDead())
					{
						yield return new WaitForSeconds(0.2f);
					}
					while (!PlayScene.instance.GetCurrentBoss().IsBossDead())
					{
						yield return new WaitForSeconds(0.2f);
					}
					Debug.Log("Workshop tutorial reached adequate number of deaths to continue.");
				}
				yield return new WaitForSeconds(0.1f);
				if (!isDoingWorkshopTutorial)
				{
					isDoingWorkshopTutorial = true;
					Debug.Log("Is doing workshop tutorial is true: " + isDoingWorkshopTutorial);
					clearAllMessages();
					yield return new WaitForSeconds(0.1f);
					PlayMessage(NarratorMessageID.PartsPickUp);
					// Resets the seen count stored for PartsPickUp after queuing it. The count is
					// incremented once after the parts are granted and again when RemoveMessage
					// closes the message.
					GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.PartsPickUp).SetTimesHasShownBySaveFile(0);
					closeImmunity = true;
					Debug.Log("Cleared messages, playing PartsPickUp, decrease times seen, close immunity true");
					dropItems = new GameObject[1];
					GameObject _dropItemPrefab = PlayScene.instance.gameDropItemPrefab;
					WeaponInfo _knifeInfo = GameModel.instance.GetWeaponInfo(WeaponID.WaterGun);
					int _index = 0;
					while (_index < 1)
					{
						if (!alreadyCreatedOneWater)
						{
							alreadyCreatedOneWater = true;
							// For index 0 the angle is (0 - 1) * 25 = -25 degrees. The 0.4-unit
							// upward offset is tilted by that angle, about 0.17 to the side and
							// 0.36 up from the boss head.
							Vector3 _posToInstantiate = PlayScene.instance.GetBossHeadTransform().position + Quaternion.AngleAxis(((float)_index - 1f) * 25f, Vector3.forward) * (Vector3.up * 0.4f);
							dropItems[_index] = UnityEngine.Object.Instantiate(_dropItemPrefab, _posToInstantiate, Quaternion.identity) as GameObject;
							StageDropItemWeaponPartScript _oneDropItemScript = dropItems[_index].GetComponent<StageDropItemWeaponPartScript>();
							_oneDropItemScript.SetContents(_knifeInfo.GetWeaponParts()[_index]);
							_oneDropItemScript.spawnItemDelegate += SpawnItemsDelegateHandler;
							// Disabling auto-destroy keeps the drop in the scene until the player
							// picks it up, which the wait below depends on.
							dropItems[_index].GetComponent<AutoDestroyObject>().enabled = false;
							PlayScene.instance.AddDropItemToArray(_oneDropItemScript);
						}
						_index++;
					}
					while (dropItems[0] != null)
					{
						yield return new WaitForSeconds(0.5f);
					}
					// Parts at indices 1 and 2 are added only if the player holds none, so the
					// weapon always ends up complete.
					if (GameModel.instance.GetWeaponPartInfo(_knifeInfo.GetWeaponParts()[1]).count < 1)
					{
						GameModel.instance.AddWeaponPart(_knifeInfo.GetWeaponParts()[1]);
					}
					if (GameModel.instance.GetWeaponPartInfo(_knifeInfo.GetWeaponParts()[2]).count < 1)
					{
						GameModel.instance.AddWeaponPart(_knifeInfo.GetWeaponParts()[2]);
					}
					if (unlockedWorkshopTutorialDelegate != null)
					{
						unlockedWorkshopTutorialDelegate();
					}
					GameModel.instance.playerInfo.workshopUnlocked = true;
					GameModel.instance.SaveGame();
					GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.PartsPickUp).increaseTimesSeen();
					Debug.Log("Playing AssembleWeapon0 and attempting to remove PartsPickUp");
					PlayMessage(NarratorMessageID.AssembleWeapon0);
					closeImmunity = false;
					RemoveMessage(NarratorMessageID.PartsPickUp);
					closeImmunity = true;
					Debug.Log("Should now be playing AssembleWeapon0");
					GameObject _workshopGO = null;
					do
					{
						_workshopGO = GameObject.Find("WorkshopPrefab(Clone)");
						yield return new WaitForSeconds(0.5f);
					}
					while (_workshopGO == null);
					_workshopGO.GetComponent<WorkshopHandler>().ScrollToWeapon(WeaponID.WaterGun);
					PlayMessage(NarratorMessageID.AssembleWeapon1);
					closeImmunity = false;
					RemoveMessage(NarratorMessageID.AssembleWeapon0);
					closeImmunity = true;
					GameObject _knifeObject = GameObject.Find("WaterGun");
					HighlightObject(_knifeObject, true, false);
					WorkshopItemScript _knifeItemScript = _knifeObject.GetComponent<WorkshopItemScript>();
					_knifeObject.transform.parent.parent.gameObject.GetComponent<UIScrollList>().touchScroll = false;
					// Credits the weapon's coin cost so the assembly step can be paid for.
					GameModel.instance.AddCoins(_knifeInfo.costCoin, IncomeType.None);
					while (_knifeItemScript.weaponInfo.weaponLevel != WeaponLevel.Assembling)
					{
						yield return new WaitForSeconds(0.1f);
					}
					PlayMessage(NarratorMessageID.AssembleWeapon2);
					closeImmunity = false;
					RemoveMessage(NarratorMessageID.AssembleWeapon1);
					closeImmunity = true;
					// The collider is disabled again on every poll while assembling, keeping the
					// button untouchable until the weapon reaches ToBeCollected.
					_knifeItemScript.assembleButton.gameObject.collider.enabled = false;
					while (_knifeItemScript.weaponInfo.weaponLevel != WeaponLevel.ToBeCollected)
					{
						yield return new WaitForSeconds(0.1f);
						_knifeItemScript.assembleButton.gameObject.collider.enabled = false;
					}
					_knifeItemScript.assembleButton.gameObject.collider.enabled = true;
					PlayMessage(NarratorMessageID.AssembleWeapon3);
					closeImmunity = false;
					RemoveMessage(NarratorMessageID.AssembleWeapon2);
					closeImmunity = true;
					// Compares the weapon level with its zero enum value, reached once the
					// collected weapon leaves the assembly states.
					while (_knifeItemScript.weaponInfo.weaponLevel != 0)
					{
						yield return new WaitForSeconds(0.1f);
					}
					closeImmunity = false;
					RemoveMessage(NarratorMessageID.AssembleWeapon3);
					unhighlightAll();
					_knifeObject.transform.parent.parent.gameObject.GetComponent<UIScrollList>().touchScroll = true;
				}
				else
				{
					Debug.Log("trying to do workshop when already doing");
					yield return new WaitForSeconds(0.1f);
				}
			}
			else
			{
				Debug.Log("trying to do workshop when already started");
				yield return new WaitForSeconds(0.1f);
			}
		}
		else if (!hasStartedWorkshopTutorial)
		{
			hasStartedWorkshopTutorial = true;
			yield return new WaitForSeconds(0.2f);
			if (waitForNextDeath)
			{
				while (PlayScene.instance.GetCurrentBoss().IsBossDead())
				{
					yield return new WaitForSeconds(0.2f);
				}
				while (!PlayScene.instance.GetCurrentBoss().IsBossDead())
				{
					yield return new WaitForSeconds(0.2f);
				}
			}
			yield return new WaitForSeconds(0.1f);
			if (!isDoingWorkshopTutorial)
			{
				isDoingWorkshopTutorial = true;
				clearAllMessages();
				Debug.Log("Playing parts pick up and settign down");
				PlayMessage(NarratorMessageID.PartsPickUp);
				GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.PartsPickUp).SetTimesHasShownBySaveFile(0);
				closeImmunity = true;
				dropItems = new GameObject[1];
				GameObject _dropItemPrefab = PlayScene.instance.gameDropItemPrefab;
				WeaponInfo _knifeInfo = GameModel.instance.GetWeaponInfo(WeaponID.WaterGun);
				int _index = 0;
				while (_index < 1)
				{
					if (!alreadyCreatedOneWater)
					{
						alreadyCreatedOneWater = true;
						Vector3 _posToInstantiate = PlayScene.instance.GetBossHeadTransform().position + Quaternion.AngleAxis(((float)_index - 1f) * 25f, Vector3.forward) * (Vector3.up * 0.4f);
						dropItems[_index] = UnityEngine.Object.Instantiate(_dropItemPrefab, _posToInstantiate, Quaternion.identity) as GameObject;
						StageDropItemWeaponPartScript _oneDropItemScript = dropItems[_index].GetComponent<StageDropItemWeaponPartScript>();
						_oneDropItemScript.SetContents(_knifeInfo.GetWeaponParts()[_index]);
						_oneDropItemScript.spawnItemDelegate += SpawnItemsDelegateHandler;
						dropItems[_index].GetComponent<AutoDestroyObject>().enabled = false;
						PlayScene.instance.AddDropItemToArray(_oneDropItemScript);
					}
					_index++;
				}
				while (dropItems[0] != null)
				{
					yield return new WaitForSeconds(0.5f);
				}
				if (GameModel.instance.GetWeaponPartInfo(_knifeInfo.GetWeaponParts()[1]).count < 1)
				{
					GameModel.instance.AddWeaponPart(_knifeInfo.GetWeaponParts()[1]);
				}
				if (GameModel.instance.GetWeaponPartInfo(_knifeInfo.GetWeaponParts()[2]).count < 1)
				{
					GameModel.instance.AddWeaponPart(_knifeInfo.GetWeaponParts()[2]);
				}
				if (unlockedWorkshopTutorialDelegate != null)
				{
					unlockedWorkshopTutorialDelegate();
				}
				GameModel.instance.playerInfo.workshopUnlocked = true;
				GameModel.instance.SaveGame();
				GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.PartsPickUp).increaseTimesSeen();
				Debug.Log("playing assemble 0 message");
				PlayMessage(NarratorMessageID.AssembleWeapon0);
				closeImmunity = false;
				RemoveMessage(NarratorMessageID.PartsPickUp);
				Debug.Log("removed pick up mesage");
				closeImmunity = true;
				GameObject _workshopGO = null;
				do
				{
					_workshopGO = GameObject.Find("WorkshopPrefab(Clone)");
					yield return new WaitForSeconds(0.5f);
				}
				while (_workshopGO == null);
				_workshopGO.GetComponent<WorkshopHandler>().ScrollToWeapon(WeaponID.WaterGun);
				PlayMessage(NarratorMessageID.AssembleWeapon1);
				closeImmunity = false;
				RemoveMessage(NarratorMessageID.AssembleWeapon0);
				closeImmunity = true;
				GameObject _knifeObject = GameObject.Find("WaterGun");
				HighlightObject(_knifeObject, true, false);
				WorkshopItemScript _knifeItemScript = _knifeObject.GetComponent<WorkshopItemScript>();
				_knifeObject.transform.parent.parent.gameObject.GetComponent<UIScrollList>().touchScroll = false;
				GameModel.instance.AddCoins(_knifeInfo.costCoin, IncomeType.None);
				while (_knifeItemScript.weaponInfo.weaponLevel != WeaponLevel.Assembling)
				{
					yield return new WaitForSeconds(0.1f);
				}
				PlayMessage(NarratorMessageID.AssembleWeapon2);
				closeImmunity = false;
				RemoveMessage(NarratorMessageID.AssembleWeapon1);
				closeImmunity = true;
				_knifeItemScript.assembleButton.gameObject.collider.enabled = false;
				while (_knifeItemScript.weaponInfo.weaponLevel != WeaponLevel.ToBeCollected)
				{
					yield return new WaitForSeconds(0.1f);
					_knifeItemScript.assembleButton.gameObject.collider.enabled = false;
				}
				_knifeItemScript.assembleButton.gameObject.collider.enabled = true;
				PlayMessage(NarratorMessageID.AssembleWeapon3);
				closeImmunity = false;
				RemoveMessage(NarratorMessageID.AssembleWeapon2);
				closeImmunity = true;
				while (_knifeItemScript.weaponInfo.weaponLevel != 0)
				{
					yield return new WaitForSeconds(0.1f);
				}
				closeImmunity = false;
				RemoveMessage(NarratorMessageID.AssembleWeapon3);
				unhighlightAll();
				_knifeObject.transform.parent.parent.gameObject.GetComponent<UIScrollList>().touchScroll = true;
			}
			else
			{
				Debug.Log("trying to do workshop when already doing");
				yield return new WaitForSeconds(0.1f);
			}
		}
		else
		{
			Debug.Log("trying to do workshop when already started");
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// When the tracked drop item reports that it spawned a new object, the slot is pointed at that
	/// object, so the tutorial keeps waiting until the replacement is gone too. Any exception is
	/// only logged as a warning.
	/// </summary>
	protected void SpawnItemsDelegateHandler(GameObject original, GameObject spawner)
	{
		try
		{
			int i = 0;
			for (; i < 1; i++)
			{
				GameObject _dropItem = dropItems[i];
				if (!(_dropItem == original))
				{
					continue;
				}
				dropItems[i] = spawner;
				Debug.Log("Reassigned " + i);
				break;
			}
		}
		catch
		{
			Debug.LogWarning("Workshop tutorial error");
		}
	}

	/// <summary>
	/// After queuing IntroRevive, every message ahead of it is closed synchronously, each counted
	/// as seen, until IntroRevive is current. The heart button then stays highlighted while the
	/// boss is dead.
	/// </summary>
	protected IEnumerator introReviveHelper()
	{
		PlayMessage(NarratorMessageID.IntroRevive);
		closeImmunity = false;
		while (currentMessage.messageID != NarratorMessageID.IntroRevive)
		{
			speechBubbleButtonDelegate(null);
		}
		closeImmunity = true;
		yield return new WaitForSeconds(0.2f);
		GameObject _reviveButton = GameObject.Find("HeartMenuButton");
		HighlightObject(_reviveButton, false, true);
		while (PlayScene.instance.GetCurrentBoss().IsBossDead())
		{
			yield return new WaitForSeconds(0.5f);
		}
		unhighlightAll();
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroRevive);
	}

	/// <summary>
	/// Clears the queue, shows the objective button and keeps IntroObjective unclosable until that
	/// button has been pressed.
	/// </summary>
	protected IEnumerator introObjectiveHelper()
	{
		clearAllMessages();
		PlayMessage(NarratorMessageID.IntroObjective);
		hud.ShowObjectiveButton();
		closeImmunity = true;
		yield return new WaitForSeconds(0.2f);
		tk2dButton _objectiveButton = hud.objectiveMenuButton;
		_objectiveButton.ButtonPressedEvent += ObjectiveButtonPressDelegate;
		GameObject _objectiveButtonGO = _objectiveButton.gameObject;
		HighlightObject(_objectiveButtonGO, false, true);
		while (!hasPressedObjectiveButton)
		{
			yield return new WaitForSeconds(0.5f);
		}
		unhighlightAll();
		closeImmunity = false;
		RemoveMessage(NarratorMessageID.IntroObjective);
	}

	public void ObjectiveButtonPressDelegate(tk2dButton iSender)
	{
		hasPressedObjectiveButton = true;
	}

	/// <summary>
	/// The flag is set first so later XP updates do not start this hint again. The helper revives
	/// the boss after 0.6 seconds and, 3 seconds later, clears messages and destroys only the
	/// arrow, leaving the highlight record for the next HighlightObject or unhighlightAll.
	/// </summary>
	private void DoRandomWeaponButton()
	{
		hasShownRandomWeaponButtonHint = true;
		HighlightObject(hud.randomWeaponButton.gameObject, false, true);
		PlayMessage(NarratorMessageID.IntroRandomButton);
		hud.NarratorUseOnlyShowRandomWeaponButton();
		StartCoroutine(DoRandomWeaponButtonHelper());
	}

	private IEnumerator DoRandomWeaponButtonHelper()
	{
		yield return new WaitForSeconds(0.6f);
		PlayScene.instance.ReviveBoss();
		yield return new WaitForSeconds(3f);
		clearAllMessages();
		UnityEngine.Object.Destroy(tutorialArrow);
	}

	/// <summary>
	/// Multiplier sequence. Waits for the menu to open, highlights the multiplier bar, then queues
	/// IntroMultiplier1 and a free-text high-priority line. For example, text "Your bonus" with a
	/// multiplier of 150 gives "Your bonus 150%.". The highlight clears once the menu closes.
	/// </summary>
	protected IEnumerator introMultiplierSequenceHelper()
	{
		if (hud == null)
		{
			Debug.LogError("HUD null");
		}
		yield return new WaitForSeconds(1.1f);
		HUD _hud = hud;
		if (!HUD.IsMenuOpen())
		{
			_hud.openMenuButton.ButtonPressedEvent += introMultiplierOpenButtonDelegate;
			while (!hasOpenedMenuMultiplier)
			{
				yield return new WaitForSeconds(0.1f);
			}
			_hud.openMenuButton.ButtonPressedEvent -= introMultiplierOpenButtonDelegate;
		}
		yield return new WaitForSeconds(0.15f);
		HighlightObject(_hud.multiplierBar, false, true);
		PlayMessage(NarratorMessageID.IntroMultiplier1);
		PlayMessage(GameModel.instance.GetNarratorMessageInfo(NarratorMessageID.IntroMultiplier2).GetMessage() + " " + GameModel.instance.playerInfo.GetMultiplierAsInt() + "%.", true);
		while (HUD.IsMenuOpen())
		{
			yield return new WaitForSeconds(0.25f);
		}
		unhighlightAll();
	}

	protected void introMultiplierOpenButtonDelegate(tk2dButton iSender)
	{
		hasOpenedMenuMultiplier = true;
	}

	/// <summary>
	/// Reapplies the narrator font to the bubble text whenever the language changes.
	/// </summary>
	private void SetFont()
	{
		FontModel _model = GameModel.instance.fontModel;
		_model.SetNarratorFont(bubbleText);
	}
}
