/*
 * Fills a club-points toast from a notification's data. An optional color index tints the type
 * label and the type key is localized. The previous-points label then counts up from the old total
 * to the new one.
 */
using UnityEngine;

public class ClubPointsToast : MonoBehaviour {
	[SerializeField]
	private UILabel typeLabel;
	[SerializeField]
	private UILabel amountLabel;
	[SerializeField]
	private UILabel prevPointsLabel;
	[SerializeField]
	private Color[] colors;
	
	public void Setup(Notification n){
		if(n.data.Contains("color")){
			int colorIdx = int.Parse(n.data["color"].ToString());
			// An index past the end of colors is ignored, so the label keeps its color.
			if(colorIdx<colors.Length)typeLabel.color = colors[colorIdx];
		}
		if(n.data.Contains("type")){
			typeLabel.text = Localization.Localize(n.data["type"].ToString(), n.data["type"].ToString());
		}
		int amount = 0;
		if(n.data.Contains("amount")){
			amount = int.Parse(n.data["amount"].ToString());
			amountLabel.text = amount.ToString();
		}
		decimal prev = 0;
		if(n.data.Contains("prev")){
			prev = decimal.Parse(n.data["prev"].ToString());
			prevPointsLabel.text = (prev-amount).ToString("#,##0");
		}
		// The count runs from prev-amount toward prev, with the target capped at 20000; e.g. prev
		// 1500 and amount 200 tick from 1300 up to 1500.
		var tickTo = prev > 20000M ? 20000M : prev;
		prevPointsLabel.GetComponent<TickUpLabel>().TickTo(tickTo, prev-amount, "#,##0", 1F, TickUpLabel.TickOptions.TickUpOnly);
	}
}
