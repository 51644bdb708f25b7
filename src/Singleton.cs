/// <summary>
/// 单例类.
/// </summary>
public class Singleton<T> where T : class,new()
{
	/// <summary>
	/// Compared against default(T), which is null because T is a class; the first read creates the
	/// instance with new T() and later reads reuse it.
	/// </summary>
	private static T _instance = default(T);
	
	public static T instance{
		get{
			if (default(T) == _instance) {
				_instance = new T();
			}
			return _instance;
		}
	}
}
