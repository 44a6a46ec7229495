using System;

/// <summary>
/// Float twin of ProtectedInteger: the number is kept masked, on its bits, under a key that changes
/// on every write.
/// </summary>
[System.Serializable]
public class ProtectedFloat
{
	int _value;
	int _key;
	long _seed = System.DateTime.Now.Ticks;
	public ProtectedFloat (float value) {
		set(value);
	}
	int rnd() {
		_seed ^= _seed << 21;
		_seed ^= _seed >> 35;
		_seed ^= _seed << 4;
		int a = (int)_seed;
		int b = (int)_seed << 16;
		return a ^ b;
	}
	/// <summary>
	/// Reverses set on the bits: ~(~b ^ k) ^ k returns b.
	/// </summary>
	public float get() {
		return BitConverter.Int32BitsToSingle(~_value ^ _key);
	}
	/// <summary>
	/// Every write draws a fresh key, so the stored pair changes even when the number stays the
	/// same.
	/// </summary>
	public void set(float value) {
		_key = rnd();
		_value = ~BitConverter.SingleToInt32Bits(value) ^ _key;
	}
	public void add(float delta) {
		set(get()+delta);
	}
	public static implicit operator float(ProtectedFloat p) {
		return p.get();
	}
}
