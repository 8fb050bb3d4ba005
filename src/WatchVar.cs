/// <summary>
/// Typed view over the base's stored _value, which reads cast to T.
/// </summary>
public class WatchVar<T> : WatchVarBase {
	public WatchVar(string name) : base(name)
	{
	}

	public WatchVar(string name, T val) : base(name, val)
	{
	}

	public T Value {
		get
		{
			return (T)this._value;
		}
		set
		{
			this._value = value;	
		}
	}
}
