/// <summary>
/// The one instance of T, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
	static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = new T();
			}
			return _instance;
		}
	}
}
