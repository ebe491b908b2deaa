/*
 * Queues toast notifications and shows them one at a time, lowest priority number first. Each
 * queued notification stores its priority under the z key, and the queue is re-sorted. LateUpdate
 * starts the next toast when none is showing, loading the prefab that matches its name. A
 * coroutine keeps the toast up for its display time, or less after a click, then plays its exit
 * tween and clears the slot.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

public class ToastNotificationManager : MonoSingleton<ToastNotificationManager> {
	[SerializeField]
	private PrefabsFromFolder prefabsFromFolder;
	private Queue<Notification> toastsToShow = new Queue<Notification>();
	private GameObject currentToastObject = null;
	private bool canShowToasts = true;

	public const string SIMPLE_MESSAGE = "simple_message";
	public const string DAILY_GOAL = "dailygoal";
	public const string ACHIEVEMENT = "achievement";
    public const string CLUB_POINTS = "club_points";
	public const int PRIORITY_FIRST = 1;
	public const int PRIORITY_MIDDLE = 50;
	public const int PRIORITY_LAST = 100;
	public const int PRIORITY_SHIFTUP = -10;
	public const int PRIORITY_SHIFTBACK = 10;
	public enum Priority { MODERATELY_IMPORTANT = PRIORITY_MIDDLE }
	public enum ToastColor { GRAY }

	private float _timer = 0;

	private float _displayTime = 4.5F;
	private float _quickDisplayTime = 3.5F;
	private bool wasMultipleInQueue = false;

	private float Timer { get { return _timer; } set { _timer = value; } }

	private float DisplayTime { get {
		if(wasMultipleInQueue)
			return _quickDisplayTime;
		return _displayTime;
	} }

	private void Awake(){ }
	
	public void AddNotificationToQueue(Notification n, int priority = PRIORITY_MIDDLE){
        if (n.data != null && n.data.ContainsKey("tier"))
        {
            string tier = n.data["tier"].ToString();
            // A tier toast collects its daily-goal reward when enqueued: BRONZE maps to 0, SILVER
            // to 1, and any other string to 2.
            int numTier = (tier == "BRONZE") ? 0 : (tier == "SILVER") ? 1 : 2;
            DailyGoalsManager.Instance.collectReward(numTier, 0);
        }
		n.data.Add("z", priority);
		toastsToShow.Enqueue(n);
		// Once a second toast is waiting or one is already showing, display time drops to the
		// quick value until the queue empties.
		if(toastsToShow.Count>1 || currentToastObject!=null){
			wasMultipleInQueue=true;
		}
		SortQueue();
	}
	public void EmergencyRemoveFromQueue(string name, string key, object data){
		var listed = toastsToShow.ToList();
		// The data match is by value, so a boxed value equal to the stored one is removed.
		listed.RemoveAll(x=> x.name==name && x.data.ContainsKey(key) && object.Equals(x.data[key], data));
		toastsToShow = new Queue<Notification>(listed);
	}
	private void SortQueue(){
		// OrderBy is stable, so toasts with equal priority keep their arrival order, and a z of
		// -10 sorts ahead of 1.
		toastsToShow = new Queue<Notification>(toastsToShow.OrderBy(x=>int.Parse(x.data["z"].ToString())));
	}
	void LateUpdate () {
		if(canShowToasts && toastsToShow.Count>0 && currentToastObject==null){
			ShowToast();
		}
	}

	private void ShowToast(){
		// A name that matches no branch is dequeued and dropped without showing a toast.
		Notification n = toastsToShow.Dequeue();
		if(n.name.Equals(SIMPLE_MESSAGE) && n.data[SIMPLE_MESSAGE] != null) {
				SimpleMessageToast sToast = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<SimpleMessageToast>(true);
				sToast.Setup(n);
				currentToastObject = sToast.gameObject;
				BeginToast();
		} else if(n.name.Equals(DAILY_GOAL)) {
			DailyGoalsBannerToast dailyGoalToast = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<DailyGoalsBannerToast>(true);
			dailyGoalToast.Setup(n);
			currentToastObject = dailyGoalToast.gameObject;
			BeginToast();
		} else if(n.name.Equals(ACHIEVEMENT)) {
			AchievementLevelBanner achievementToast = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<AchievementLevelBanner>(true);
			achievementToast.Setup(n);
			currentToastObject = achievementToast.gameObject;
			BeginToast();
        }
        else if (n.name.Equals(CLUB_POINTS))
        {
            ClubPointsToast clarrifiedToast = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<ClubPointsToast>(true);
            clarrifiedToast.Setup(n);
            currentToastObject = clarrifiedToast.gameObject;
            BeginToast();
        }
	}

	private void BeginToast(){
		UIEventListener.Get(currentToastObject).onClick += ToastNotificationClicked;
		Timer=0;
		StartCoroutine(ShowingToast());
	}
	private IEnumerator ShowingToast(){
		// Frame time is counted up to DisplayTime: 4.5 seconds normally, or 3.5 when several
		// toasts were queued.
		while (Timer < DisplayTime)
		{
			Timer += Time.deltaTime;
			yield return null;
		}
		currentToastObject.GetComponent<UIButtonTween>().tweenGroup = toastsToShow.Count>0? 1: 2; //next or last
		currentToastObject.GetComponent<UIButtonTween>().Play(true);
		UIEventListener.Get(currentToastObject).onClick -= ToastNotificationClicked;
		// Clearing the slot lets LateUpdate show the next toast on a later frame.
		currentToastObject = null;
		if(toastsToShow.Count==0)wasMultipleInQueue=false;
	}

	private void ToastNotificationClicked(GameObject sender = null) {
		// Moving the timer to DisplayTime ends the display loop at its next check.
		Timer = DisplayTime;
	}
}
