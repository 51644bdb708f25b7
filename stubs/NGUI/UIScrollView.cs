// Stand-in for NGUI's UIScrollView and UICenterOnChild: settings kept as set; nothing is dragged.
public partial class UIScrollView
{
	public enum Movement { Horizontal, Vertical }
	public enum DragEffect { Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
}

public partial class UICenterOnChild
{
	public float springStrength = 8f;
	public float nextPageThreshold;

	// The panel does not move here, so there is nothing to re-centre.
	public void Recenter() { }
}
