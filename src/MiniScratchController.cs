/*
 * Drives a round of scratch cards: it creates one MiniGameScratchCard, and on that card's first
 * touch it draws the outcome, adds the prize to a running total and writes eight value labels.
 * Finishing a card clears the layer and shows the stored label colours and effects. The button
 * then either becomes a next-card action or, after the last card, the total is credited to the
 * slot machine. The button's method is swapped by name through UIButtonMessage:
 * startScratchingCard, onInstantScratch, onNextCard, onNextCardTweenEnd.
 */
using UnityEngine;
using System;

public class MiniScratchController : MonoBehaviour {
	
	/// <summary>
	/// refreshLabels writes this many labels, so labelParent needs at least eight UILabel children.
	/// </summary>
	private const int NUMBER_OF_LABELS = 8; // num chances per minigame
	
	public bool isDebug = false;
	
	public int numOfCards = 4;
	private int currentCardIndex = 0;
	
	public GameObject cardParent;
	public GameObject labelParent;
	public GameObject ISButton;
	public GameObject winWindow;
	public GameObject tutorialOverlay;
	
	public UILabel winningsLabel;
	public UILabel cardsLeftLabel;
	public UILabel titleLabel;
	
	public Camera gameScreenCamera;
	
	private bool isDoneScratching = false;
	private bool startedScratching = false;
	
	private decimal totalWinnings = 0.0m;
	
	private float timeStartedScratch;
	
	public AudioSource audioSrc;
	public AudioClip[] scratchSounds;
	public AudioClip winSound;
	public AudioClip collectSound;
	
	public ParticleSystem[] effectBurst;
	public ParticleSystem[] effectGlow;
	
	private UILabel[] numLabels;
	private Color[] _labelColors;
	private MiniGameScratchCard scratchCard;
	
	private Vector2 scratchPadOffset = new Vector2(77f, -43f);

	/// <summary>
	/// Parallel arrays: a drawn index picks both a probability and a payout multiplier. The odds
	/// sum to 1.00.
	/// </summary>
	static decimal[] payoutArray = new decimal[] {0.6m, 0.7m, 0.8m, 1, 1.1m, 1.3m, 1.5m, 1.8m};
	static decimal[] oddsArray = new decimal[] {0.17m, 0.16m, 0.15m, 0.14m, 0.12m, 0.1m, 0.08m, 0.08m};
	
	/// <summary>
	/// -1 means no prize; it is also the value before the first draw.
	/// </summary>
	private int roundResults = -1;

	public Texture[] scratchCardTextures;

	void Awake() {
		titleLabel.text = Localization.Localize ("instructions_scratch");
	}

	/// <summary>
	/// generateCard runs right after gC is assigned, before the card's first Update. The labels and
	/// tutorial overlay are then moved to the scratch layer's offset.
	/// </summary>
	void Start() {
		// Create Scratch Card Object
		GameObject cardGO = new GameObject("ScratchCard");
		scratchCard = (MiniGameScratchCard)cardGO.AddComponent(typeof(MiniGameScratchCard));
		scratchCard.gC = this;
		cardGO.transform.parent = cardParent.transform;
		cardGO.transform.localPosition = new Vector3(0, 0, -35);
		scratchCard.generateCard(scratchPadOffset, gameScreenCamera, "paradise_island");
		
		numLabels = labelParent.GetComponentsInChildren<UILabel>();
		_labelColors = new Color[numLabels.Length];
		for (int i = 0; i < numLabels.Length; i++) {
			_labelColors[i] = new Color(1, 1, 1);
		}
		
		// Fix Offsets
		Vector3 pos = labelParent.transform.localPosition;
		pos.x = scratchPadOffset.x;
		pos.y = scratchPadOffset.y;
		labelParent.transform.localPosition = pos;
		
		// Fix Offsets Part 2
		pos = tutorialOverlay.transform.localPosition;
		pos.x = scratchPadOffset.x;
		pos.y = scratchPadOffset.y;
		tutorialOverlay.transform.localPosition = pos;
		
		cardsLeftLabel.text = "" + (numOfCards - currentCardIndex);
		
		isDoneScratching = false;
		
		foreach(ParticleSystem effect in effectBurst) {
			effect.Stop();
		}
		foreach(ParticleSystem effect in effectGlow) {
			effect.Stop();
		}
	}
	
	void reinit() {
		foreach(ParticleSystem effect in effectBurst) {
			effect.Stop();
			effect.Clear();
		}
		foreach(ParticleSystem effect in effectGlow) {
			effect.Stop();
			effect.Clear();
		}
		scratchCard.reinitCard();
		startedScratching = false;
		Debug.Log("REINIT");
	}
	
	/// <summary>
	/// Plays at most once per 0.42 seconds. Int Range excludes its upper bound, so only the first
	/// two clips are used.
	/// </summary>
	public void playScratchSound() {
		if (Time.time - timeStartedScratch > 0.42f) {
			int rand = UnityEngine.Random.Range(0, 2);
			
			audioSrc.PlayOneShot(scratchSounds[rand]);
			
			timeStartedScratch = Time.time;
		}
	}
	
	public void startScratchingCard() {
		Debug.Log("Controller: Card Scratched()...");
		startedScratching = true;
		
		roundResults = getResults();
		refreshLabels(roundResults);
	}
	
	
	
	
	/// <summary>
	/// Called when a card's eighth zone is revealed, or through the button. A card with no draw yet
	/// is drawn first, so the labels have text. Effects play only for a winning draw. The colours
	/// stored by refreshLabels are applied here, so the labels stay white while the card is
	/// scratched. With numOfCards 4 and index 0, the count left becomes 3 and the button switches
	/// to the next-card action.
	/// </summary>
	public void onInstantScratch() {
		if (!startedScratching) startScratchingCard();
		
		scratchCard.scratchFullCard();
		
		isDoneScratching = true;
		
		if (roundResults != -1) {
			foreach (ParticleSystem effect in effectBurst) {
				effect.Play();
			}
			foreach (ParticleSystem effect in effectGlow) {
				effect.Play();
			}
			audioSrc.PlayOneShot(winSound);
		}
		
		for (int i = 0; i < numLabels.Length; i++) {
			numLabels[i].color = _labelColors[i];
		}
		
		winningsLabel.text = totalWinnings.ToString();
		cardsLeftLabel.text = "" + (numOfCards - currentCardIndex - 1);
		
		if (currentCardIndex < numOfCards - 1) { // not done
			toggleISButton();
		} else { // done
			
			
			SoundManager.PlaySFX(collectSound);
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameCreditValue += totalWinnings;
			// Below 1.0, the button becomes an end control that sends DestroySelf to the parent.
			// Otherwise the reward window is queued with the total and the button is hidden.
			if (totalWinnings < 1.0m) {
				CameraButtonActivate cba = ISButton.AddComponent<CameraButtonActivate>();
				CameraOperator co = gameScreenCamera.transform.parent.GetComponent<CameraOperator>();
				cba.cameraOperator = co;
				cba.state = false;
				
				titleLabel.text = Localization.Localize("sorry_minigame");
				UILabel endButtonLabel = ISButton.GetComponentInChildren<UILabel>();
				endButtonLabel.text = Localization.Localize("end_scratch");
				ISButton.GetComponent<UIButtonMessage>().target = transform.parent.gameObject;
				ISButton.GetComponent<UIButtonMessage>().functionName = "DestroySelf";
				
				(ISButton.GetComponent(typeof(MiniGameButtonCollect)) as MiniGameButtonCollect).enabled = true;
			} else {
				WindowsManager.Instance.AddToQueue(winWindow);
				winWindow.GetComponent<RewardsWindow>().Amount = totalWinnings;
				NGUITools.SetActive(ISButton, false);
			}
		}
	}
	
	/// <summary>
	/// NGUI calls onNextCardTweenEnd by name when the position tween ends. The button stays
	/// disabled until then.
	/// </summary>
	private void onNextCard() {
		Debug.Log("Next Card");
		
		TweenPosition tp =  cardParent.GetComponent(typeof(TweenPosition)) as TweenPosition;
		tp.from = new Vector3(0, 0, 0);
		tp.to = new Vector3(480, 800, 0);
		tp.callWhenFinished = "onNextCardTweenEnd";
		tp.Reset();
		tp.enabled = true;
		
		TweenRotation tr =  cardParent.GetComponent(typeof(TweenRotation)) as TweenRotation;
		tr.from = new Vector3(0, 0, 0);
		tr.to = new Vector3(0, 0, -90);
		tr.Reset();
		tr.enabled = true;
		
		ISButton.GetComponent<UIButton>().isEnabled = false;
	}
	
	/// <summary>
	/// The card is rebuilt while it is off screen, then tweened in from the other side.
	/// isDoneScratching is false by then, so toggleISButton restores the instant-scratch action.
	/// </summary>
	private void onNextCardTweenEnd() {
		
		ISButton.GetComponent<UIButton>().isEnabled = true;
		
		if (currentCardIndex < numOfCards - 1) {
			currentCardIndex++;
			isDoneScratching = false;
			
			reinit();
			
			cardParent.transform.localPosition = new Vector3(0, 0, 0);
			cardParent.transform.localRotation = Quaternion.Euler(0, 0, 0);
			TweenPosition tp =  cardParent.GetComponent(typeof(TweenPosition)) as TweenPosition;
			tp.from =  new Vector3(-480, 800, 0);
			tp.to = new Vector3(0, 0, 0);
			tp.callWhenFinished = "onNextCardTweenEndTwo";
			tp.Reset();
			tp.enabled = true;
			
			TweenRotation tr =  cardParent.GetComponent(typeof(TweenRotation)) as TweenRotation;
			tr.from = new Vector3(0, 0, 90);
			tr.to = new Vector3(0, 0, 0);
			tr.Reset();
			tr.enabled = true;
			
			toggleISButton();
		} else {
			// All cards are done
			Debug.Log("ALL CARDS FINISHED! WON: " + totalWinnings);
		}
	}
	
	// used to deactivate the tween after it has occured
	private void onNextCardTweenEndTwo() {
		TweenPosition tp =  cardParent.GetComponent(typeof(TweenPosition)) as TweenPosition;
		tp.enabled = false;
		
		TweenRotation tr =  cardParent.GetComponent(typeof(TweenRotation)) as TweenRotation;
		tr.enabled = false;
	}
	
	private void toggleISButton() {
		UILabel btnLabel = ISButton.GetComponentInChildren<UILabel>();
		if (isDoneScratching) {
			btnLabel.text = Localization.Localize("next_scratch");
			ISButton.GetComponent<UIButtonMessage>().functionName = "onNextCard";
		} else {
			btnLabel.text = "INSTANT SCRATCH";
			ISButton.GetComponent<UIButtonMessage>().functionName = "onInstantScratch";
		}
	}
	
	/// <summary>
	/// Subtracts each outcome's share of 100000 from a draw in [1, 100001) until the value goes
	/// negative. For example, 40000 becomes 23000, then 7000, then -8000, which selects index 2
	/// (payout 0.8). A draw of 100000 or more gives -1. A winning draw adds its payout, as
	/// calcMinigameWinnings returns it, to totalWinnings straight away.
	/// </summary>
	private int getResults() {
		decimal rand = (decimal)UnityEngine.Random.Range(1f, 100001f);
		int index = 0;
		for (; index < oddsArray.Length; ++index) {
			rand -= oddsArray[index] * 100000m;
			if (rand < 0) break;
		}
		
		if (index >= oddsArray.Length) index = -1;
		else {
			decimal results = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(payoutArray[index], true);
			Debug.Log("Result: " + results.ToString());
			totalWinnings += results;
		}
		
		return index;
	}
	
	/// <summary>
	/// On a loss, each payout appears at most twice, so no value shows three times. On a win, the
	/// drawn payout may take a third copy, coloured gold with an effect moved onto it.
	/// </summary>
	private void refreshLabels(int results) {
		int particleEffect = 0;
		for (int j = 0; j < numLabels.Length; j++) {
			numLabels[j].color = new Color(1, 1, 1);
		}
		
		int[] counter = new int[payoutArray.Length];
		for (int j = 0; j < counter.Length; j++) {
			counter[j] = 0;
		}
		
		if (results == -1) {
			for(int i = 0; i < NUMBER_OF_LABELS;) {
				int rand = UnityEngine.Random.Range(0, counter.Length);
				
				if (counter[rand] >= 2) continue;
				
				decimal result = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(payoutArray[rand], true);
				
				numLabels[i].text = ConvertToMetric(result);
				_labelColors[i] = new Color(1, 1, 1);
				
				i++;
				counter[rand] += 1;
			}
		} else {
			for(int i = 0; i < NUMBER_OF_LABELS;) {
				int rand = UnityEngine.Random.Range(0, counter.Length);
				decimal result = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(payoutArray[rand], true);
				string resultStr = ConvertToMetric(result);
				
				if (rand == results && counter[rand] < 3) {
					numLabels[i].text = resultStr;
					_labelColors[i] = new Color(245 / 255f, 202 / 255f, 32 / 255f);
					
					effectBurst[particleEffect].transform.position = numLabels[i].transform.position;
					effectGlow[particleEffect].transform.position = numLabels[i].transform.position;
					particleEffect++;
					
					i++;
					
					counter[rand]+=1;
				}
				else if (counter[rand] >= 2) {
					continue;
				} else {
					// Forces the winning value once the labels left only just suffice for three
					// copies. For example, at i = 5 with none placed, all three remaining labels
					// become the winner. So exactly three labels turn gold, and effectBurst and
					// effectGlow need at least three entries.
					if (i >= 5 && (NUMBER_OF_LABELS - i) <= (3- counter[results])) {
						numLabels[i].text = ConvertToMetric(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.calcMinigameWinnings(payoutArray[results], true));
						_labelColors[i] = new Color(245 / 255f, 202 / 255f, 32 / 255f);
						
						effectBurst[particleEffect].transform.position = numLabels[i].transform.position;
						effectGlow[particleEffect].transform.position = numLabels[i].transform.position;
						particleEffect++;
						
						i++;
						counter[results]+=1;
					} else {
						numLabels[i].text = resultStr;
						_labelColors[i] = new Color(1, 1, 1);
						i++;
						counter[rand]+=1;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// i becomes the digit count of the integer part. 12345 gives i = 5, so 12.345 is formatted as
	/// "12.3K". Values under 1000 stay unformatted, and values of 10^15 or more keep "error".
	/// </summary>
	private string ConvertToMetric(decimal number) {
		string result = "error";
		decimal tenPow = new decimal(10.0);
		
		for (int i = 1; i < 16; i++) {
			if (number < tenPow) {
				if (i <= 3) {
					result = "" + number;
				} else if (i <= 6) {
					result = (number / (decimal)Math.Pow(10, 3.0)).ToString("###.#K");
				} else if (i <= 9) {
					result = (number / (decimal)Math.Pow(10, 6.0)).ToString("###.#M");
				} else if (i <= 12) {
					result = (number / (decimal)Math.Pow(10, 9.0)).ToString("###.#B");
				} else {
					result = (number / (decimal)Math.Pow(10, 12.0)).ToString("###.#T");
				}
				break;
			}
			tenPow *= 10;
		}
		
		return result;
	}


	/// <summary>
	/// Matches names case-insensitively and returns the first match. With no match, it logs the
	/// available names and returns null.
	/// </summary>
	public Texture GetCardTexture(string cardName) {
		
		string texturesStr = "Available textures: ";
		// Try to find the texture.
		foreach(Texture newTex in scratchCardTextures) {
			if (newTex.name.ToLower() == cardName.ToLower()) {
				return newTex;
			}
			texturesStr += newTex.name + " ";
		}
		
		Debug.LogError("Could not find minigame texture " + cardName + "  (" + texturesStr + ")");
		return null;
	}
}
