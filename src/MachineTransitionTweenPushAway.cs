/*
 * When another machine is clicked, slides this display horizontally away from the manager's
 * push-away point, easing in over most of the level-load delay.
 */
using UnityEngine;

public class MachineTransitionTweenPushAway : MachineDisplay
{
    [SerializeField] float pushAwayAmountX = 400;

    public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
    {
	    if (condition != UpdateCondition.OnOtherClicked) return;
        
        Vector3 posDiff = (transform.position - MachineTransitionTweenManager.Instance.GetPushAwayPoint().position);
        // Displays to the right of the point move right; all others, including one exactly on it,
        // move left.
        int posDir = posDiff.x > 0 ? 1 : -1;
        // The tween runs for 0.85 of loadLevelDelay: a delay of 2 gives a 1.7-second slide of
        // pushAwayAmountX local units.
        TweenPosition newTween = TweenPosition.Begin(gameObject, LevelManager.Instance.loadLevelDelay * 0.85f, transform.localPosition + new Vector3(pushAwayAmountX * posDir, 0f, 0f));
        newTween.method = UITweener.Method.EaseIn;
    }
}
