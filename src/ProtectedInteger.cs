/*
 * Holds an integer only as its complement XORed with a key, redrawn from a xorshift generator on
 * every write; get() reverses the mask, and the arithmetic methods decode then re-store.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

public class ProtectedInteger : JsonSerializer
{
	int _value;
	int _key;
	long x = System.DateTime.Now.Millisecond;
	public ProtectedInteger (int x) {
		set(x);
	}
	/// <summary>
	/// Raw masked field, not the held number; read that with get().
	/// </summary>
	public int value {
		get { return _value;}
		set { _value = value;}
	}
	public int key {
		get { return _key;}
		set { _key = value;}
	}
	int rnd() {
		x ^= x << 21; 
		x ^= x >> 35; 
		x ^= x << 4; 
		int a = (int)x;
		int b = (int)x << 16;
		return a ^ b;
	}
	public int get() {
		return ~_value ^ _key;
	}
	public void set(int value) {
		_key = rnd();
		_value = ~value ^ _key;
	}
	public void increment() {
		set(get()+1);
	}
	public void decrement() {
		set(get()-1);
	}
	public void add( int x) {
		set(get()+x);
	}
	public void dec(int x) {
		set(get()-x);
	}
}
