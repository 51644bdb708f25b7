// Stand-in for the Unity engine (UnityEngine.dll): declarations, filled in beside this file.
namespace UnityEngine
{
	public partial class Camera : Behaviour { }
	public partial class Collider2D : Behaviour { }
	public partial class BoxCollider2D : Collider2D { }
	public partial class Renderer : Component { }
	public partial class SpriteRenderer : Renderer { }
	public partial class LineRenderer : Renderer { }
	public partial class Sprite : Object { }
	public partial class Animator : Behaviour { }
	public partial class AnimationClip : Object { }
	public partial class AudioClip : Object { }
	public partial class AudioSource : Behaviour { }
	public partial class AudioListener : Behaviour { }
	public partial class Texture : Object { }
	public partial class Texture2D : Texture { }
	public partial class RenderTexture : Texture { }
	public partial class Material : Object { }
	public partial class Shader : Object { }
	public partial class Font : Object { }
	public partial class ParticleSystem : Component { }
	public partial class Collider : Component { }
	public partial class BoxCollider : Collider { }
	/// <summary>
	/// Unity's LogType also has Assert between Error and Warning; this stub lacks it, so Warning,
	/// Log and Exception are one lower here than in Unity.
	/// </summary>
	public enum LogType { Error, Warning, Log, Exception }
	public partial class HideInInspectorAttribute : System.Attribute { }
	public partial class SerializeFieldAttribute : System.Attribute { }
	public partial class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
	public partial class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
	public partial class RequireComponentAttribute : System.Attribute { public RequireComponentAttribute(System.Type type) { } }
}
