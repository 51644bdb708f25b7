// Stand-in for NGUI (compiled into the game assembly, as in a Unity project): declarations, filled in beside this file.
using UnityEngine;

public partial class UIRect : MonoBehaviour { }
public partial class UIWidget : UIRect { public enum Pivot { TopRight, Center } }
public partial class UILabel : UIWidget { }
public partial class UISprite : UIWidget { }
public partial class UITexture : UIWidget { }
public partial class UIPanel : UIRect { }
public partial class UIWidgetContainer : MonoBehaviour { }
public partial class UIButtonColor : UIWidgetContainer { }
public partial class UIButton : UIButtonColor { }
public partial class UIToggle : UIWidgetContainer { }
public partial class UIToggledObjects : MonoBehaviour { }
public partial class UIInput : MonoBehaviour { }
public partial class UIProgressBar : UIWidgetContainer { }
public partial class UISlider : UIProgressBar { }
public partial class UIScrollBar : UISlider { }
public partial class UICamera : MonoBehaviour { }
public partial class UIRoot : MonoBehaviour { }
public partial class UIDragScrollView : MonoBehaviour { }
public partial class UIScrollView : MonoBehaviour { }
public partial class UICenterOnChild : MonoBehaviour { }
public partial class UIEventTrigger : MonoBehaviour { }
public partial class UIEventListener : MonoBehaviour { }
public partial class UIGrid : UIWidgetContainer { }
public partial class UITable : UIWidgetContainer { }
public partial class TypewriterEffect : MonoBehaviour { }
public partial class SpringPanel : MonoBehaviour { }
public partial class UIAtlas : MonoBehaviour { }
public partial class UIFont : MonoBehaviour { }
public partial class EventDelegate { public delegate void Callback(); }
