/// <summary>
/// Start-up asset check. TFGameManager sets CheckCompleteCallBack and calls CheckAssetUpdate();
/// the check loads the common UI data (TFGlobalLoad.InitUIData) from the shipped or downloaded
/// bundles and reports completion once, when that data is ready, so the welcome state is entered
/// a single time.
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
		TFGlobalLoad.InitUIDataCompleteCallback = OnUIDataComplete;
		TFGlobalLoad.InitUIData();
	}

	// Only the first report is passed on.
	private void OnUIDataComplete()
	{
		TFGlobalLoad.InitUIDataCompleteCallback = null;
		if (null != CheckCompleteCallBack)
		{
			CheckCompleteCallBack();
		}
	}
}
