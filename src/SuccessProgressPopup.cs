/// <summary>
/// Its OK button opens the window showing the new save-progress details.
/// </summary>
public class SuccessProgressPopup : UnityEngine.MonoBehaviour {

    public void  onClickOK()
	{
		SaveGameManager.Instance.showNewProgressInfo();
	}
}
