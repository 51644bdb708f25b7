/// <summary>
/// Start-up asset update check. TFGameManager sets CheckCompleteCallBack and calls
/// CheckAssetUpdate(); the welcome state is entered once the callback runs.
/// For now the check reports completion at once.
/// </summary>
public class TFCheckAsset
{
	public delegate void UpdateCompleteCallback();

	public static UpdateCompleteCallback CheckCompleteCallBack;

	private static TFCheckAsset instance;

	public static TFCheckAsset Instance()
	{
		if (null == instance)
		{
			instance = new TFCheckAsset();
		}
		return instance;
	}

	public void CheckAssetUpdate()
	{
		if (null != CheckCompleteCallBack)
		{
			CheckCompleteCallBack();
		}
	}
}
