/*
 * Marker attribute; its constructor takes a Type and stores nothing.
 */
using System;
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
